// Stand-in for the Everyplay SDK (gameplay recording and replay): records the recording state and
// metadata, and prints what is played.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Everyplay
{
    /// <summary>Metadata set for the recording.</summary>
    static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();
    /// <summary>Each replay shown, as its metadata at that time.</summary>
    public static readonly List<string> Played = new List<string>();
    static bool recording, hasRecording;

    static Everyplay()
    {
        Engine.Resetting += () => { Metadata.Clear(); Played.Clear(); hasRecording = false; recording = false; };
    }

    /// <summary>The device always supports recording.</summary>
    public static bool IsSupported() => true;
    public static bool IsRecording() => recording;

    public static void StartRecording() { recording = true; }

    public static void StopRecording()
    {
        if (recording) hasRecording = true;
        recording = false;
    }

    public static void SetMetadata(string key, object value) { Metadata[key] = value; }

    public static void PlayLastRecording()
    {
        if (!hasRecording) { Engine.Output("[device] Everyplay: no recording to play"); return; }
        string meta = string.Join(", ", Metadata.Select(kv => kv.Key + "=" + kv.Value));
        Played.Add(meta);
        Engine.Output("[device] Everyplay plays last recording {" + meta + "}");
    }
}
