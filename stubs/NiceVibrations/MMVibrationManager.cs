// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations.MMVibrationManager): counts and prints
// each vibration.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static int VibrateCount { get; private set; }

        static MMVibrationManager() { Engine.Resetting += () => VibrateCount = 0; }

        public static void Vibrate()
        {
            VibrateCount++;
            Engine.Output("[device] vibrate");
        }
    }
}
