// Stand-in for the Tenjin SDK (install attribution): Tenjin.getInstance(apiKey) gives a BaseTenjin
// whose Connect is recorded in Tenjin.Calls.
using System.Collections.Generic;
using UnityEngine;

public class BaseTenjin
{
    public string ApiKey { get; }
    internal BaseTenjin(string apiKey) { ApiKey = apiKey; }

    public void Connect() => Tenjin.Calls.Add("Connect " + ApiKey);
}

public static class Tenjin
{
    /// <summary>Every SDK call made, oldest first.</summary>
    public static readonly List<string> Calls = new List<string>();
    static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

    static Tenjin() { Engine.Resetting += () => { Calls.Clear(); instances.Clear(); }; }

    public static BaseTenjin getInstance(string apiKey)
    {
        if (!instances.TryGetValue(apiKey, out var t)) instances[apiKey] = t = new BaseTenjin(apiKey);
        return t;
    }
}
