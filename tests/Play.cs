using System;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

// Starts the game as the host does (boot scene, then Main) and drives it with the host's typed commands.
public static class Play
{
    public static string SaveFolder;

    // timeService: whether the time service answers; else the game's request goes to a closed port.
    // whileLoading: a command typed once the title shows, before the save has loaded.
    public static void Start(bool timeService = true, string saveFolder = null, string whileLoading = null)
    {
        SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        int port = timeService ? TimeService.Server.Start() : 9;
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
        Engine.Quiet = true;
        Engine.SetSeed(1);
        MainScene.Register();
        Engine.PaceToRealTime = true;
        Engine.LoadScene(MainScene.Boot);
        if (whileLoading != null)
        {
            Assert.True(Engine.RunUntil(() => TitleUIManager.instance != null, 1f), "no title");
            Do(whileLoading);
        }
        Assert.True(Engine.RunUntil(() => TitleUIManager.instance != null && TitleUIManager.instance.btnPlay.interactable, 10f), "Play never enabled");
        Engine.PaceToRealTime = false;
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    // Clicks each, failing if it isn't there to click, and lets a frame pass.
    public static void Click(params string[] names)
    {
        foreach (string name in names)
        {
            Assert.True(Engine.FindActive(name) != null, "nothing active named " + name + "\n" + Screen);
            Do("click " + name);
        }
    }

    // The physics engine's part: the collider of `other` entered the trigger of `trigger` (the OnTriggerEnter2D
    // of its nearest class that has one).
    public static void Touch(Component trigger, GameObject other)
    {
        Type type = trigger.GetType();
        MethodInfo enter;
        while ((enter = type.GetMethod("OnTriggerEnter2D", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) == null) type = type.BaseType;
        enter.Invoke(trigger, new object[] { other.GetComponent<Collider2D>() });
    }

    public static string Screen { get { return Engine.Screen(); } }

    public static void NoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }
}
