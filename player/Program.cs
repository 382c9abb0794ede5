// The start: does the Unity host's part. It starts the game server stand-in (unless GAME_SERVER_URL
// names another server), opens the loading scene, runs the loop and reads typed commands.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Assets.script.Config;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Startup order matters here. The server URL must be in GameConfig before any scene script
    /// sends a request, and the scenes must be registered before the first LoadScene. After that,
    /// each pass of the loop runs one frame and at most one typed command.
    /// </summary>
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        // A GameServer.Server is started here only when GAME_SERVER_URL is unset or empty.
        // Otherwise server stays null and the Dispose at the end is skipped.
        GameServer.Server server = string.IsNullOrEmpty(url) ? new GameServer.Server() : null;
        // NetControl.Send joins every request path onto GameConfig.ServerUrl, so this line decides
        // where all requests go.
        GameConfig.ServerUrl = server?.Url ?? url;
        Scenes.Register();
        EngineHost.LoadScene("loading");

        var lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so input is read on a background thread and queued. Frames keep
        // running while nothing is typed, and CompleteAdding at the end of input lets the loop
        // finish once the queue is empty.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        // Game time before which no command is taken; wait sets it.
        float resume = 0;
        // Number of frames in a row with no web request in flight and no scene load pending.
        int quiet = 0;
        while (true)
        {
            EngineHost.Frame();
            // Any request in flight or pending load resets the count to 0, so a command runs only
            // after four quiet frames in a row. This lets the request callbacks and scene loads
            // started by the last command finish before the next one is read.
            quiet = UnityWebRequest.InFlight == 0 && !EngineHost.LoadPending ? quiet + 1 : 0;
            // Typing wait 1.5 at Time.time 10 sets resume to 11.5, and frames then run without
            // reading commands until the clock reaches it.
            if (Time.time < resume || quiet < 4) continue;
            if (!lines.TryTake(out string command))
            {
                // IsCompleted is true only after CompleteAdding and once the queue is drained, so
                // the end of input ends the loop. An empty queue while input is still open just
                // runs another frame.
                if (lines.IsCompleted) break;
                continue;
            }
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // The wait time is parsed with the invariant culture, so it takes a dot, as in wait
            // 0.5.
            if (words[0] == "wait") resume = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture);
            else Console.Write(Commands.Run(command));
            // The count is reset after every command, wait included, so the next command again
            // waits for four quiet frames.
            quiet = 0;
        }
        // The host quits before the server is disposed.
        EngineHost.Quit();
        server?.Dispose();
    }
}

