// Starts the game through the host on a fresh save for each test.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>Sets the host up on a new empty save folder; started, it runs the first scene.</summary>
    public static void New(bool start = true)
    {
        Host.Setup(Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N")));
        if (start) Host.Start();
    }

    /// <summary>Writes a saved value from "KEY VALUE" (an int, or else a string).</summary>
    public static void Pref(string keyValue)
    {
        var kv = keyValue.Split(' ', 2);
        if (int.TryParse(kv[1], out int v)) UnityEngine.PlayerPrefs.SetInt(kv[0], v); else UnityEngine.PlayerPrefs.SetString(kv[0], kv[1]);
    }
}
