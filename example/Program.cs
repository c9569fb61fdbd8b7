// Starts the game as the Android player would and plays the commands read from standard input.
// Usage: dotnet run --project example [-- --data DIR] < example/sample.txt
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") data = args[i + 1];
        Host.Setup(data, Console.Out);
        Host.Start();
        string line;
        while (!UnityEngine.Application.HasQuit && (line = Console.ReadLine()) != null) Host.Run(line);
        if (!UnityEngine.Application.HasQuit) UnityEngine.Application.Quit();
        return 0;
    }
}
