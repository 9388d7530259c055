/*
 * Base class for xunit tests that drive the game headlessly. The constructor resets the engine,
 * PlayerPrefs and static game fields so each test starts the same way. Helpers then send commands
 * through Program.Run and read live objects back by name. Test parallelization is turned off
 * because all of this state is static and shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Headless;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine, empty PlayerPrefs and the start's scenes.</summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();

    protected Play()
    {
        // Scenes are registered only while the engine reports none.
        if (Engine.SceneCount == 0) Scenes.Register();
        // The file name includes the process id, so separate test processes write to separate
        // prefs files.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), $"game-tests-prefs-{Environment.ProcessId}.json");
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Engine.Out = Log;
        AutoFade.created = false;
        // FadeIn is a non-public static field, so it can only be reset through reflection.
        typeof(AutoFade).GetField("FadeIn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Master.Data.master = null;
        Master.Data.PlayerList = new CharacterMovementNetwork[30];
        Master.Data.PlayerListSize = 0;
        CharacterMovement.Data.PlayerMove = null;
        FollowCamera.ShakeTime = 0;
        FollowCamera.pos = Vector2.zero;
        Social.Active = null;
        // A fixed seed makes outcomes that depend on Unity's random generator repeat from run to
        // run.
        UnityEngine.Random.InitState(1);
    }

    public void Dispose() => Engine.Reset();

    /// <summary>Master and the overlay as start-up leaves them, then the scene, without the waits.</summary>
    protected void Boot(string scene, int frames = 2)
    {
        Engine.LoadScene(0);
        while (Engine.SceneName != "Splash") Engine.RunFrames(1);
        Engine.RunFrames(1);
        Engine.LoadScene(scene);
        Engine.RunFrames(frames);
    }

    protected static Master M => Master.Data.master;
    /// <summary>
    /// If several live objects share the name, the last one listed is used. Enumerable.Last throws
    /// when none matches.
    /// </summary>
    protected static GameObject Find(string name) => Engine.Live(true).Last(g => g.name == name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<Text>(name).text;
    protected static void Wait(float seconds) => Engine.RunSeconds(seconds);
    /// <summary>
    /// Every matching object must carry a Text component.
    /// </summary>
    protected static string[] Messages => Engine.Live(true).Where(g => g.name.StartsWith("Message")).Select(g => g.GetComponent<Text>().text).ToArray();

    /// <summary>The player's Bomb1, pressed for a moment as the start's `hold` and `release` do.</summary>
    protected static void Throw()
    {
        Program.Run(new[] { "hold", "Bomb1" });
        Wait(0.1f);
        Program.Run(new[] { "release", "Bomb1" });
    }

    /// <summary>What the start's `screen` prints.</summary>
    protected static string Screen()
    {
        var console = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        // Console output is restored in finally, even if the command throws.
        try { Program.Run(new[] { "screen" }); } finally { Console.SetOut(console); }
        return w.ToString();
    }

    /// <summary>Calls the handler as the start's `click` does.</summary>
    protected static void Click(string obj, string method, string arg = null) =>
        Program.Run(arg == null ? new[] { "click", obj, method } : new[] { "click", obj, method + " " + arg });
}
