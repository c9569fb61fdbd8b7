// Stand-in for the MoPub SDK's MoPubBase: the types shared by the MoPub calls (banner position,
// consent status).
public class MoPubBase
{
    /// <summary>Where a banner sits on the screen.</summary>
    public enum AdPosition { BottomCenter }

    public static class Consent
    {
        /// <summary>The player's answer to the personal-data consent dialog.</summary>
        public enum Status { Unknown, Denied, Consented }
    }
}
