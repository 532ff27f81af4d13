/*
 * Each test starts the game as the example does, on a fresh scene with its own PlayerPrefs file,
 * and plays it with the example's commands. The engine and the game's static fields are shared, so
 * the tests run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    /// <summary>What a player does in each stage to complete it, as typed into the example.</summary>
    protected static readonly string[][] Stages =
    {
        new string[0],
        new[] { "drag Dough -5 2", "drag Salt -3 2", "drag Sugar -1 2", "drag Milk 1 2", "drag Egg 3 2", "drag Oil 5 2" },
        new[] { "drag Dough 0 1", "drag Salt 0 1", "drag Sugar 0 1", "drag Milk 0 1", "drag Egg 0 1", "drag Oil 0 1", "stir 0 1 7" },
        new[] { "click Right", "click Confirm", "wait 1", "stir 0 0 6" },
        new[] { "drag Mould1 -3 1", "drag Mould2 -1 1", "drag Mould3 1 1", "drag Mould4 3 1", "wait 1.2", "hold -3 1 1", "hold -1 1 1", "hold 1 1 1", "hold 3 1 1" },
        new[] { "click OpenedDoor", "click Power", "wait 3", "click Power", "drag MouldsTable 3 0", "click OpenedDoor", "click Power", "wait 2", "click Power", "drag MouldsTableMini -3 -2" },
        new[] { "click Right", "drag Cream -3 1.6", "drag Cream -1 1.6", "drag Cream 1 1.6", "drag Cream 3 1.6",
            "click Left", "drag Candy -3 2.2", "drag Candy -1 2.2", "drag Candy 1 2.2", "drag Candy 3 2.2" },
        new[] { "tap 0 0", "tap 1 0", "tap 2 0", "tap 0 1", "tap 1 1", "tap 2 1", "tap 0 2", "tap 1 2", "tap 2 2", "tap 0 3", "tap 1 3" },
    };

    protected GameTest()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        GameManager.Restart = GameManager.IsRefreshGame = false;
        GameManager.FormsForBaking = new Sprite[4];
        GameManager.Cream = new Sprite[4];
        GameManager.Candy = new Sprite[4];
        Admob_Runner.InterstitialIsLoaded = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Scene.Load(new string[0]);
    }

    protected static GameManager Game => UnityEngine.Object.FindObjectOfType<GameManager>();

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static GameObject Find(string name) => Host.Find(name);

    protected static bool Shown(string name) => Host.Find(name).activeInHierarchy;

    protected static void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            Player.Run(line);
        }
    }

    /// <summary>Plays from the loading screen through every stage before the given one.</summary>
    protected static void Reach(int stage)
    {
        Play("wait 2.5");
        for (int i = 1; i < stage; i++)
        {
            Play(Stages[i]);
            Play("click Next", "wait 1.5");
        }
        Assert.Equal(stage, Game.LevelScore);
    }

    /// <summary>Skips with the debug key from the loading screen to the given stage.</summary>
    protected static void SkipTo(int stage)
    {
        Play("wait 2.5");
        while (Game.LevelScore < stage)
        {
            Play("key N", "wait .5");
        }
    }

    /// <summary>What the game writes to standard output while the lines are played.</summary>
    protected static string Output(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Play(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
