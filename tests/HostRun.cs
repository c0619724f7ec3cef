using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host as a child process with typed commands, as a player starts the game: the game's
/// statics live as long as the process, so each start is a process of its own.
/// </summary>
static class HostRun
{
    /// <summary>The game's save folder on the device, from the package id that AppConfig sets.</summary>
    public static readonly string SaveFolder;
    public const string CloseHowToPlay = "click HowToPlay_Next; click HowToPlay_Next; click HowToPlay_Next; click HowToPlay_Next; click HowToPlay_Next";
    public const string StartGame = "tap 540 960; frames 40";

    static string HostDll
    {
        get
        {
            string dir = AppContext.BaseDirectory.TrimEnd('/');
            string config = Path.GetFileName(Path.GetDirectoryName(dir));
            string root = Path.GetFullPath(Path.Combine(dir, "..", "..", "..", ".."));
            return Path.Combine(root, "host", "bin", config, "net10.0", "Host.dll");
        }
    }

    static HostRun()
    {
        AppConfig.Initialize();
        SaveFolder = "/data/data/" + AppConfig._PackageName + "/files";
    }

    public static void ClearSave()
    {
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }

    /// <summary>A fresh install whose tutorial has been seen.</summary>
    public static void FreshPlayer()
    {
        ClearSave();
        Run(CloseHowToPlay);
    }

    /// <summary>The game with the random numbers fixed, so the red balls start in the same places.</summary>
    public static string Play(string commands, string seed, Dictionary<string, string> environment = null)
    {
        environment = environment ?? new Dictionary<string, string>();
        environment["RANDOM_SEED"] = seed;
        return Run(commands, "", environment);
    }

    public static string Run(string commands, string arguments = "", Dictionary<string, string> environment = null)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + HostDll + "\" " + arguments)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["RANDOM_SEED"] = "2";
        if (environment != null) foreach (KeyValuePair<string, string> pair in environment) info.Environment[pair.Key] = pair.Value;
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(120000), "the host did not end");
            Assert.DoesNotContain("[Exception]", output);
            return output;
        }
    }

    /// <summary>The value after a label in the last `show`, such as "state" or "score".</summary>
    public static string Last(string output, string label)
    {
        string found = null;
        foreach (string line in output.Split('\n'))
        {
            if (line.StartsWith(label + " ")) found = line.Substring(label.Length + 1).Trim();
        }
        return found;
    }
}
