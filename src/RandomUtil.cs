/*
 * Random helpers that draw from two sources. UnityEngine.Random backs the float and int ranges,
 * the chance rolls and the weighted picks. Separate System.Random instances back the non-repeating
 * sample and Shuffle. GenerateNonRepeatingRandoms picks distinct values with Floyd's method and
 * then shuffles them. RollChances makes a weighted pick over cumulative sums and can zero out
 * chosen indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

// ReSharper disable once CheckNamespace
public static class RandomUtil
{
    private static System.Random random = new();
    
    public static float RandomAngle => Range(0f, 360f);

    public static List<int> GenerateNonRepeatingRandoms(int count, int min, int max)
    {
        // Needs max greater than min and count from zero up to the size of the range. The long
        // casts in the message keep the reported size correct when max - min overflows int.
        if (max <= min || count < 0 || (count > (max - min) && (max - min) > 0))
        {
            throw new ArgumentOutOfRangeException(
                $"Range {min} to {max} ({(long)max - (long)min} values), or count {count} is illegal");
        }

        var result = new HashSet<int>();

        // Floyd's method: for each d from max - count up to max - 1, draw t in [min, d]. If t is
        // already taken, d itself is added. Example: count 2, range [0, 5). At d = 3 the draw is
        // 1. At d = 4 the draw is 1 again, so 4 is added. Result {1, 4}.
        for (int d = max - count; d < max; d++)
        {
            var t = random.Next(min, d + 1);
            if (!result.Add(t)) result.Add(d);
        }

        var list = result.ToList();

        // Fisher–Yates shuffle. The picked values have no random order of their own, so the list
        // is shuffled before it is returned.
        for (var i = list.Count - 1; i > 0; i--)
        {
            var index = random.Next(i + 1);
            var a = list[index];
            list[index] = list[i];
            list[i] = a;
        }

        return list;
    }

    public static List<int> GenerateNonRepeatingRandoms(int count) 
        => GenerateNonRepeatingRandoms(count, 0, Int32.MaxValue);

    /// <summary>
    /// Random.value never exceeds 1, so a chance of 1 or more always passes.
    /// </summary>
    public static bool RollChance(float chance) => Random.value <= chance;
    
    public static int RollChance01(float chance) => (Random.value <= chance) ? 1 : 0;
    
    public static int RollChances(Func<int, bool> chanceZeroingCondition, params float[] chances)
    {
        var cumulatives = new List<float>();
        var cumulative = 0f;
        
        for (int i = 0; i < chances.Length; i++)
        {
            var chance = chances[i];

            if (chanceZeroingCondition != null && chanceZeroingCondition(i))
                chance = 0f;
            
            cumulative += chance;
            cumulatives.Add(cumulative);
        }
 
        // Example: chances 0.2, 0.5, 0.3 give cumulatives 0.2, 0.7 and 1.0. A roll of 0.5 falls in
        // [0.2, 0.7), so the result is 1. A zeroed index has an empty interval and can't be chosen
        // unless it is index 0.
        var rand = UnityEngine.Random.Range(0f, cumulative);

        for (int i = 0; i < cumulatives.Count; i++)
        {
            if (i == 0)
            {
                if (rand <= cumulatives[i])
                    return 0;
            }
            else
            {
                if (rand < cumulatives[i] && rand >= cumulatives[i - 1])
                    return i;
            }
        }

        // Returned when no bucket matches, for example when the chances array is empty.
        return -1;
    }
    
    public static int RollChances(params float[] chances) => RollChances(null, chances);

    private static System.Random _rng = new System.Random();

    public static void Shuffle<T>(this IList<T> list)  
    {  
        int n = list.Count;  
        while (n > 1) {  
            n--;  
            int k = _rng.Next(n + 1);
            var item = list[k];
            list[k] = list[n];
            list[n] = item;
        }  
    }

    public static float Range(float min, float max) => UnityEngine.Random.Range(min, max);
    /// <summary>
    /// The integer overload excludes max, unlike the float overload above.
    /// </summary>
    public static int Range(int min, int max) => UnityEngine.Random.Range(min, max);
    public static Vector2 Vector(float min, float max) => new Vector2(Random.Range(min, max), Random.Range(min, max));
}
