/*
 * Counts down to when new stages open, using a deadline read from UnbiasedTime and saved in
 * PlayerPrefs as a DateTime binary string. Awake loads the saved deadline or creates one six hours
 * out. Once per second, Update shows the remaining time on three labels, or after the deadline
 * shows "NEW!" (Korean text on a Korean system) and turns on the unlock buttons. ResetTimer starts
 * a new six-hour wait and FinishTimer ends the wait now; each also counts its use in PlayerPrefs
 * and sends an analytics event. The deadline is saved on pause and quit and read again on resume.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TimeKeeper : MonoBehaviour
{
    [SerializeField]
    private Text timeLeft_Main;
    [SerializeField]
    private TextMeshProUGUI timeLeft_Top;
    [SerializeField]
    private TextMeshProUGUI timeLeft_Buttom;
    [SerializeField]
    private GameObject unlockButton_Top;
    [SerializeField]
    private GameObject unlockButton_Buttom;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened keeper.
    /// </summary>
    public static TimeKeeper Instance;

    private System.DateTime simpleTimerEndTimestamp;
    private System.DateTime unbiasedTimerEndTimestamp;
    /// <summary>
    /// 21600 seconds is 6 hours.
    /// </summary>
    private int defaultWaitingSeconds = 21600;//6:00:00
    /// <summary>
    /// Seconds left until the next label refresh; starting at 1 makes the first refresh come one
    /// second after start.
    /// </summary>
    private float timeleft = 1f;


    /// <summary>
    /// Moves the deadline 60 seconds later and saves it at once.
    /// </summary>
    public void Plus60s()
    {
        unbiasedTimerEndTimestamp = unbiasedTimerEndTimestamp.AddSeconds(60);
        WriteTimestamp("unbiasedTimer", unbiasedTimerEndTimestamp);
    }

    public void ResetTimer()
    {
        unlockButton_Top.SetActive(false);
        unlockButton_Buttom.SetActive(false);
        // New deadline is unbiased now plus 6 hours; the unlock buttons stay hidden until Update
        // sees it pass.
        unbiasedTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(defaultWaitingSeconds);
        WriteTimestamp("unbiasedTimer", unbiasedTimerEndTimestamp);

        int countOpen = PlayerPrefs.GetInt("countOfOpen_TimeUnlock", 0);
        countOpen++;
        PlayerPrefs.SetInt("countOfOpen_TimeUnlock", countOpen);
        var analyticsDict_Open = new Dictionary<string, object>();
        analyticsDict_Open["countOfOpen_TimeUnlock"] = countOpen;
        UnityEngine.Analytics.Analytics.CustomEvent("TimeOpen", analyticsDict_Open);

    }

    public void FinishTimer()
    {
        // A deadline of now makes the next refresh show the new-stage text and the unlock buttons.
        unbiasedTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(0);
        WriteTimestamp("unbiasedTimer", unbiasedTimerEndTimestamp);

        int countReward = PlayerPrefs.GetInt("countOfReward_TimeUnlock", 0);
        countReward++;
        PlayerPrefs.SetInt("countOfReward_TimeUnlock", countReward);
        var analyticsDict_Rewarded = new Dictionary<string, object>();
        analyticsDict_Rewarded["countOfReward_TimeUnlock"] = countReward;
        UnityEngine.Analytics.Analytics.CustomEvent("Rewarded_TimeUnlock", analyticsDict_Rewarded);

    }


    void Awake()
    {
        Instance = this;
        // Falls back to now plus 6 hours when nothing is stored; that fallback is saved only on
        // first run, so restarts keep the same deadline.
        unbiasedTimerEndTimestamp = ReadTimestamp("unbiasedTimer", UnbiasedTime.Instance.Now().AddSeconds(defaultWaitingSeconds));
        if (!PlayerPrefs.HasKey("unbiasedTimer")) WriteTimestamp("unbiasedTimer", unbiasedTimerEndTimestamp);
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // The rest runs once per second of accumulated scaled frame time.
        if (timeleft > 0) return;

        timeleft = 1;
        System.TimeSpan simpleTimerLeft = simpleTimerEndTimestamp - System.DateTime.Now;
        System.TimeSpan unbiasedTimerLeft = unbiasedTimerEndTimestamp - UnbiasedTime.Instance.Now();
        string hoursAndMinutes = "NEW!";
        string hoursAndMinute = "NEW!";

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            hoursAndMinutes = "새로운 스테이지!";
            hoursAndMinute = "새로운 스테이지!";
        }

        if (unbiasedTimerLeft.TotalSeconds > 0)
        {
            // Example: 1 h 5 min 9 s left shows "1:05:09"; only the hours component is used, so
            // this relies on waits under 24 hours.
            hoursAndMinute = string.Format("{0}:{1:D2}", unbiasedTimerLeft.Hours, unbiasedTimerLeft.Minutes);
            hoursAndMinutes = string.Format("{0}:{1:D2}:{2:D2}", unbiasedTimerLeft.Hours, unbiasedTimerLeft.Minutes, unbiasedTimerLeft.Seconds);
        }
        else
        {
            // Once expired, each refresh turns the buttons on; only ResetTimer hides them again.
            unlockButton_Top.SetActive(true);
            unlockButton_Buttom.SetActive(true);
        }

        timeLeft_Main.text = hoursAndMinutes;
        timeLeft_Top.text = hoursAndMinutes;
        timeLeft_Buttom.text = hoursAndMinutes;
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            WriteTimestamp("unbiasedTimer", unbiasedTimerEndTimestamp);
        }
        else
        {
            // On resume the saved deadline is read again, replacing the one in memory.
            unbiasedTimerEndTimestamp = ReadTimestamp("unbiasedTimer", UnbiasedTime.Instance.Now().AddSeconds(defaultWaitingSeconds));
        }
    }

    void OnApplicationQuit()
    {
        WriteTimestamp("simpleTimer", simpleTimerEndTimestamp);
        WriteTimestamp("unbiasedTimer", unbiasedTimerEndTimestamp);
    }

    /// <summary>
    /// A missing key or a stored "0" gives the default; a stored string that is not a number makes
    /// Convert.ToInt64 throw.
    /// </summary>
    System.DateTime ReadTimestamp(string key, System.DateTime defaultValue)
    {
        long temp = System.Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (temp == 0)
        {
            return defaultValue;
        }
        else
        {
            return System.DateTime.FromBinary(temp);
        }
    }

    void WriteTimestamp(string key, System.DateTime time)
    {
        // ToBinary keeps the DateTime kind, so FromBinary in ReadTimestamp restores the same
        // instant.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    /// <summary>
    /// True once the deadline is reached; exactly 0 seconds left already counts as open.
    /// </summary>
    public bool IsAbleToOpenStages()
    {
        System.TimeSpan unbiasedTimerLeft = unbiasedTimerEndTimestamp - UnbiasedTime.Instance.Now();
        if (unbiasedTimerLeft.TotalSeconds <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
