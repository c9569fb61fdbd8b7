using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageRect : MonoBehaviour {

	[SerializeField]
	private Text levelText;

    [SerializeField]
    private GameObject lockObj;

    [SerializeField]
    private GameObject check;

	public int level;

    public bool isLooked;

	string[] difTexts = new string[]{
		string.Empty,
		"Easy",
		"Normal",
		"Hard"
	};

	bool isUpsideDown;

	// A world stage's number inside its world ("level_stage"); 0 for the numbered stages.
	int stage;


	/// <summary>
	/// StatusFromLevel returns 0 for not yet open and 2 for cleared. isUnlockedData opens a 0 stage
	/// for display.
	/// </summary>
	public void SetStageInfo(int _level, bool _isUpsideDown, bool isUnlockedData)
	{       
		level = _level;
		levelText.text = "" + level;

		isUpsideDown = _isUpsideDown;

		//ステージのクリア情報を調べるのを上下で分ける
		int levelChecker = LevelLockChecker.StatusFromLevel(level, isUpsideDown);	

		//クリア済みにアンロック出来るか調べる
		if( levelChecker == 0 ){			
			if( isUnlockedData == false ){
				// MoveScene treats isLooked true as locked.
				isLooked = true;

            	//アンロック画面
                lockObj.SetActive(true);
			}else{
				//下は一切アンロック不可なのでチェック入れても意味ない
				if( isUpsideDown == false ){
	            	// Only upper stages save status 1. Lower stages open for this display only.
	            	PlayerPrefs.SetInt("status" + level, 1);
				}

	            levelChecker = 1;
			}
		}

		//クリア済み
		if( levelChecker == 2 ){
            check.SetActive(true);
		}

		//下のステージはレベル文字を上下逆に
		if( isUpsideDown ){		
			// Rotate is relative, so calling this twice on one object turns the text back upright.
			levelText.gameObject.transform.Rotate(0,0,180);
		}


		//シーンチェンジのために名前は"Level"と合わせる
		name = GetStageName();
	}

	/// <summary>
	/// Shows the world stage "level_stage" in its world colour. Status 0 is locked unless the stage
	/// was opened by time ("timeUnlocked"); 2 is cleared. The rows of new stages (isNew) mix the
	/// worlds, so their label carries the world too. The rows reuse their slots, so every part is set.
	/// </summary>
	public void SetStageInfo(int _level, int _stage, Color color, int status, bool isNew)
	{
		level = _level;
		stage = _stage;
		isUpsideDown = false;
		levelText.text = isNew ? level + "-" + stage : "" + stage;
		GetComponent<Image>().color = color;

		if( status == 0 && PlayerPrefs.GetInt("timeUnlocked" + GetStageName(), 0) == 1 ){
			status = 1;
		}

		isLooked = status == 0;
		lockObj.SetActive(isLooked);
		check.SetActive(status == 2);

		name = GetStageName();
	}

	/// <summary>
	/// Also used as the object name and the scene name, so level 12 loads scene "12".
	/// </summary>
	public string GetStageName()
	{
		return stage == 0 ? "" + level : level + "_" + stage;
	}

	public void MoveScene()
	{
		//まだアンロックしていないレベル以外ならシーンチェンジ
		if(!isLooked){			
			//上下で処理変更
			if( isUpsideDown ){
				// Set before the load so the next scene can read which side was picked.
				PlayerPrefs.SetInt("upsideDown", 1);
			}else{
				PlayerPrefs.SetInt("upsideDown", 0);
			}

			SEManager.Instance.Button.Play();

			//普通にシーン遷移
			string levelName = GetStageName();
			SingletonMonoBehaviour<TransitionerManager>.Instance.SceneLoad(levelName);

		}else{
			//アンロック可能な場合は１つ広告見てアンロック
			if(!isUpsideDown){
				// Only locked upper stages offer an ad unlock.
				SingletonMonoBehaviour<OneUnlockManager>.Instance.UnlockStageClicked(GetStageName());
			}else{
				print ("このステージはアンロックできません");
			}
		}
	}

}
