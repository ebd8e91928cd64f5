using System;
using System.IO;
using StandIn;
using Xunit;

// Starts the game as the host does (boot scene, then Main) and drives it with the host's typed commands.
public static class Play
{
    public static string SaveFolder;

    // timeService: whether the time service answers; else the game's request goes to a closed port.
    public static void Start(bool timeService = true, string saveFolder = null)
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
        Assert.True(Engine.RunUntil(() => TitleUIManager.instance != null && TitleUIManager.instance.btnPlay.interactable, 10f), "Play never enabled");
        Engine.PaceToRealTime = false;
    }

    // Restarts the game on the same save, as a second start of the host would.
    public static void Restart()
    {
        Isolated.Run(typeof(Play), nameof(Nothing));
    }

    public static void Nothing() { }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    public static string Screen { get { return Engine.Screen(); } }

    public static void NoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }
}
