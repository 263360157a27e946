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

    protected string Look(string name) { return Run("look " + name); }

    protected const string AllTutorials = "PAZZLE_TUTORIAL BOXOPEN_TUTORIAL MAKEOVER_TUTORIAL ROCK_TUTORIAL";

    /// <summary>A returning player: the given tutorials done and the coins saved; boots again and taps the title.
    /// Returns what the boot printed.</summary>
    protected string Home(int coins = 0, string done = AllTutorials, int width = 750, int height = 1334)
    {
        Boot();
        foreach (var k in done.Split(' ', StringSplitOptions.RemoveEmptyEntries)) PlayerPrefs.SetInt(k, 0);
        PlayerPrefs.SetInt("PLAYER_COINS", coins);
        Game.Run("quit");
        string boot = Boot(width, height);
        Run("tap Title");
        return boot;
    }

    /// <summary>Quits, boots again on the same data folder and taps the title.</summary>
    protected void RestartHome() { Restart(); Run("tap Title"); }

    /// <summary>From home: course 1 easy 1 (two dominoes) through its how-to pages and the cut-in, in play.</summary>
    protected void PlayFirstStage()
    {
        Run("tap Course1", "tap Easy1", "tap HowTo/Bottom/Next", "tap HowTo/Bottom/Next", "tap HowTo/Bottom/Next", "tap HowTo/Bottom/Close", "wait 2");
    }

    /// <summary>Solves course 1 easy 1 in play (a domino on each row) and waits for the clear.</summary>
    protected void SolveFirstStage() { Run("touch -1.6 -3.5", "drag 0 0", "release", "touch -1.6 -3.5", "drag 0 1", "release", "wait 3"); }

    public void Dispose()
    {
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
