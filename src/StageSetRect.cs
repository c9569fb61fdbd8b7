/*
 * Shows a lock panel with a cleared/required count unless everything is unlocked, the set is 1-1,
 * or enough stages are cleared.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageSetRect : MonoBehaviour {

	[SerializeField]
	private GameObject lockedPanel;

	[SerializeField]
	private Text requiredText;

	public void LockedPanelSetup(int level, int stage, int clearedCount)
	{
		//全アンロックフラグがたっている場合はそもそも鍵は表示しない
		if( LevelLockChecker.IsAllUnlockedData() ){
			return;
		}


		//もし、最初のステージならロック無し
		if(level == 1 && stage == 1){
			return;
		}

		// Each level needs 15 more clears, and stages 1, 7 and 13 add 0, 5 and 10; level 2 stage 7
		// needs 5 + 15 = 20. Other stage numbers need 0 and never lock.
		int requiredCount = 0;
		if(stage == 1){
			requiredCount = 15 * (level-1);
		}

		if(stage == 7){
			requiredCount = 5 + 15 * (level-1);
		}

		if(stage == 13){
			requiredCount = 10 + 15 * (level-1);
		}

		//ステージをクリア済みならロック無し
		if( clearedCount >= requiredCount ){			
			return;
		}


		requiredText.text = clearedCount + "/" + requiredCount;

		lockedPanel.SetActive(true);
	}

}
