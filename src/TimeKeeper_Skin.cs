/*
 * Keeps a start timestamp in PlayerPrefs, set on the first Awake that finds no key, and measures
 * time from it with UnbiasedTime. Update refreshes an elapsed-time label once a second, and
 * RemainText gives the time left until a given hour offset. The timestamp is written on pause and
 * quit and read again on resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeKeeper_Skin : MonoBehaviour {

    [SerializeField]
    private Text timeLeft_Main;

    private System.DateTime
        time_gameStart;
    private float timeleft = 1.0f;

    void Awake()
    {
        time_gameStart = ReadTimestamp("time_gameStart", UnbiasedTime.Instance.Now());
        if (!PlayerPrefs.HasKey("time_gameStart")) WriteTimestamp("time_gameStart", time_gameStart);
    }

    void Update()
    {
        // Counts down a one-second timer, so the label is rebuilt once a second and not every
        // frame.
        timeleft -= Time.deltaTime;

        if (timeleft > 0)
        {
            return;
        }
        else
        {
            timeleft = 1.0f;
        }

        var diff = UnbiasedTime.Instance.Now() - time_gameStart;

        string text = string.Empty;
        // TotalHours does not wrap: 26h05m shows "26:05:00".
        text = string.Format("{0}:{1:D2}:{2:D2}", (int)diff.TotalHours, diff.Minutes, diff.Seconds);

        if (timeLeft_Main)
        {
            timeLeft_Main.text = text;
        }
    }

    void OnApplicationPause(bool paused)
    {
        if(paused)
        {
            WriteTimestamp("time_gameStart", time_gameStart);
        }
        else
        {
            time_gameStart = ReadTimestamp("time_gameStart", UnbiasedTime.Instance.Now());
        }
    }

    private void OnApplicationQuit()
    {
        WriteTimestamp("time_gameStart", time_gameStart);
    }

    private System.DateTime ReadTimestamp(string key, System.DateTime defaultValue)
    {
        // Timestamps are stored as DateTime.ToBinary strings; a missing key reads as "0" and falls
        // back to the default.
        System.Int64 temp = System.Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (temp == 0)
        {
            return defaultValue;
        }
        return System.DateTime.FromBinary(temp);
    }

    private void WriteTimestamp(string key, System.DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    public string RemainText(int hour)
    {
        string text = string.Empty;
        var unlockTime = time_gameStart.AddHours(hour);
        var diff = unlockTime - UnbiasedTime.Instance.Now() ;
        
        // Once the unlock time has passed the result stays empty; for example, a start plus 24
        // hours that is already behind now gives an empty string.
        if (diff.TotalSeconds > 0)
        {
            text = string.Format("{0}:{1:D2}:{2:D2}", (int)diff.TotalHours, diff.Minutes, diff.Seconds);
        }

        return text;
    }
}
