// The example host: does Unity's part for the game. It builds the scene (or, with the argument
// "prototype", the prototype scene), runs as the Android player on a 1080 x 1920 screen and reads
// typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Set once in Main from the first argument; Run and the show command read it to pick the scene and
/// what to print.
/// </summary>
static class Program
{
    static bool _prototype;

    static int Main(string[] args)
    {
        _prototype = args.Length > 0 && args[0] == "prototype";
        Console.OutputEncoding = Encoding.UTF8;
        // Every thread uses the invariant culture, so numbers the game parses or prints with the
        // current culture read the same on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Screen.width = 1080;
        Screen.height = 1920;
        Application.platform = RuntimePlatform.Android;
        // On the device this folder is always there before the game starts. Main.Awake runs
        // AppConfig.Initialize again once the folder is set.
        AppConfig.Initialize();
        // This is built after AppConfig.Initialize, since the package name comes from it.
        string dataPath = "/data/data/" + AppConfig._PackageName + "/files";
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Application.dataPath = AppContext.BaseDirectory;
        string seed = Environment.GetEnvironmentVariable("RANDOM_SEED");
        // A set RANDOM_SEED makes Random repeat the same sequence on every run; the value must
        // parse as an int, or Main throws before the scene is built.
        if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));
        string failingSignIns = Environment.GetEnvironmentVariable("PLAYGAMES_FAILING_SIGNINS");
        if (failingSignIns != null) GooglePlayGames.PlayGamesPlatform.FailingSignIns = int.Parse(failingSignIns);
        string data = Environment.GetEnvironmentVariable("PARSE_DATA_FILE");
        // Without PARSE_DATA_FILE, the sample data beside the host binary is used.
        Parse.ParseClient.DataFile = data ?? Path.Combine(AppContext.BaseDirectory, "sample-data.json");

        PlayerLoop.RunOnMainThread(Run);
        return 0;
    }

    static void Run()
    {
        if (_prototype) Scene.BuildPrototype();
        else Scene.BuildGame();
        PlayerLoop.Load();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines, and lines whose first word starts with #, are skipped without an echo.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (words[0] == "quit") break;
                Command(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // Only format, index and argument errors are caught here. A missing word, as in
                // drag 10 20, is reported as a ? line and the next command is read; any other
                // exception is not caught.
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    /// <summary>
    /// Parses with the invariant culture, so 540.5 is read the same everywhere.
    /// </summary>
    static float F(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    static void Command(string[] w)
    {
        switch (w[0])
        {
            // A count of zero or less advances no frame.
            case "frames":
                Frames(int.Parse(w[1]));
                break;
            // drag x1 y1 x2 y2 takes seven frames; with hold as the sixth word it takes six and
            // leaves the finger down for a later release.
            case "drag":
                Drag(new Vector3(F(w[1]), F(w[2]), 0), new Vector3(F(w[3]), F(w[4]), 0), w.Length > 5 && w[5] == "hold");
                break;
            case "release":
                Input.SetMouse(false, Input.mousePosition);
                Frames(1);
                break;
            case "tap":
                Input.SetMouse(true, new Vector3(F(w[1]), F(w[2]), 0));
                Frames(1);
                Input.SetMouse(false, new Vector3(F(w[1]), F(w[2]), 0));
                Frames(1);
                break;
            case "key":
                // Key names match without regard to case; an unknown name throws
                // ArgumentException, which Run reports.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                Frames(1);
                break;
            case "click":
                // Without an index, the first matching button is clicked.
                Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 0);
                break;
            case "pause":
                PlayerLoop.ApplicationPause(true);
                break;
            case "resume":
                PlayerLoop.ApplicationPause(false);
                break;
            case "show":
                if (_prototype) Show.Prototype();
                else Show.Game();
                break;
            default:
                Console.WriteLine("? unknown command " + w[0]);
                break;
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) PlayerLoop.Frame();
    }

    /// <summary>Press, move over five frames, release unless the finger is held.</summary>
    static void Drag(Vector3 from, Vector3 to, bool hold)
    {
        // From (0, 0) to (100, 0), the finger is at 0, then 20, 40, 60, 80 and 100, one frame
        // each, and is lifted at 100 in a seventh frame.
        Input.SetMouse(true, from);
        Frames(1);
        for (int i = 1; i <= 5; i++)
        {
            Input.SetMouse(true, Vector3.Lerp(from, to, i / 5f));
            Frames(1);
        }
        if (hold) return;
        Input.SetMouse(false, to);
        Frames(1);
    }

    /// <summary>
    /// The UIButton of the active object with that name (the index-th of them, in the order they
    /// were made), if its collider takes touches.
    /// </summary>
    static void Click(string name, int index)
    {
        foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>())
        {
            // index counts down only for buttons with that name, because the name test
            // short-circuits. With index 1 the first match is skipped and the second is used; a
            // negative index takes the first.
            if (button.name != name || index-- > 0) continue;
            Collider collider = button.GetComponent<Collider>();
            if (collider != null && !collider.enabled)
            {
                Console.WriteLine("? " + name + " takes no touch now");
                return;
            }
            // The click handlers run at once, with no frame advanced.
            EventDelegate.Execute(button.onClick);
            return;
        }
        Console.WriteLine("? no active button " + name);
    }
}
