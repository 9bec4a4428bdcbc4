// Test support: the game booted in this process as the start program boots it, for the rule tests
// and callers, with a fresh PERSISTENT_DATA_PATH; and runs of the start program as its own process.
using System;
using System.Diagnostics;
using System.IO;
using StubHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Support
{
    public const string Start = "tap /UI/GAME/StartBg/BgImg/StartBtn\nwait 1\n";
    /// <summary>A first run: level 1 is finished with the Delete key and the player goes back to the menu.</summary>
    public const string FirstLevelPassed = Start + "key Delete\nwait 1\ntap /UI/GAME/UIPass/PassPanel/BackMain\nwait 1\n";
    public const string LevelItem = "/UI/GAME/UISelectLevel/ScrollView/Viewport/Content/LevelPage(Clone)#{0}/LevelItem(Clone)#{1}";

    static bool booted;

    static Support()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", NewDataPath());
    }

    public static string NewDataPath() => Directory.CreateTempSubdirectory("game-test").FullName;

    /// <summary>Boots the game once in this process, as the start program does.</summary>
    public static void Boot()
    {
        if (booted) return;
        Program.BuildScene();
        Host.RunSeconds(1);
        booted = true;
    }

    public static void Tap(string path)
    {
        Host.Tap(GameObject.Find(path));
        Host.RunSeconds(2);
    }

    /// <summary>Destroys a view, first taking the tool bar out of it as the game does.</summary>
    public static void DestroyView(string name)
    {
        MineGameControl.Instance.SetToolsFalse();
        UIManager.Instance.DestroyView(name);
        Host.Frame();
    }

    /// <summary>The last screen the start program printed.</summary>
    public static string LastScreen(string output)
    {
        int start = output.LastIndexOf("--- screen");
        Assert.True(start >= 0, "no screen printed:\n" + output);
        return output.Substring(start, output.IndexOf("\n---\n", start) - start);
    }

    /// <summary>What the game logs while act runs.</summary>
    public static string Captured(Action act)
    {
        var writer = new StringWriter();
        var console = Console.Out;
        Console.SetOut(writer);
        try { act(); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }

    /// <summary>A data folder in which level 1 has been passed once, for a returning player.</summary>
    public static string Returning()
    {
        string data = NewDataPath();
        Play(FirstLevelPassed, data);
        return data;
    }

    /// <summary>Keeps a saved value before the program starts, as PlayerPrefs files hold it.</summary>
    public static void Prefs(string dataPath, params string[] lines) =>
        File.AppendAllLines(Path.Combine(dataPath, "playerprefs.txt"), lines);

    /// <summary>The saved values, one a line: kind, key and value, tab-separated and escaped.</summary>
    public static string Saved(string dataPath) => File.ReadAllText(Path.Combine(dataPath, "playerprefs.txt"));

    /// <summary>Runs the start program on a command script in the given data folder and gives what it printed.</summary>
    public static string Play(string script, string dataPath = null, string channelId = null)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Path.GetTempPath(),
        };
        info.Environment["PERSISTENT_DATA_PATH"] = dataPath ?? NewDataPath();
        info.Environment["LANG"] = "en_US.UTF-8";
        if (channelId != null) info.Environment["GAME_CHANNEL_ID"] = channelId;
        using var process = Process.Start(info);
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(script);
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "the start program did not end");
        return output.Result;
    }
}
