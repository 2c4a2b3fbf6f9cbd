using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs on a fresh start of the engine stand-in; the debug switches and the save folder are the tests' own.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected static readonly string DataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "topdown-tests-" + Guid.NewGuid().ToString("N"))).FullName;

    protected EngineTest()
    {
        Host.PersistentDataPath = DataPath;
        UnityEngine.Random.InitState(7);
    }

    public virtual void Dispose()
    {
        Host.Reset();
        var debug = TopdownGame.Core?.DebugSettings;
        if (debug != null) debug.DebugLogs = debug.Invul = debug.FastSeat = debug.SkipVideo = false;
    }
}
