// Shared by the tests: each starts the example's Game scene on a fresh data folder and types commands into it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestKit : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected string Output = "";

    /// <summary>Boots the game (again, for a restart, on the same data folder).</summary>
    protected string Boot(int width = 750, int height = 1334)
    {
        UnityEngine.Random.InitState(1);
        return Output = Game.Start(Data, width, height);
    }

    /// <summary>Types each command; returns (and keeps in Output) what they printed.</summary>
    protected string Run(params string[] commands)
    {
        Output = "";
        foreach (var c in commands) Output += Game.Run(c);
        return Output;
    }

    /// <summary>Quits and boots again on the same data folder.</summary>
    protected string Restart()
    {
        Game.Run("quit");
        return Boot();
    }

    protected static T Field<T>(object target, string name) { return (T)Host.Get(target, name); }

    public void Dispose()
    {
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
