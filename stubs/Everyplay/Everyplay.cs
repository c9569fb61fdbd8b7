// Stand-in for the Everyplay SDK (gameplay recording and replay): records the recording state and
// metadata, and prints what is played.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Everyplay
{
    /// <summary>Host/test switch: whether the device supports Everyplay (default true).</summary>
    public static bool Supported = true;
    /// <summary>Metadata set for the recording.</summary>
    public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();
    /// <summary>Each replay shown, as its metadata at that time.</summary>
    public static readonly List<string> Played = new List<string>();
    public static bool HasRecording { get; private set; }
    static bool recording;

    static Everyplay()
    {
        Engine.Resetting += () => { Supported = true; Metadata.Clear(); Played.Clear(); HasRecording = false; recording = false; };
    }

    public static bool IsSupported() => Supported;
    public static bool IsRecording() => recording;

    public static void StartRecording()
    {
        if (!Supported) return;
        recording = true;
    }

    public static void StopRecording()
    {
        if (recording) HasRecording = true;
        recording = false;
    }

    public static void SetMetadata(string key, object value) { Metadata[key] = value; }

    public static void PlayLastRecording()
    {
        if (!Supported) return;
        if (!HasRecording) { Engine.Output("[device] Everyplay: no recording to play"); return; }
        string meta = string.Join(", ", Metadata.Select(kv => kv.Key + "=" + kv.Value));
        Played.Add(meta);
        Engine.Output("[device] Everyplay plays last recording {" + meta + "}");
    }
}
