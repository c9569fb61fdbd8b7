/*
 * Fills one stage slot of the browser list and turns a tap on it into an action. The full
 * SetStageData overload shows the title, user, favorite and play counts and the clear rate, and
 * keeps the record in fields. The one-argument overload marks the slot empty. LoadStage then
 * either opens the kept record in the editor or, for an empty slot showing the plus image, starts
 * a new stage.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StageInfoScript : MonoBehaviour {

	/* シリアライズフィールド */
	[SerializeField] GameObject publishedObj;
	[SerializeField] GameObject inEditObj;	
	[SerializeField] Text userNameText;
	[SerializeField] Text titleText;
	[SerializeField] Text favoText;
	[SerializeField] Text playText;
	[SerializeField] Text percentText;
	[SerializeField] GameObject noData;
	[SerializeField] GameObject plusImage;
	[SerializeField] Transform copyPanelTra;

	/* PrivateField */
	bool IsReleased; 
	bool IsNotMyStage;
	int CurrentCount_Played;
	int CurrentCount_Completed;
	string Title = string.Empty;
	ArrayList StageInfoList = new ArrayList(); 
	/// <summary>
	/// Empty means the slot holds no stage; the full overload shows noData exactly when this ID is
	/// empty.
	/// </summary>
	public string ObjectID = string.Empty;
	int CurrentPossibleCut = 10; 


	public void SetStageData (string objectID, string userName, string title, int count_Played, int count_Completed, int count_Fovorite, bool isReleased, ArrayList stageInfoList, int possibleCut){


	//コピー情報の登録
	SingletonMonoBehaviour<CopyManager>.Instance.SetUICopy(stageInfoList, copyPanelTra);

	//公開済みか編集中かで表示を切り替える
	if(isReleased){		
		publishedObj.SetActive (true);
		inEditObj.SetActive (false);
	}else{		
		publishedObj.SetActive (false);
		inEditObj.SetActive (true);
	}//endif

	ObjectID = objectID;

	/*ステージネーム反映*/
	Title = title;
	// No Title is the placeholder title, so its parent box is hidden instead of showing that text.
	if(title == "No Title"){
		titleText.text = string.Empty;
		titleText.transform.parent.gameObject.SetActive(false);
	}else{
		titleText.text = title;
		titleText.transform.parent.gameObject.SetActive(true);
	}//endif


	//Userネーム反映
	userNameText.text = userName;


	//おきにいりカウント反映
	favoText.text = count_Fovorite + "";


	//プレイ人数反映
	playText.text = count_Played + "";

	//公開状態を渡しておく
	IsReleased = isReleased;

	//ステージインフォリストを渡しておく
	StageInfoList = stageInfoList;

	//プレイ人数を渡しておく
	CurrentCount_Played = count_Played;

	//クリア人数を渡しておく
	CurrentCount_Completed = count_Completed;

	//切れ味を渡しておく
	CurrentPossibleCut = possibleCut;

	
	//クリア率反映
	if(count_Played == 0){
		// Zero plays would divide by zero, so a fixed zero rate is shown instead.
		percentText.text = "0.0000%";
	}else{

		float percentage = (float)count_Completed / (float)count_Played;
		// P4 multiplies by 100 and keeps four decimals: 3 clears of 8 plays give 0.375, shown as
		// 37.5000 percent.
		percentText.text = percentage.ToString("P4");

	}//endif
	

	//データ無があるよ!
	if(objectID.Length != 0){
		noData.SetActive (false);
	}else{
		noData.SetActive (true);
	}






	}//setStageData









	public void SetStageData (bool isNotMyStage){
	IsNotMyStage = isNotMyStage;

	//データ無があるよ!
	noData.SetActive (true);
	plusImage.SetActive (!isNotMyStage);

	}




	public void LoadStage(){
		if(noData.activeInHierarchy){
			if(plusImage.activeInHierarchy){
				SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.MakeNewStage();
			}
		}else{
			SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.MoveToEditorScene(IsReleased, ObjectID, Title, StageInfoList, CurrentCount_Played, CurrentCount_Completed,CurrentPossibleCut);
		}
	}
}
