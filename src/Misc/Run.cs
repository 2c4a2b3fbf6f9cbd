/*
 * Static helpers that start coroutines on the GameManager singleton and record each started
 * coroutine under a CoroutinePlace. Callers can then stop one coroutine, or every coroutine
 * recorded for a place. After and NextFixedUpdate wrap an action in a wait routine and go through
 * Coroutine. Coroutine returns null and starts nothing when the manager is missing or inactive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Core.Managers;
using Assets.Source.Patterns;
using UnityEngine;

namespace Assets.Source.Misc
{
  public static class Run
  {
    private static GameManager GM => Singleton<GameManager>.Instance;

    private static Dictionary<CoroutinePlace, List<Coroutine>> _coroutineLookup;

    static Run()
    {
      _coroutineLookup = new Dictionary<CoroutinePlace, List<Coroutine>>();
      // Makes one list for each defined place up front, so indexing by any defined place finds a
      // list.
      foreach (var item in Enum.GetValues(typeof(CoroutinePlace)))
      {
        _coroutineLookup.Add((CoroutinePlace)item, new List<Coroutine>());
      }
    }

    /// <summary>
    /// Runs the action after a delay
    /// </summary>
    public static Coroutine After(float delay, Action action, CoroutinePlace place)
    {
      return Coroutine(DelayRoutine(GM, delay, action), place);
    }

    public static Coroutine NextFixedUpdate(Action action, CoroutinePlace place = CoroutinePlace.Default)
    {
      return Coroutine(FixedUpdateRoutine(GM, action), place);
    }

    /// <summary>
    /// Coroutine
    /// </summary>
    public static Coroutine Coroutine(IEnumerator routine, CoroutinePlace place)
    {
      if (GM == null || !GM.isActiveAndEnabled)
      {
        return null;
      }

      var coroutine = GM.StartCoroutine(routine);
      _coroutineLookup[place].Add(coroutine);
      return coroutine;
    }

    /// <summary>
    /// StopCoroutine
    /// </summary>
    public static void StopCoroutine(Coroutine routine)
    {
      if (GM == null || routine == null)
      {
        return;
      }

      GM.StopCoroutine(routine);
      // Finds the owning place by scanning every place's list for this coroutine.
      CoroutinePlace place =
        _coroutineLookup.FirstOrDefault(pair => pair.Value.Contains(routine)).Key;

      _coroutineLookup[place].Remove(routine);
    }

    /// <summary>
    /// StopAllCoroutinesByPlace
    /// </summary>
    public static void StopAllCoroutinesByPlace(CoroutinePlace place)
    {
      while (_coroutineLookup[place].Count > 0)
      {
        var coroutine = _coroutineLookup[place].First();
        // Null entries are not stopped, but they are still removed.
        if (coroutine != null)
        {
          GM.StopCoroutine(coroutine);
        }

        _coroutineLookup[place].RemoveAt(0);
      }
    }

    private static IEnumerator FixedUpdateRoutine(object beh, Action action)
    {
      // The action runs once, after the next fixed-update step; a null action is ignored.
      yield return new WaitForFixedUpdate();
      if (action != null && beh != null)
      {
        action();
      }
    }

    private static IEnumerator DelayRoutine(object beh, float delay, Action action)
    {
      // WaitForSeconds follows scaled game time, so a time scale of 0 holds the action back.
      yield return new WaitForSeconds(delay);
      if (action != null && beh != null)
      {
        action();
      }
    }
  }
}
