// Stand-in for the SocialConnector plugin (SocialConnector.SocialConnector.Share): the native share
// sheet. Records each share in Shares and prints it.
using System.Collections.Generic;
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        /// <summary>Every share sheet opened, oldest first (cleared by Engine.Reset).</summary>
        public static readonly List<(string text, string url, string imagePath)> Shares = new List<(string, string, string)>();

        static SocialConnector() { Engine.Resetting += () => Shares.Clear(); }

        public static void Share(string text, string url = null, string textureUrl = null)
        {
            Shares.Add((text, url, textureUrl));
            Engine.Output("[device] share sheet: text=\"" + (text ?? "").Replace("\n", "\\n") + "\" url=" + (url ?? "") + " image=" + (textureUrl ?? ""));
        }
    }
}
