// Test support: a fresh PERSISTENT_DATA_PATH for the in-process rule tests, the asset bundles
// loaded through ResManager, and runs of the start program as its own process.
using System;
using System.Diagnostics;
using System.IO;
using StubHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Support
{
    static bool bundlesLoaded;

    static Support()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", NewDataPath());
    }

    public static string NewDataPath() => Directory.CreateTempSubdirectory("game-test").FullName;

    /// <summary>Opens the bundles as StartUp does, so tables and prefabs can be read.</summary>
    public static void LoadBundles()
    {
        if (bundlesLoaded) return;
        new GameObject("StartUp");
        ResManager.Instance.StartCoroutine(ResManager.Instance.Init());
        for (int i = 0; i < 20; i++) Host.Frame();
        bundlesLoaded = true;
    }

    /// <summary>Runs the start program on a command script in the given data folder and gives what it printed.</summary>
    public static string Play(string script, string dataPath = null)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["PERSISTENT_DATA_PATH"] = dataPath ?? NewDataPath();
        info.Environment["LANG"] = "en_US.UTF-8";
        using var process = Process.Start(info);
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(script);
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "the start program did not end");
        return output.Result;
    }
}
