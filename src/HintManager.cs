/*
 * Runs the in-game hint and store menus, the ad-related alerts, reward ad requests and the loading
 * panel as a singleton. Each reward request closes its matching offer popup if it has one, raises
 * the loading panel and starts a coroutine. That coroutine asks for the ad every five real seconds
 * until isLoading turns false. The menus slide between start and end anchor objects on unscaled
 * time, and they set MenuShowing or StoreShowing on the demo manager. EspCheck_Home and
 * EspCheck_InGame handle an escape press by closing the topmost open layer and returning false, or
 * they return true when nothing was open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class HintManager : SingletonMonoBehaviour<HintManager>
{

	//メニュー
	[SerializeField]
	private GameObject startPosi;
	[SerializeField]
	private GameObject endPosi;

	[SerializeField]
	private GameObject hintMenu;
	[SerializeField]
	private GameObject hintMenuBackground;

	//ヒント
	[SerializeField]
	private Button hintButton;


	//ストア
	[SerializeField]
	private GameObject startPosi_Store;
	[SerializeField]
	private GameObject endPosi_Store;

	[SerializeField]
	private GameObject storeMenu;
	[SerializeField]
	private GameObject storeMenuBackground;



	//アラート
	[SerializeField]
	private GameObject restoredObj;

	[SerializeField]
	private GameObject alertRemoveAds;

	[SerializeField]
	private GameObject alertError;

	[SerializeField]
	private UITimer freeHintTimer;

	[SerializeField]
	private UITimer skipTimer;

	[SerializeField]
	private GameObject loadingPanel;
	/// <summary>
	/// True from LoadStart until LoadFinish; showAdRewardLoop keeps asking for the ad only while it
	/// is true, and EspCheck_Home closes loading before anything else.
	/// </summary>
	private bool isLoading;


	/// <summary>
	/// Selects which AllAdManager reward call showAdReward makes.
	/// </summary>
	enum RewardType{
		Hint,
		TimeUnlock,
		Skip,
		OneUnlock
	}




	void Start()
	{
		// The repeating pulse on this transform starts only when this object carries an Image.
		if( GetComponent<Image>() ){
			StartCoroutine(waitAndHintShine());
		}

		alertRemoveAdsCheck();
	}

	void alertRemoveAdsCheck()
	{
		//広告除去購入ための報酬広告の場合はすぐにメッセージを表示
		if( PlayerPrefs.GetInt("flag_RemoveAds", 0) == 1 ){
			AlertRemoveAds();
		}

		//レベルステージのボスにいったときにフラグチェック
		string stageName = SceneManager.GetActiveScene().name;
		// On these boss stages the remove-ads alert shows once per stage, because a per-stage
		// "watchedAlert_RemoveAds" key is set to 1 after its first showing; for example, "2_6"
		// alerts on the first visit only.
		if( stageName == "1_6" || stageName == "1_12" || stageName =="1_20"
			|| stageName == "2_6" || stageName == "2_18" || stageName =="3_3"){

			int check = PlayerPrefs.GetInt("watchedAlert_RemoveAds" + stageName, 0);
			if( check == 0 ){
				alertRemoveAds.SetActive(true);
				PlayerPrefs.SetInt("watchedAlert_RemoveAds" + stageName, 1);

				AlertRemoveAds();
			}
		}

	}

	//広告除去アラートを出す状態にセット
	public void AlertRemoveAds()
	{
		// Clears the pending flag first, so a request made through "flag_RemoveAds" shows the
		// alert at one Start only, and only while ads are enabled.
		PlayerPrefs.SetInt("flag_RemoveAds", 0);

		if( !LevelLockChecker.IsNotAdEnabled() ){
			alertRemoveAds.SetActive(true);
		}
	}



	public void ShowAlert_Skip()
	{
		ShowAlert_Skip_NoCountDown();
		skipTimer.CountDownStart();
	}

	public void ShowAlert_Skip_NoCountDown()
	{
		print("ShowAlert_Skip");
		// The skip popup appears only when LevelLockChecker reports a next level.
		if(LevelLockChecker.ExistsNextLevel()){

			skipTimer.Popup ();
		}
	}


	public void ShowAlert_FreeHint()
	{
		print("ShowAlert_FreeHint");
		// Players with unlimited hints get no free-hint popup and no countdown.
		if( LevelLockChecker.hasInfinityHints() ){
			print ("すでにヒントをいっぱい持っているから不必要。");
			return;
		}

		freeHintTimer.Popup();
		freeHintTimer.CountDownStart();
	}


    IEnumerator waitAndHintShine()
    {
		// Every 20 real seconds the object grows to 1.2 over one second. It then yo-yos 8 times
		// toward 1.0, and an even count ends back at 1.2, so a last one-second tween settles it at
		// 1.0. Each cycle of 10 seconds fits inside the wait, and the loop has no exit.
		while(true){
			yield return new WaitForSecondsRealtime(20);
		    transform.DOScale(Vector2.one * 1.2f, 1)
		        .OnComplete(() =>{
		            transform.DOScale(Vector2.one * 1.0f, 1)
					.SetLoops(8, LoopType.Yoyo)
		            .OnComplete(() =>
		            {
						transform.DOScale(Vector2.one * 1.0f, 1);
		            });
		        });			

		}
    }
		


	public void LoadStart()
	{
		isLoading = true;
		loadingPanel.SetActive(true);
	}
	public void LoadFinish()
	{
		isLoading = false;
		loadingPanel.SetActive(false);
	}


	public void ShowAdReward()
	{
		print("ShowAdReward_Hint");
		// Closes the offer popup before the loading panel appears.
		freeHintTimer.CloseAlert();

		LoadStart();
		StartCoroutine(showAdRewardLoop(RewardType.Hint));
	}
	public void ShowAdReward_Skip()
	{
		print("ShowAdReward_Skip");
		skipTimer.CloseAlert();

		LoadStart();
		StartCoroutine(showAdRewardLoop(RewardType.Skip));
	}
	public void ShowAdReward_OneUnlock()
	{
		print ("ShowAdReward_OneUnlock");
		LoadStart();
		StartCoroutine(showAdRewardLoop(RewardType.OneUnlock));
	}
	public void ShowAdReward_TimeUnlock()
	{
		print ("ShowAdReward_TimeUnlock");
		LoadStart();
		StartCoroutine(showAdRewardLoop(RewardType.TimeUnlock));
	}


	//動画ロードが終了するまでインターバルおいて行うためにコルーチン
	IEnumerator showAdRewardLoop(RewardType rewardType)
	{
		// Each pass either stops once isLoading is false or asks AllAdManager for the ad when
		// MoPub is not loading a reward, then waits 5 real seconds; the request repeats each pass
		// until LoadFinish runs.
		while(true){
			//ロード終了あるいは読み込みが失敗したのでループ終了
			if( !isLoading ){
				print ("ロードが終了しているので終わり。");
				LoadFinish();
				break;
			}

			//リワード広告ロード中でなければ
			if( !MoPubAdManager.Instance.IsNowLoading_Reward ){
				//リワードを表示
				showAdReward(rewardType);
			}else{
				print ("リワードロード中....5秒おきにShow");
			}
			yield return new WaitForSecondsRealtime(5);
		}
		yield return null;
	}


	void showAdReward(RewardType rewardType)
	{
		switch(rewardType){
		case RewardType.Hint:
			AllAdManager.Instance.ShowAdReward_Hint();
			break;

		case RewardType.TimeUnlock:
			AllAdManager.Instance.ShowAdReward_TimeUnlock();
			break;

		case RewardType.Skip:
			AllAdManager.Instance.ShowAdReward_Skip();
			break;

		case RewardType.OneUnlock:
			AllAdManager.Instance.ShowAdReward_OneUnlock();
			break;
		}
	}


	//ヒントをゲットする
	public void GetHint(int num)
	{
		print(num + "ヒントゲット");

		// A player with no stored count starts at 1, so a first GetHint(3) stores 4; Save writes
		// it at once.
		int current = PlayerPrefs.GetInt("remainHint", 1);
		current += num;
		PlayerPrefs.SetInt("remainHint", current);
		PlayerPrefs.Save();

		// The hint label is refreshed only when the demo manager and its button script both exist.
		if( SpriteSlicer2DDemoManager.Instance 
			&& SpriteSlicer2DDemoManager.Instance.buttonScript ){
			SpriteSlicer2DDemoManager.Instance.buttonScript.UpdateHint(current);
		}
	}


    public void ShowMenu()
    {
		SEManager.Instance.Cutter.Stop();
		SEManager.Instance.Slide.Play();

        // The hint button stays disabled while the menu is open; CloseMenu re-enables it.
        hintButton.enabled = false;
        SpriteSlicer2DDemoManager.Instance.MenuShowing = true;
        hintMenuBackground.SetActive(true);
        // Snapping to the start anchor before tweening gives every opening the same path, even
        // after an unfinished close.
        hintMenu.transform.position = startPosi.transform.position;
        hintMenu.transform.rotation = startPosi.transform.rotation;
        // SetUpdate(true) runs the tweens on unscaled time, so the menu still moves when timeScale
        // is 0.
        hintMenu.transform.DOMove(endPosi.transform.position, 0.3f).SetUpdate(true);
        hintMenu.transform.DORotate(endPosi.transform.rotation.eulerAngles, 0.3f).SetUpdate(true);
    }

    public void CloseMenu()
    {
		SEManager.Instance.Cutter.Stop();
		SEManager.Instance.Slide2.Play();

        hintButton.enabled = true;
        SpriteSlicer2DDemoManager.Instance.MenuShowing = false;
        hintMenu.transform.DOMove(startPosi.transform.position, 0.2f).SetUpdate(true);
        // The background stays active until the rotation finishes, and EspCheck reads that active
        // state to know the menu is open.
        hintMenu.transform.DORotate(startPosi.transform.rotation.eulerAngles, 0.2f)
        .OnComplete(() =>{  hintMenuBackground.SetActive(false); } )
        .SetUpdate(true);
    }
    public void ShowMenu_Store()
    {
		SEManager.Instance.Cutter.Stop();
		SEManager.Instance.Slide.Play();

        SpriteSlicer2DDemoManager.Instance.StoreShowing = true;
        CompleteProject.Purchaser.Instance.StoreSetup();
        storeMenuBackground.SetActive(true);
        storeMenu.transform.position = startPosi_Store.transform.position;
        storeMenu.transform.rotation = startPosi_Store.transform.rotation;
        storeMenu.transform.DOMove(endPosi_Store.transform.position, 0.3f).SetUpdate(true);
        storeMenu.transform.DORotate(endPosi_Store.transform.rotation.eulerAngles, 0.3f).SetUpdate(true);
    }
    public void CloseMenu_Store()
    {
		SEManager.Instance.Cutter.Stop();
		SEManager.Instance.Slide2.Play();

        SpriteSlicer2DDemoManager.Instance.StoreShowing = false;
        storeMenu.transform.DOMove(startPosi_Store.transform.position, 0.2f).SetUpdate(true);
        storeMenu.transform.DORotate(startPosi_Store.transform.rotation.eulerAngles, 0.2f)
        .OnComplete(() => { storeMenuBackground.SetActive(false); })
        .SetUpdate(true);
    }

	//ネットワークにつながらないときのアラート
	public void NetworkError()
	{
        alertError.SetActive(true);			
	}

	//購入の復元が終わったことを表示
	public void Restored()
	{
		restoredObj.SetActive(true);
	}


	public bool EspCheck_Home()
	{
		// The order of these checks sets priority: loading first, then the store, then
		// OneUnlockManager when it exists, with one layer closed per press.
		if(isLoading){
			LoadFinish();
			return false;
		}

		if( storeMenuBackground.activeSelf ){
			CloseMenu_Store();
			return false;
		}

		// A false from OneUnlockManager's own EspCheck stops the press here.
		if( SingletonMonoBehaviour<OneUnlockManager>.Instance
			&& !SingletonMonoBehaviour<OneUnlockManager>.Instance.EspCheck() ){
			return false;
		}

		return true;
	}


	public bool EspCheck_InGame()
	{
		// Home-level layers are checked first, then the hint menu, the button script's own check,
		// and the alerts.
		if( !EspCheck_Home() ){
			return false;
		}

		//ヒント画面表示中にエスケープキー押したら閉じる
		if( hintMenuBackground.activeSelf ){
			CloseMenu();
			return false;
		}

		//各種アラートが出ている場合はそのアラートを消して終了
		List<GameObject> alertList = new List<GameObject>{ alertError, alertRemoveAds, skipTimer.gameObject, freeHintTimer.gameObject };
		// When the button script exists, its own check runs first, and if it passes, its
		// reviewPanel joins the alerts to close.
		if( SpriteSlicer2DDemoManager.Instance
			&& SpriteSlicer2DDemoManager.Instance.buttonScript ){
			if( !SpriteSlicer2DDemoManager.Instance.buttonScript.EspCheck_InGame() ){
				return false;
			}
			alertList.Add(SpriteSlicer2DDemoManager.Instance.buttonScript.reviewPanel);
		}

		if(!activeCheck (alertList)){
			return false;
		}

		return true;
	}


	/// <summary>
	/// Deactivates the first active object in list order and returns false; an empty list, or one
	/// with nothing active, returns true. With the error and skip alerts both open, only the error
	/// alert closes on this press.
	/// </summary>
	bool activeCheck(List<GameObject> GOList)
	{
		//ヒント状態でアクティブならfalseを返す
		//一つでもtrueだったらそれを消して、falseを返す
		foreach(GameObject GO in GOList){
			if( GO.activeSelf ){
				GO.SetActive(false);
				return false;
			}
		}

		return true;
	}



}
