using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
        Reset();
        PlayerPrefs.FilePath = prefs ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json");
        NetModel.Instance.Device = device;
        EngineHost.LoadScene("loading");
    }

    public static void Reset()
    {
        EngineHost.Reset();
        foreach (Type t in typeof(mainUI).Assembly.GetTypes())
            t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
        GameConfig.ServerUrl = Server.Url;
    }

    /// <summary>Opens the game and runs until the main scene has started and its requests are answered.</summary>
    public static Account Boot(Account account = null, string prefs = null, Action setup = null)
    {
        account ??= NewAccount();
        Open(account.Device, prefs);
        setup?.Invoke();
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

    public static int Machine(string show) => int.Parse(System.Text.RegularExpressions.Regex.Match(show, @"toys in machine: (\d+)").Groups[1].Value);

    public static T Find<T>() => EngineHost.ActiveObjects().SelectMany(g => g.GetComponents<T>()).FirstOrDefault();

    public static GameObject Node(string path) => EngineHost.ActiveObjects().FirstOrDefault(g => PathOf(g.transform).EndsWith(path));

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}

/// <summary>A loopback HTTP server for the request helpers: /png and /wav answer a file, /missing 404,
/// and any other path echoes the method, query and body.</summary>
static class Web
{
    public static readonly string Url = Start(out ClosedUrl);
    public static readonly string ClosedUrl;

    static string Start(out string closed)
    {
        closed = "http://127.0.0.1:" + FreePort() + "/";
        string url = "http://127.0.0.1:" + FreePort() + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string path = ctx.Request.Url.AbsolutePath, resources = AppContext.BaseDirectory + "Resources/";
                if (path == "/missing") ctx.Response.StatusCode = 404;
                byte[] body = path == "/png" ? File.ReadAllBytes(resources + "texture/hallmain/main_button.png")
                    : path == "/wav" ? File.ReadAllBytes(resources + "Sounds/coin.wav")
                    : Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + " " + ctx.Request.Url.Query + " " + new StreamReader(ctx.Request.InputStream).ReadToEnd());
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return url;
    }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
