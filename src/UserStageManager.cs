/*
 * Drives the user-stage browser. Category buttons pick a StageType, reset the page and selection
 * marks through selectedMarkSet, and ask StageDataSaveSystem for a list. Stage records sit in nine
 * parallel lists, appended together by AddStageData and cleared by AllClearStageData, and
 * ShowStageData pours them into the StageInfoScript slots under stageContentTra. Choosing a slot
 * copies its record into the public Current fields through MoveToEditorScene, which hides the
 * canvas and loads the Editor scene behind the loading panel; BackToUserStageScene and BackToHome
 * reset those fields first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using  UnityEngine.SceneManagement;

public class UserStageManager : SingletonMonoBehaviourWithDestroy<UserStageManager>{

	//ステージタイプ
	enum StageType{HOME, RANK, NEW, SEARCH, FAVORITE}
	StageType CurrentStageType = StageType.HOME;

	//ランクタイプ(画面表示ベース)
	enum RankType{DAY, WEEK, MONTH, ALL}
	RankType CurrentRankType = RankType.ALL;


	/*シリアライズ*/
	[SerializeField] Transform stageContentTra;
	[SerializeField] GameObject canvas_UserStage;
	[SerializeField] GameObject loadingPanel;
	[SerializeField] GameObject errorPanel;
	[SerializeField] GameObject updatePanel;
	[SerializeField] InputField myNameInputField;
	[SerializeField] Text myNameInputFieldPlaceholder;
	[SerializeField] Image[] CategoryButtons;
	[SerializeField] GameObject[] SelectedMarks;
	[SerializeField] GameObject[] RankCategoryButtons;
	[SerializeField] GameObject[] IsPlayRankButtons;
	[SerializeField] PageScrollRect PSR;
	[SerializeField] Color selectedColor;
	[SerializeField] Text inputSearchIDText;
	[SerializeField] InputField searchInputField;
	[SerializeField] Text inputSearchIDText_Name;
	[SerializeField] InputField searchInputField_Name;
	[SerializeField] GameObject searchPanel;

	/// <summary>
	/// Chooses the ranking kind; false highlights IsPlayRankButtons[0] and true highlights
	/// IsPlayRankButtons[1].
	/// </summary>
	bool IsPlayRank = false;

	//DataList
	List<string> ObjectIDList = new List<string>();
	List<string> UserNameList = new List<string>();
	List<string> TitleList = new List<string>();
	List<int> Count_PlayedList = new List<int>();
	List<int> Count_CompletedList = new List<int>();
	List<int> Count_FovoriteList = new List<int>();
	List<bool> IsReleasedList = new List<bool>();
	List<ArrayList> StageInfoListList = new List<ArrayList>();
	List<int> PossibleCutList = new List<int>();
	public List<string> FavoIDList = new List<string>();
	public string MyShareName = string.Empty;

	//current dataForEditScene
	public string CurrentStageID = string.Empty;
	public string CurrentStageTitle = "No Title";
	public ArrayList CurrentStageInfoList = new ArrayList();
	public bool CurrentIsReleased = false;
	public bool IsCurrentFovo = false;
	public int CurrentCount_Played = 0;
	public int CurrentCount_Completed = 0;
	public int CurrentPossibleCut = 10;

	//search
	string id_Search = string.Empty;
	string name_Search = string.Empty;


	/// <summary>
	/// Acts only while the canvas is hidden, so calls with the browser already showing do nothing;
	/// only the HOME type loads a list automatically.
	/// </summary>
	public void Setup2nd (){
	if(!canvas_UserStage.activeInHierarchy){

		Debug.Log("Setup2nd");

		canvas_UserStage.SetActive(true);

		if(CurrentStageType == StageType.HOME){
			StartCoroutine(waitGetStage());
		}

	}//endif
	}

	IEnumerator waitGetStage(){
		LoadingActive(true);
		// A realtime wait runs even when Time.timeScale is zero.
		yield return new WaitForSecondsRealtime(1);
		LoadingActive(false);
		StageDataSaveSystem.LoadMyStageList();
	}


	void LoadStageTypeOf(StageType stageType){

	}



	public void GetMyStageList(){
		// Clicking the category already shown returns without sound or reload; the other category
		// methods repeat this check, and CurrentStageType changes only in selectedMarkSet.
		if(CurrentStageType == StageType.HOME){
			return;
		}

		SEManager.Instance.Click.Play();
		selectedMarkSet(0);
		StageDataSaveSystem.LoadMyStageList();
	}


	public void GetStageList_Favo(){
		if(CurrentStageType == StageType.FAVORITE){
			return;
		}

		SEManager.Instance.Click.Play();
		selectedMarkSet(4);
		StageDataSaveSystem.LoadStageList_Favo(FavoIDList);
	}

	public void GetStageList_Rank(){
		if(CurrentStageType == StageType.RANK){
			return;
		}

		SEManager.Instance.Click.Play();
		selectedMarkSet(1);
		// Uses the rank type and play flag last chosen on the rank screen.
		StageDataSaveSystem.LoadStageList_Rank((int)CurrentRankType, IsPlayRank);
	}

	public void GetStageList_New(){
		if(CurrentStageType == StageType.NEW){
			return;
		}

		SEManager.Instance.Click.Play();
		selectedMarkSet(2);
		StageDataSaveSystem.LoadStageList_New();
	}








	/**SearchByInputqID**/
	public void InputSearchID(string id){
		// Clears the input box and shows the value in a label; the stored ID is used only when
		// GetStageList_Search runs.
		searchInputField.text = string.Empty;
		inputSearchIDText.text = id + "";
		id_Search = id;
	}

	public void InputSearchName(string userName){
		searchInputField_Name.text = string.Empty;
		inputSearchIDText_Name.text = userName + "";
		name_Search = userName;
	}



	public void GetStageList_Search(){
		// Search methods have no same-type check, so each call reloads even when SEARCH is already
		// selected.
		selectedMarkSet(3);
		StageDataSaveSystem.LoadStageList_Search(id_Search);
	}

	public void GetStageList_SearchByName(){
		selectedMarkSet(3);
		StageDataSaveSystem.LoadStageList_SearchByName(name_Search);
	}
	/**endSearchByInputId**/







	
	/**searchByRank**/
	int rankType_Search = 0;
	bool isPlayRank_Search = false;
	int levelIndex_Search = 0;

	[SerializeField] Text[] RankTypeButtons_Search;

	public void GetStageList_Search_Rank(){
		selectedMarkSet(3);
		
		Debug.Log("GetStageList_Search_Rank |  rankType_Search:" + rankType_Search +"isPlayRank_Search:" + isPlayRank_Search + "levelIndex_Search:"+ levelIndex_Search);

		StageDataSaveSystem.LoadStageList_Search(rankType_Search, isPlayRank_Search, levelIndex_Search);
	}






	public void ChangeRankType_Search(int index){
	// Ignores the already selected index; otherwise it dims all RankTypeButtons_Search and
	// brightens the chosen one, which index must address.
	if(index == rankType_Search){
		return;
	}

	SEManager.Instance.Click.Play();

	rankType_Search = index;

	foreach(Text b in RankTypeButtons_Search){
		b.color = colorOfSelected_Search(false);
	}
	RankTypeButtons_Search[index].color = colorOfSelected_Search(true);


	}//ChangeRankType



	[SerializeField] Image[] IsPlayRankButton_Search;
	
	public void ChangeIsPlayRankButton_Search(bool isPlayRank){
	if(isPlayRank_Search == isPlayRank){
		return;
	}
	
	SEManager.Instance.Click.Play();

	isPlayRank_Search = isPlayRank;

	// Entry 0 lights when the flag is false, entry 1 when it is true.
	IsPlayRankButton_Search[0].color = colorOfSelected_Search(!isPlayRank);
	IsPlayRankButton_Search[1].color = colorOfSelected_Search(isPlayRank);

	}///endisPlayRank




	//levelButtonsとlevelPercentTextはインスペクターから指定
	[SerializeField] Image[] LevelButtons_Search;
	[SerializeField] Text levelPercentText;
	/// <summary>
	/// Indexed by level, so level 0 shows 70%~100% and level 5 shows 0%~1%; LevelButtons_Search
	/// needs a button at each level used.
	/// </summary>
	string[] PercentsByLevel = {"70%~100%","50%~70%","30%~50%","10%~30%", "1%~10%", "0%~1%"};

	public void ChangeLevelIndex_Search(int level){
	if(level == levelIndex_Search){
		return;
	}

	SEManager.Instance.Click.Play();

	levelIndex_Search = level;
	levelPercentText.text = PercentsByLevel[level];

	foreach(Image i in LevelButtons_Search){
		i.color = colorOfSelected_Search(false);
	}
	LevelButtons_Search[level].color = colorOfSelected_Search(true);

	}///ChangelevelIndex_S



	Color colorOfSelected_Search(bool isSelected){
		if(isSelected){
			return Color.white;
		}else{
			// Unselected buttons stay white but at alpha 50/255, about 0.2.
			return new Color(1,1,1,50/255f);
		}

	}




	/**searchByRankEnd**/








	void selectedMarkSet (int index){

	// The type set here is what the early returns in the Get methods compare against.
	CurrentStageType = (StageType)index;
	movePage();

	foreach(GameObject g in SelectedMarks){
		g.SetActive(false);
	}
	SelectedMarks[index].SetActive(true);



		
		foreach(Image i in CategoryButtons){
			// Unselected categories are dimmed to half-transparent black.
			i.color = new Color(0,0,0,0.5f);
		}
		CategoryButtons[index].color = Color.white;


	}



	/***Rank***/
	public void ChangeRankType(int index){

		// Picking the same rank type again does nothing; otherwise the current play flag is kept.
		if(index == (int)CurrentRankType){
			return;
		}

		SEManager.Instance.Click.Play();

		selectRankType(index, IsPlayRank);

	}


	public void ChangeIsPlayRank(bool isPlayRank){
		if(IsPlayRank == isPlayRank){
			return;
		}

		SEManager.Instance.Click.Play();

		selectRankType((int)CurrentRankType, isPlayRank);

	}



	/// <summary>
	/// Stores both choices, recolors the rank and play buttons with selectedColor on the picked
	/// ones, requests the ranking and scrolls to the first page; CurrentStageType and the category
	/// marks are left as they are.
	/// </summary>
	void selectRankType(int index, bool isPlayRank){
	CurrentRankType = (RankType)index;
	IsPlayRank = isPlayRank;

	foreach(GameObject g in RankCategoryButtons){
		g.GetComponent<Image>().color = Color.white;
	}
	RankCategoryButtons[index].GetComponent<Image>().color = selectedColor;



	if(isPlayRank){
		IsPlayRankButtons[0].GetComponent<Image>().color = Color.white;
		IsPlayRankButtons[1].GetComponent<Image>().color = selectedColor;
	}else{
		IsPlayRankButtons[0].GetComponent<Image>().color = selectedColor;
		IsPlayRankButtons[1].GetComponent<Image>().color = Color.white;
	}


	StageDataSaveSystem.LoadStageList_Rank(index, isPlayRank);
	movePage();
	}
	/**RankEnd**/














	void movePage(){
	int index = 0;
	// With index fixed at 0 this snaps to the first page, e.g. a cellX of 200 gives an x of -100.
	float posX = -PSR.cellX/2f + index* PSR.pageWidth;
	PSR.content.anchoredPosition = new Vector2(posX, PSR.content.anchoredPosition.y);


	// The page mark manager may not exist, hence the check.
	if(SingletonMonoBehaviour<PageMarkManager>.Instance){
		SingletonMonoBehaviour<PageMarkManager>.Instance.ChangeMark(0);
	}

	}





	public void MoveSceneWithoutAnim(string path){
		SEManager.Instance.StagePressed.Play();
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(path);
	}



	public void SetMyName(string myName){
		MyShareName = myName;
		myNameInputFieldPlaceholder.text = myName;
	}

	public void ChangeMyName(string newName){
		// An empty entry is saved as No Name; clearing the field lets the placeholder show the
		// name.
		if(newName.Length == 0){
			newName = "No Name";
		}

		MyShareName = newName;
		myNameInputField.text = string.Empty;
		myNameInputFieldPlaceholder.text = newName;

		//保存データを更新する
		StageDataSaveSystem.ChangeMyName(newName);
	}







	public void AllClearStageData(){
	ObjectIDList.Clear();
	UserNameList.Clear();
	TitleList.Clear();
	Count_PlayedList.Clear();
	Count_CompletedList.Clear();
	Count_FovoriteList.Clear();
	IsReleasedList.Clear();
	StageInfoListList.Clear();
	PossibleCutList.Clear();
	// Also resets the editor handoff record to its defaults.
	allClearCurrentData();
	}





	void allClearCurrentData(){
	CurrentStageID = string.Empty;
	CurrentStageInfoList = new ArrayList();
	CurrentStageTitle = "No Title";
	CurrentIsReleased = false;
	IsCurrentFovo = false;
	CurrentCount_Played = 0;
	CurrentCount_Completed = 0;
	CurrentPossibleCut = 10;
	}




	public void AddStageData(
	string objectID, 
	string UserName, 
	string Title, 
	int Count_Played,
	int Count_Completed, 
	int Count_Fovorite, 
	bool IsReleased, 
	ArrayList StageInfoList,
	int possibleCut ){
		
	ObjectIDList.Add(objectID);
	UserNameList.Add(UserName);
	TitleList.Add(Title);
	Count_PlayedList.Add(Count_Played);
	Count_CompletedList.Add(Count_Completed);
	Count_FovoriteList.Add(Count_Fovorite);
	IsReleasedList.Add(IsReleased);
	StageInfoListList.Add(StageInfoList);
	PossibleCutList.Add(possibleCut);

	}












	public void SetFavoData(ArrayList FavoIDArray){
		FavoIDList = Utility.ArrayListToStringList(FavoIDArray);
	}



	public bool isAlreadyFavo(string id){
		return FavoIDList.Contains(id);
	}







	public void ShowStageData(){


	// All lists share one length, so UserNameList.Count is the number of stages held.
	int stageCount = UserNameList.Count;

	int j = 0;
	// Walks four levels of children under stageContentTra and treats each fourth-level transform
	// as one slot, filling slots in hierarchy order with records 0, 1, 2 and so on.
	foreach(Transform containerPath in stageContentTra){
		foreach(Transform pagePath in containerPath){

			foreach(Transform centerPath in pagePath){
				foreach(Transform tra in centerPath){

					StageInfoScript stageInfoScript = tra.GetComponent<StageInfoScript>();
					if(stageInfoScript){

					// Slots past the last record are shown empty, with the plus image for creating
					// a stage only on HOME; e.g. 5 records fill slots 0 to 4, and slot 5 onward is
					// empty.
					if(stageCount <= j){
						stageInfoScript.SetStageData(CurrentStageType != StageType.HOME);
					}else{

						stageInfoScript.SetStageData(
										ObjectIDList[j], 
										UserNameList[j], 
										TitleList[j],
										Count_PlayedList[j],
										Count_CompletedList[j],
										Count_FovoriteList[j],
										IsReleasedList[j],
										StageInfoListList[j],
										PossibleCutList[j]
										);
					}

					}else{
					Debug.Log("stageInfoScriptがない");
					}




					// j advances for every slot, with or without StageInfoScript, so record j
					// always lands in slot position j.
					j++;

				}
			}

		}
	}



	}//ShowData


	public void ReloadMyStage(){
		// GetMyStageList returns early while HOME is selected, so a reload there loads directly.
		if(CurrentStageType == StageType.HOME) StageDataSaveSystem.LoadMyStageList();
		else GetMyStageList();
	}










	/***きたねえコードやなぁ***/
	public void MakeNewStage(){
		// A new stage starts with no ID, no record data and the default title and cut count.
		MoveToEditorScene(false, string.Empty, "No Title", new ArrayList(), 0, 0, 10);
	}


	public void LoadingActive(bool isLoading){
		loadingPanel.SetActive(isLoading);
	}

	public void ErrorActive(bool isError){
		// Clears the editor's IsBackLoading flag when an editor instance exists, whether the panel
		// is being shown or hidden.
		if(StageEdditorManager.Instance){
			StageEdditorManager.Instance.IsBackLoading = false;
		}
		errorPanel.SetActive(isError);
	}

	public void PleaseUpdateActive(bool isActive){
		updatePanel.SetActive(isActive);
	}

	public void ErrorOK(){

		errorPanel.SetActive(false);
	
		// Only in the UserStage scene does dismissing the error go back home; elsewhere the panel
		// just closes.
		if(SceneManager.GetActiveScene().name == "UserStage"){
			BackToHome();
			return;
		}
	}


	
	public void MovePlayToCurrentEditorScene(){
		LoadSceneWithPanel("Editor");
	}



	public void MoveToEditorScene(bool isReleased, string objectID,string title, ArrayList StageInfoList, int currentCount_Played, int currentCount_Completed, int currentPossibleCut ){
		
		CurrentStageID = objectID;
		CurrentStageInfoList = StageInfoList;
		CurrentStageTitle = title;
		CurrentIsReleased = isReleased;
		// Favorite state is looked up in FavoIDList by the stage ID.
		IsCurrentFovo = isAlreadyFavo(CurrentStageID);
		CurrentCount_Played = currentCount_Played;
		CurrentCount_Completed = currentCount_Completed;
		CurrentPossibleCut = currentPossibleCut;
		canvas_UserStage.SetActive(false);

		LoadSceneWithPanel("Editor");


	}




	public void BackToUserStageScene(){
	allClearCurrentData();
	LoadSceneWithPanel("UserStage");
	}




	public void BackToHome(){

	// With the search panel open, the back action only closes it; a second call leaves for Home.
	if(searchPanel.activeSelf){
	searchPanel.SetActive(false);
	return;
	}


	allClearCurrentData();
	LoadingActive(false);
	canvas_UserStage.SetActive(false);
	SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Home", 0.1f);

	}








public void LoadSceneWithPanel (string sceneName){
	StartCoroutine(loadSceneWithPanel(sceneName));
}

/// <summary>
/// Shows the loading panel, loads the scene with activation held, and switches only once loading
/// reaches its hold point.
/// </summary>
IEnumerator loadSceneWithPanel(string sceneName){
	LoadingActive (true);

	//読み込んだらシーン移行を遅らせる処理
	AsyncOperation loadRequest = Application.LoadLevelAsync (sceneName);


	//0.9fになればシーン移行可能
	loadRequest.allowSceneActivation = false;


	
	// With activation off, Unity stops progress at 0.9 until activation is allowed, so this loop
	// waits for exactly that value.
	while(loadRequest.progress < 0.9f){
	yield return new WaitForEndOfFrame();
	}


	LoadingActive (false);
	loadRequest.allowSceneActivation = true;



}//loadSceneWithPanel




}