/// <summary>The typed commands: what a player's touches and the host's messages do.</summary>
public static class Commands
{
    /// <summary>
    /// Picks the action by the first word and reads the rest by position. The main loop has already
    /// handled blank lines, quit and wait. Success gives an empty string, and a problem gives a
    /// one-line message to print.
    /// </summary>
    public static string Run(string command)
    {
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "call": return Call(w[1], w[2], w.Skip(3).ToArray());
            case "click": return Click(w[1]);
            case "drop": return Drop(int.Parse(w[1]));
            case "drag": return Drag(float.Parse(w[1], CultureInfo.InvariantCulture));
            case "show": return Show();
            default: return "unknown command: " + command + "\n";
        }
    }

    /// <summary>
    /// Returns the first component of type T on any active object, in ActiveObjects order, or null
    /// when there is none.
    /// </summary>
    static T Active<T>() => EngineHost.ActiveObjects().SelectMany(go => go.GetComponents<T>()).FirstOrDefault();

    /// <summary>
    /// Builds the hierarchy path from the root down, e.g. Canvas/bottom/btnCatch.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    // What a button wired in the scene does: the public method of the active component of that type.
    static string Call(string type, string method, string[] args)
    {
        // Components are matched by their simple class name, and the first active one found is
        // used.
        Component target = EngineHost.ActiveObjects().SelectMany(go => go.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == type);
        if (target == null) return "no active " + type + "\n";
        // Overloads are told apart only by name and argument count, and the first public method
        // that fits is taken.
        MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null) return type + " has no " + method + " taking " + args.Length + " arguments\n";
        // Each typed word is converted to its parameter's type with the invariant culture, so an
        // int parameter takes 3 and a float takes 0.5. A word that cannot be converted throws
        // before the call is made.
        object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        try { m.Invoke(target, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        return "";
    }

    static string Click(string path)
    {
        // The typed path is matched as a suffix of the full path, so btnCatch finds
        // Canvas/bottom/btnCatch. Only objects that have a Button count.
        GameObject go = EngineHost.ActiveObjects().FirstOrDefault(o => PathOf(o.transform).EndsWith(path) && o.GetComponent<Button>() != null);
        if (go == null) return "no active button " + path + "\n";
        Button button = go.GetComponent<Button>();
        // A button that is not interactable is reported, and its onClick is not run.
        if (!button.interactable) return path + " is disabled\n";
        button.onClick.Invoke();
        return "";
    }

    // A toy lands on the chute: one of the machine's, or one made from the toy prefabs.
    static string Drop(int id)
    {
        floorCollider floor = Active<floorCollider>();
        // A toy with a non-kinematic Rigidbody is one still in the machine, the same rule Show
        // uses, so such a toy is reused first. Every toy object is expected to have a Rigidbody.
        GameObject toyObject = EngineHost.ActiveObjects().FirstOrDefault(go => go.GetComponent<toy>()?.getId() == id && !go.GetComponent<Rigidbody>().isKinematic);
        if (toyObject == null)
        {
            // When no such toy is in the machine, a new one is made from mainUI's prefab for the
            // id. It is given the id only if the prefab's own id differs.
            toyObject = UnityEngine.Object.Instantiate(Active<mainUI>().getToyPrefabById(id));
            if (toyObject.GetComponent<toy>().getId() != id) toyObject.GetComponent<toy>().init(id);
        }
        // The floor receives the same message a real collision sends, with a Collision that names
        // the toy object.
        EngineHost.Send(floor, "OnCollisionEnter", new Collision(toyObject));
        return "";
    }

    // A mouse drag of dx pixels across ten frames.
    static string Drag(float dx)
    {
        // Presses at the origin, then runs ten frames, each followed by a drag event further along
        // x. A dx of 200 gives positions 20, 40 and so on up to 200, so handlers see the drag
        // spread over time.
        EngineHost.DeliverGUI(new UnityEngine.Event { type = EventType.MouseDown, mousePosition = new Vector2(0, 0) });
        for (int i = 1; i <= 10; i++)
        {
            EngineHost.Frame();
            EngineHost.DeliverGUI(new UnityEngine.Event { type = EventType.MouseDrag, mousePosition = new Vector2(dx * i / 10, 0) });
        }
        return "";
    }

    /// <summary>
    /// Describes every active object in one pass: windows, texts, images, buttons, playing audio
    /// and toys. It ends with the count of toys still in the machine.
    /// </summary>
    public static string Show()
    {
        var s = new StringBuilder("scene " + EngineHost.SceneName + "\n");
        int machine = 0;
        foreach (GameObject go in EngineHost.ActiveObjects())
        {
            string path = PathOf(go.transform);
            // Objects that carry BasePop or ShowToyView are listed as windows by name.
            if (go.GetComponent<BasePop>() != null || go.GetComponent<ShowToyView>() != null) s.Append("window " + go.name + "\n");
            if (go.GetComponent<Text>() is Text text)
                s.Append(path + ": \"" + text.text + "\"" + (text.color.Equals(Graphic.defaultColor) ? "" : " " + text.color) + "\n");
            if (go.GetComponent<Image>() is Image image)
                s.Append(path + " (image fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + (image.sprite != null ? " sprite=" + image.sprite.name : "") + ")\n");
            if (go.GetComponent<Button>() is Button button) s.Append(path + " [button " + (button.interactable ? "enabled" : "disabled") + "]\n");
            if (go.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) s.Append("audio " + go.name + ": " + audio.clip.name + "\n");
            if (go.GetComponent<toy>() is toy t)
            {
                // A kinematic toy is the one on display and is shown with its y rotation rounded
                // to whole degrees. All other toys are counted as in the machine.
                if (go.GetComponent<Rigidbody>().isKinematic) s.Append("toy on show: id " + t.getId() + ", turned " + go.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture) + "\n");
                else machine++;
            }
        }
        return s.Append("toys in machine: " + machine + "\n").ToString();
    }
}
