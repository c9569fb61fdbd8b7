/*
 * Decides whether each ball skin is unlocked and what its lock label says; an empty string means
 * unlocked. Each rule also shows the check, time or share icon for its kind, so calling UnlockText
 * changes the UI as well. The clear count is read once in Awake, so clears made later are not seen
 * until the object is created again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SkinUnlocker : MonoBehaviour {

    private int clearedCount_sum;//現時点でのクリア数
    private int stageSum;//ステージ数。
    private int[] ClearedCount = new int[4];
    [SerializeField]
    private TimeKeeper_Skin timeKeeper_Skin;
    [SerializeField]
    private GameObject checkImage;
    [SerializeField]
    private GameObject timeImage;
    [SerializeField]
    private GameObject shareImage;

    void Awake()
    {
        clearedCount_sum = LevelLockChecker.ClearedCount();
        stageSum = LevelLockChecker.LastLevel * 2;
    }
    
    public bool CheckIsUnlocked_Ball(int index)
    {
        // Goes through UnlockText, so even this check switches the three icons.
        return UnlockText(index) == string.Empty;
    }

    //解禁条件
    public string UnlockText(int index)
    {
        // Index 0 and any index above 19 are free. Index 1 needs a share, and the others need a
        // total clear count or a number of hours since the stored start time; for example, index 6
        // opens 24 hours after it.
        if(index == 0)
        {
            return string.Empty;
        }
        else if(index == 1)
        {
            return share();
        }
        else if(index == 2)
        {
            return sumText(3);
        }
		else if (index == 3)
		{
			return timeText(3);
		}
		else if(index == 4)
        {
            return sumText(10);
        }
        else if(index == 5)
        {
            return sumText(18);
        }
        else if (index == 6)
        {
            return timeText(24);
        }
        else if(index == 7)
        {
            return sumText(22);
        }
        else if(index == 8)
        {
            return sumText(40);
        }
        else if (index == 9)
        {
            return timeText(48);
        }
        else if(index == 10)
        {
            return sumText(60);
        }
        else if (index == 11)
        {
            return sumText(80);
        }
        else if (index == 12)
        {
            return timeText(72);
        }
        else if(index == 13)
        {
            return sumText(100);
        }
        else if (index == 14)
        {
            return sumText(130);
        }
        else if (index == 15)
        {
            return timeText(100);
        }
        else if(index == 16)
        {
            return sumText(160);
        }
        else if(index == 17)
        {
            return sumText(190);
        }
        else if (index == 18)
        {
            return sumText(210);
        }
        else if (index == 19)
        {
            return sumText(240);
        }

        return string.Empty;
    }

    private string share()
    {
        // Unlocked once the "shared" pref is 1; any other value shows the share icon and "Share!".
        int shared = PlayerPrefs.GetInt( "shared", 0 );
        if (shared == 1)
        {
            return string.Empty;
        }
        else
        {
            checkImage.SetActive(false);
            timeImage.SetActive(false);
            shareImage.SetActive(true);

            return "Share!";
        }
    }

    private string sumText(int goal)
    {
        if(clearedCount_sum >= goal)
        {
            return string.Empty;
        }
        else
        {
            checkImage.SetActive(true);
            timeImage.SetActive(false);
            shareImage.SetActive(false);

            // For example, 7 clears against a goal of 10 gives "7/10 levels".
            return clearedCount_sum + "/" + goal + " levels" ;
        }
    }

    private string timeText(int hour)
    {
        checkImage.SetActive(false);
        timeImage.SetActive(true);
        shareImage.SetActive(false);
        // Empty once the hour mark has passed, so a time skin unlocks when RemainText has nothing
        // left to show.
        return timeKeeper_Skin.RemainText(hour);
    }
}
