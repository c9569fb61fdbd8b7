namespace Message
{
    /// <summary>
    /// Saved mission states, as stored in PlayerPrefs ("status_ball" + index for skins).
    /// </summary>
    public class StatusSave
    {
        public enum MissionStatus
        {
            NotYet = 0,
            NotCompleted = 1,
            Cleared = 2
        }
    }
}
