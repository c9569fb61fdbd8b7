/*
 * On the title screen it first unlocks a new level when at least a day has passed since the last
 * recorded date. It then fills two stage grids, normal and upside-down, numbering the children
 * from 1 across the parent lists. TimeCheck runs before LevelSetup, so the grids see that day's
 * unlock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TitleSetting_New : SingletonMonoBehaviour<TitleSetting_New>
{
    [SerializeField]
    private List<Transform> LevelsParentList;
    [SerializeField]
    private List<Transform> LevelsParentList_UpsideDown;

    private void Start()
    {
        TimeCheck();
        LevelSetup();
    }

    private void TimeCheck()
    {
        var lastGamedate = ReadTimestamp("time_lastgame", UnbiasedTime.Instance.Now());
        // The first launch stores its date, so the day count starts from it.
        if (!PlayerPrefs.HasKey("time_lastgame")) WriteTimestamp("time_lastgame", lastGamedate);
        // Counts whole days: 23 hours gives 0 and nothing happens, while 30 hours unlocks one
        // level and resets the date to now, so a longer absence still unlocks only one.
        if ((UnbiasedTime.Instance.Now() - lastGamedate).Days >= 1)
        {
            LevelLockChecker.UnlockNewLevel();
            WriteTimestamp("time_lastgame", UnbiasedTime.Instance.Now());
        }
    }

    public void LevelSetup()
    {
        int i = 0;
        bool isUnlockedAll = LevelLockChecker.IsAllUnlockedData();
        foreach (var parentTra in LevelsParentList)
        {
            foreach (Transform t in parentTra)
            {
                // The counter runs on across parents, so with two parents of 10 children the
                // second starts at 11; children beyond LastLevel are destroyed.
                i++;
                if (i <= LevelLockChecker.LastLevel)
                {
                    t.GetComponent<StageRect>().SetStageInfo(i, false, isUnlockedAll);
                }
                else
                {
                    Destroy(t.gameObject);
                }
            }
        }

        // Reset so the upside-down grid is also numbered from 1.
        i = 0;
        foreach (var parentTra in LevelsParentList_UpsideDown)
        {
            foreach (Transform t in parentTra)
            {
                i++;
                if (i <= LevelLockChecker.LastLevel)
                {
                    t.GetComponent<StageRect>().SetStageInfo(i, true, isUnlockedAll);
                }
                else
                {
                    Destroy(t.gameObject);
                }
            }
        }
    }

    private DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        Int64 temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (temp == 0)
        {
            return defaultValue;
        }
        return DateTime.FromBinary(temp);
    }

    private void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
