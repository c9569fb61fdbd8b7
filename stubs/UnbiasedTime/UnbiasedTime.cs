// Stand-in for the UnbiasedTime plugin (a clock the player cannot cheat by changing the device
// time): the device's clock, DateTime.Now plus Offset, or Fixed when the host/tests set it.
using System;
using UnityEngine;

public class UnbiasedTime
{
    static UnbiasedTime instance;
    public static UnbiasedTime Instance => instance ?? (instance = new UnbiasedTime());

    /// <summary>Host/test switch: added to the clock (e.g. a day later).</summary>
    public static TimeSpan Offset = TimeSpan.Zero;
    /// <summary>Host/test switch: when set, the clock reads this (plus Offset) instead of DateTime.Now.</summary>
    public static DateTime? Fixed;

    static UnbiasedTime() { Engine.Resetting += () => { Offset = TimeSpan.Zero; Fixed = null; }; }

    public DateTime Now() => (Fixed ?? DateTime.Now) + Offset;
}
