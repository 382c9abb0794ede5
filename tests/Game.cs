using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.script.Config;
using Assets.script.network;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does: its scenes, the engine's loop and the server stand-in.</summary>
static class Game
{
    public static readonly Server Server = StartServer();
    static int devices;

    static Server StartServer()
    {
        Scenes.Register();
        return new Server();
    }

    public static Account NewAccount() => Server.Register("device" + ++devices);

    /// <summary>A fresh engine, singletons and PlayerPrefs file, then the loading scene for the account's device.</summary>
    public static void Open(string device, string prefs = null)
    {
        EngineHost.Reset();
        foreach (Type t in typeof(mainUI).Assembly.GetTypes())
            t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
        PlayerPrefs.FilePath = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        GameConfig.ServerUrl = Server.Url;
        NetModel.Instance.Device = device;
        EngineHost.LoadScene("loading");
    }

    /// <summary>Opens the game and runs until the main scene has started and its requests are answered.</summary>
    public static Account Boot(Account account = null, string prefs = null)
    {
        account ??= NewAccount();
        Open(account.Device, prefs);
        Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "SampleScene"));
        EngineHost.RunUntilIdle();
        return account;
    }

    /// <summary>Runs typed commands as the player does, each until the server has answered, and returns what show prints.</summary>
    public static string Do(params string[] commands)
    {
        foreach (string c in commands)
        {
            Assert.Equal("", Commands.Run(c));
            EngineHost.RunUntilIdle();
        }
        return Commands.Show();
    }

    /// <summary>What the game prints while the commands run.</summary>
    public static string Printed(params string[] commands)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { Do(commands); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static int Count(string name) => EngineHost.ActiveObjects().Count(g => g.name == name);

    public static T Find<T>() => EngineHost.ActiveObjects().SelectMany(g => g.GetComponents<T>()).FirstOrDefault();

    public static GameObject Node(string path) => EngineHost.ActiveObjects().FirstOrDefault(g => PathOf(g.transform).EndsWith(path));

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
