/*
 * Hides the next-level button when no next level exists or, unless every stage is unlocked, when
 * an ad can't show or a reward isn't loaded. Pressing it either moves straight on or shows the
 * skip alert.
 */
using UnityEngine;

public class NextButton : MonoBehaviour
{
	
    void Start()
    {
        if (!LevelLockChecker.ExistsNextLevel()) this.gameObject.SetActive(false);
        if (LevelLockChecker.IsAllUnlockedData()) return;
        if (!SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance.canAdShow()) this.gameObject.SetActive(false);
        if (!SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance._mopubAdManager.IsRewardLoaded()) this.gameObject.SetActive(false);
    }

    public void NextPressed()
    {
        if (LevelLockChecker.IsAllUnlockedData())
        {
            SpriteSlicer2DDemoManager.Instance.NextScene_Direct();

        }
        else {
            SingletonMonoBehaviour<HintManager>.Instance.ShowAlert_Skip_NoCountDown();

        }
    }
}
