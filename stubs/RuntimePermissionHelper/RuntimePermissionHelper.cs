// Stand-in for the RuntimePermissionHelper plugin (Android runtime permissions): records each
// request; the host grants a permission with Grant.
using System.Collections.Generic;
using UnityEngine;

public static class RuntimePermissionHelper
{
    /// <summary>Every permission requested, oldest first.</summary>
    public static readonly List<string> Requests = new List<string>();
    static readonly HashSet<string> Granted = new HashSet<string>();

    static RuntimePermissionHelper() { Engine.Resetting += () => { Requests.Clear(); Granted.Clear(); }; }

    public static void RequestPermission(string[] permissions)
    {
        foreach (var p in permissions)
        {
            Requests.Add(p);
            Engine.Output("[device] permission requested: " + p);
        }
    }

    public static bool HasPermission(string permission) => permission != null && Granted.Contains(permission);

    /// <summary>For the host: the player grants the permission.</summary>
    public static void Grant(string permission) => Granted.Add(permission);
}
