/*
 * Builds the stage-select screen each time the object is enabled: it clears and rebuilds the
 * scrolling stage panels for three levels, then fills two three-slot rows with the previous batch
 * of new stages and the next batch. The PlayerPrefs int "isNewStage_Buttom" (0 or 1) picks which
 * row shows the next batch; the other row shows the names saved as "preNewStage1".."preNewStage3".
 * OpenTimeLockStages saves the current new row's names, flips that flag, writes "timeUnlocked"
 * keys for up to three stages and redraws both rows, so the row that held the new stages becomes
 * the previous row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// ステージ選択シーンにおける、UI の設定を担当する
/// </summary>
public class TitleSetting : SingletonMonoBehaviour<TitleSetting>
{
	/// <summary>
	/// ステージのスクロールコンテンツの親
	/// </summary>
	[SerializeField]
	private Transform StageContentParent;

	/// <summary>
	/// ステージ選択画面におけるステージの台座のプレハブ
	/// </summary>
	[SerializeField]
	private GameObject stageSetRect;

	/// <summary>
	/// ステージが持つ各ワールドカラーの代入に使用
	/// </summary>
	[SerializeField]
	public List<Color> LevelColors;


	// 新ステージ周り

	/// <summary>
	/// 新ステージ格納 Content の親、上段用ロウ
	/// </summary>
	[SerializeField]
	private Transform newStageContentRow_Top;

	/// <summary>
	/// 新ステージ格納 Content の親、下段用ロウ
	/// _ で区切った、接頭辞になっているのは、後置辞だとソートの関係で2行目が1列目と入れ替わるため
	/// </summary>
	[SerializeField] 
	private Transform newStageContentRow_Buttom;

	/// <summary>
	/// 上段用ロウの Lock UI
	/// </summary>
	[SerializeField] private GameObject lockUI_Top;

	/// <summary>
	/// 下段用ロウの Lock UI
	/// </summary>
	[SerializeField] private GameObject lockUI_Buttom;

	/// <summary>
	/// Comming Soon UI, Top
	/// </summary>
	[SerializeField] private GameObject comingSoon_Top;

	/// <summary>
	/// Comming Soon UI, Buttom
	/// </summary>
	[SerializeField] private GameObject comingSoon_Buttom;

	/// <summary>
	/// 新ステージオープンスペーサー
	/// </summary>
	[SerializeField] private GameObject newTime;

	[SerializeField] private Color clearedColor;

	/// <summary>
	/// 次のステージの開放までの演出に使用される、エフェクトの入った GameObject
	/// </summary>
	[SerializeField] private GameObject effects;

	[SerializeField]
	private EditorLocker editorLocker;

	/// <summary>
	/// Panels created per level tab, index 0..2 for levels 1..3; stageSet_Tab adds up the earlier
	/// entries to find where a tab's panels start among StageContentParent's children.
	/// </summary>
	private int[] CountOfStageSetRect = new int[3];


	/// <summary>
	/// 新規開放されたステージ情報の取得して、Scene 上に設置する
	/// </summary>
	public void OpenTimeLockStages()
	{
		SEManager.Instance.Pon_Delete.Play();
		effects.SetActive(true);
		MainSoundScript.Instance.Play(3);

		// Must run before the flag flip: it reads the flag to find the row that now shows new
		// stages, and newStagesSet later shows those saved names in the other row.
		savePreNewStages();

		// Prow_T/Bottom のどちらをコンテンツにするか
		int OpenedRowIndex =
			PlayerPrefs.GetInt("isNewStage_Buttom", 0);
		// Toggles 0 to 1 and 1 to 0, so the two rows swap roles on every call.
		PlayerPrefs.SetInt("isNewStage_Buttom", (OpenedRowIndex + 1) % 2);

		List<string> NextUnlockStages = NewTimeUnlockStages();
		if (NextUnlockStages.Count == 0)
		{
			print("もうステージないぞ");
		}

		// An empty list passes through too; TimeUnlock then writes no keys.
		TimeUnlock(NextUnlockStages);

		SingletonMonoBehaviour<StageTab>.Instance.CantChangeColor();

		newStagesSet();
	}


	private void savePreNewStages()
	{
		int OpenedRowIndex =
			PlayerPrefs.GetInt("isNewStage_Buttom", 0);

		Transform targetParent = newStageContentRow_Top;
		if (OpenedRowIndex == 1)
		{
			targetParent = newStageContentRow_Buttom;
		}

		for (int i = 0; i < 3; i++)
		{
			// Expects at least three children in the row; an inactive slot is saved as an empty
			// string so preStagesSet hides it.
			var child = targetParent.GetChild(i);

			if (child.gameObject.activeSelf)
			{
				StageRect stageRect =
					child.GetComponent<StageRect>();
				PlayerPrefs.SetString("preNewStage" + (i + 1), stageRect.GetStageName());
			}
			else
			{
				PlayerPrefs.SetString("preNewStage" + (i + 1), string.Empty);
			}
		}
	}


	private void OnEnable()
	{
		ContentsSet();
	}


	/// <summary>
	/// 上記3タブの StageSet() を管理
	/// SetActive(真) の際、毎回呼ばれる
	/// </summary>
	public void ContentsSet()
	{
		SingletonMonoBehaviour<StageTab>.Instance.CantChangeColor();
		
		foreach (Transform child in StageContentParent)
		{
			Destroy(child.gameObject);
		}

		// Destroy only takes effect later in the frame, so detaching removes the old panels at
		// once and GetChild indices in stageSet_Tab see only the new ones.
		StageContentParent.DetachChildren();

		newStagesSet();
		
		// Each tab is instantiated and then filled before the next, so when stageSet_Tab runs for
		// tab k the counts for tabs 0..k are already stored.
		for (int contentIndex = 0; contentIndex < 3; contentIndex++)
		{
			contentSet_Tab(contentIndex);
			stageSet_Tab(contentIndex);
		}
	}


	private void contentSet_Tab(int contentIndex)
	{
		// ステージ内の各ステージをセット (レベル方向)

		int level_ = contentIndex + 1;

		int preUnlockedLevelsCount =
			LevelLockChecker.PreTimeUnlockedStage(level_);

		// One panel per six stages, rounded up: 6 stages gives 1 panel, 7 gives 2, 13 gives 3; 0
		// stages still gives 1, since -1 / 6 truncates to 0.
		int countOfSetStages =
			((preUnlockedLevelsCount - 1) / 6) + 1;

		for (int j = 0;
		     j < countOfSetStages;
		     j++)
		{
			GameObject stageSetRect_
				= Instantiate(stageSetRect, StageContentParent);

			if (j == 0)
			{
				// Only the first panel of each tab is registered in StageTab's list.
				SingletonMonoBehaviour<StageTab>.Instance.StageSetList[contentIndex] = stageSetRect_;
			}
		}

		CountOfStageSetRect[contentIndex] = countOfSetStages;
	}


	private void stageSet_Tab(int contentIndex)
	{
		// 達成済み数
		int levelsCleardCount = LevelLockChecker.ClearedCount();

		editorLocker.CheckUnlocked(levelsCleardCount);

		// ステージ内の各ステージをセット (レベル方向)
		int level_ = contentIndex + 1;

		// 全解放状態かどうかを調べる

		bool allUnlockedData_ =
			LevelLockChecker.IsAllUnlockedData();

		int preUnlockedLevelsCount =
			LevelLockChecker.PreTimeUnlockedStage(level_);


		int targetIndex = 0;
		// With counts {2, 1, 3}, tab 2 starts at child 2 + 1 = 3.
		for (int index_ = 0; index_ < contentIndex; index_++)
		{
			targetIndex +=
				CountOfStageSetRect[index_];
		}


		int stage_ = 1;
		for (int j = targetIndex;
		     j < targetIndex + CountOfStageSetRect[contentIndex];
		     j++)
		{
			Transform stageGridListTransform =
				StageContentParent.GetChild(j).GetChild(1);

			foreach (Transform stageRectTransform in stageGridListTransform)
			{
				// Stages 1, 7 and 13 start the first, second and third six-stage panel, so
				// LockedPanelSetup runs once per panel.
				if (stage_ == 1 || stage_ == 7 || stage_ == 13)
				{
					StageContentParent.GetChild(j).GetComponent<StageSetRect>()
						.LockedPanelSetup(level_, stage_, levelsCleardCount);
				}

				// ステージがまだ開放されていなければ、非アクティベートにする

				if (stage_ > preUnlockedLevelsCount)
				{
					// Hidden stages are still given their stage info below.
					stageRectTransform.gameObject.SetActive(false);
				}

				int status_ =
					PlayerPrefs.GetInt("status" + level_ + "_" + stage_, 0);

				// 全解放状態であれば、ステージの状態は必ず常に解禁状態にする
				if (allUnlockedData_ && status_ == 0)
				{
					status_ = 1;
				}

				stageRectTransform.GetComponent<StageRect>().
					SetStageInfo(level_, stage_, LevelColors[level_], status_, false);

				stage_++;
			}
		}
	}


	private void newStagesSet()
	{
		print("newStagesSet");

		// 保存されている行番号から、新ステージの行と前回の新ステージの行を決める
		int OpenedRowIndex =
			PlayerPrefs.GetInt("isNewStage_Buttom", 0);

		// With flag 0 the top row gets the new stages and the bottom row the previous ones, and
		// only the top lock UI is shown; flag 1 mirrors this.
		Transform targetParent = newStageContentRow_Top;
		Transform prePentTarget = newStageContentRow_Buttom;

		lockUI_Top.SetActive(true);
		lockUI_Buttom.SetActive(false);

		if (OpenedRowIndex == 1)
		{
			targetParent = newStageContentRow_Buttom;
			prePentTarget = newStageContentRow_Top;

			lockUI_Top.SetActive(false);
			lockUI_Buttom.SetActive(true);
		}

		preStagesSet(prePentTarget);
		newStagesSet(targetParent);
	}


	/// <summary>
	/// ロックされているステージを取得し、次に解放されるステージを最大3つ抽出してリターンする
	/// </summary>
	/// <returns>次に開放されるステージのリスト</returns>
	private List<string> NewTimeUnlockStages()
	{
		List<string> NewUnlockedStages = new List<string>();

		// The outer loop is an offset past each level's pre-unlocked count and the inner loop
		// walks levels 1..3, so stages are picked in turn across levels; with counts 5, 3, 6 the
		// result is "1_6", "2_4", "3_7", and the method returns as soon as three are collected.
		for (int i_ = 0; i_ < 3; i_++)
		{
			for (int level_ = 1; level_ < 4; level_++)
			{
				// プレハブより生成されている最終ステージの stage 値を取得する
				int LockedLevelPanelsCount =
					LevelLockChecker.PreTimeUnlockedStage(level_);

				int  set_stage_ =
					1 + LockedLevelPanelsCount + i_;


				if (LevelLockChecker.DoesNotExitStage(level_, set_stage_))
				{
					continue;
				}

				string newStageName =
					"" + level_ + "_" +
					set_stage_;

				if (!NewUnlockedStages.Contains(newStageName))
				{
					NewUnlockedStages.Add(newStageName);
				}

				if (NewUnlockedStages.Count > 2)
				{
					return NewUnlockedStages;
				}
			}
		}

		return NewUnlockedStages;
	}


	public void TimeUnlock(List<string> NextUnlockStages)
	{
		foreach (var stageName in NextUnlockStages)
		{
			// For "1_6" this writes "timeUnlocked1_6" = 1.
			PlayerPrefs.SetInt("timeUnlocked" + stageName, 1);
		}
	}


	private void preStagesSet(Transform targetRow)
	{
		print("preStagesSet");

		List<string> preNewStages =
			new List<string>();

		preNewStages.Add(PlayerPrefs.GetString("preNewStage1",
			string.Empty));
		preNewStages.Add(PlayerPrefs.GetString("preNewStage2",
			string.Empty));
		preNewStages.Add(PlayerPrefs.GetString("preNewStage3",
			string.Empty));

		// Slot i shows the name saved under "preNewStage" + (i + 1); an empty name hides the slot.
		for (var i = 0; i < 3; i++)
		{
			var child = targetRow.GetChild(i);
			string stageName =
				preNewStages[i];

			// 何も入っていない -> 非アクティベート
			// 入っていた場合   -> ステージ情報を設定する

			if (stageName == string.Empty)
			{
				child.gameObject.SetActive(false);
			}
			else
			{
				child.gameObject.SetActive(true);

				Vector2Int levelAndStage =
					LevelLockChecker.StageIndexVecFromStageName(
						preNewStages[i]);

				int status_ = PlayerPrefs.GetInt("status" +
				                                 levelAndStage.x + "_"
				                                 + levelAndStage.y, 0);

				// Rows pass true as the last SetStageInfo argument, while the scrolling panels
				// pass false.
				child.GetComponent<StageRect>()
					.SetStageInfo(levelAndStage.x, levelAndStage.y,
						LevelColors[levelAndStage.x], status_, true);
			}
		}
	}


	private void newStagesSet(Transform targetRow)
	{
		print("newStagesSet");

		List<string> newStageNames_ =
			NewTimeUnlockStages();

		print(newStageNames_.Count + "個の新ステージがあるよ");

		// When no stages are left, Coming Soon is shown and the loop below then hides all three
		// slots.
		if (newStageNames_.Count == 0)
		{
			comingSoonSet();
		}

		for (int i = 0; i < 3; i++)
		{
			var child_ = targetRow.GetChild(i);

			// 新規ステージ台が余剰な場合は、非アクティベートにする
			if (i >= newStageNames_.Count)
			{
				child_.gameObject.SetActive(false);
			}
			else
			{
				child_.gameObject.SetActive(true);

				Vector2Int levelAndStage =
					LevelLockChecker.StageIndexVecFromStageName(
						newStageNames_[i]);

				int status_ = PlayerPrefs.GetInt("status" +
				                                 levelAndStage.x + "_"
				                                 + levelAndStage.y, 0);

				child_.GetComponent<StageRect>()
					.SetStageInfo(levelAndStage.x, levelAndStage.y,
						LevelColors[levelAndStage.x], status_, true);
			}
		}
	}


	private void comingSoonSet()
	{
		// 全部開放されていて、もうステージがない場合
		print("もうステージないぞ");

		// Coming Soon appears on whichever row currently holds the new stages; nothing in this
		// class deactivates it or reactivates newTime.
		int OpenedRowIndex = PlayerPrefs.GetInt("isNewStage_Buttom", 0);
		if (OpenedRowIndex == 0)
		{
			comingSoon_Top.SetActive(true);
		}
		else
		{
			comingSoon_Buttom.SetActive(true);
		}

		newTime.SetActive(false);
	}
}
