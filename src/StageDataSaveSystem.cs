/*
 * Connects the stage editor to an NCMB cloud backend. It keeps an automatically created account,
 * loads lists of stages, and saves, publishes and counts plays of stages. Start calls SignUp.
 * SignUp either registers generated credentials and keeps them in PlayerPrefs, or logs in with the
 * stored ones, and a full login goes on to load the user's own stages. Every list query passes its
 * results to setStageData, which replaces the stage data held by UserStageManager.Instance and
 * shows it. Each request turns the loading panel on before it is sent and off in its callback.
 * Most query, save and fetch failures go through ErrorPanel, which also logs in again.
 */
using NCMB;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class StageDataSaveSystem : MonoBehaviour 
{
    /// <summary>
    /// Day numbers stored in day_Uploaded and used by the rank filters are counted from this fixed
    /// date, so changing it shifts every stored upload day relative to today.
    /// </summary>
    private static DateTime baseDateTime = new DateTime(2017, 01, 01);    

    #region other functons
    /// <summary>
    /// Whole days from the base date to the local calendar date: on the base date it returns 0, and
    /// a week later it returns 7. The time of day is ignored because DateTime.Today has no time
    /// part.
    /// </summary>
    private static int daysTodayFromBase()
    {
        var today = DateTime.Today;
        var days = (today - baseDateTime).Days;
        return days;
    }
    //  ランキング機能 各末尾のタイプ
    static int [] DaysRankType = { 1, 7, 30 };
    /// <summary>
    /// Completion-rate band edges in descending order, used by the level search. Band i runs from
    /// LevelPercent[i] up to LevelPercent[i-1], and band 0 runs up to 1. For example, index 0
    /// covers 0.7–1 and index 5 covers 0–0.01. Valid level indexes are 0 to 5.
    /// </summary>
    static float [] LevelPercent = { 0.7f, 0.5f, 0.3f, 0.1f, 0.01f, 0f };

    #endregion
    #region API
    /// <summary>
    /// Runs when the component starts, so the account is set up or logged into before any stage
    /// request needs NCMBUser.CurrentUser.
    /// </summary>
    void Start()
    {
        SignUp();
    }

    /// <summary>
    /// SignUp and Login call each other on opposite tests of the same stored user_ID, so they never
    /// bounce back and forth. A stored ID always leads to Login, and a missing one always leads to
    /// SignUp.
    /// </summary>
    public static void SignUp()
    {
        string ID = PlayerPrefs.GetString("user_ID", string.Empty);
        if (ID.Length >0)
        {
            Login();
            return;
        }
        string userID = StringUtils.GeneratePassword(8);
        string password = StringUtils.GeneratePassword(8);
        // Credentials are stored only once the sign-up succeeds, so after a failed one the next
        // SignUp call signs up again.
        print("user_ID : " + userID + "でサインアップする" );

        NCMBUser user = new NCMBUser();

        user.UserName = userID;
        user.Password = password;
        // New users start with an empty favourites list and the default share name that
        // setStageData also uses for blank names.
        user.Add("FavoriteStageIDList", new ArrayList());
        user.Add("shareName", "No Name");

        loadingPanel(true);

        // The credentials are written to PlayerPrefs only inside the success branch. The generated
        // values are captured by this closure.
        user.SignUpAsync((NCMBException e) => {
            if (e != null) {
                //サインアップに失敗したときの処理
                loadingPanel(false);
                Debug.Log("新規登録に失敗: " + e.ErrorMessage);
            } else {
                //サインアップに成功したときの処理
                PlayerPrefs.SetString("user_ID", userID);
                PlayerPrefs.SetString("user_PASS", password);
                loadingPanel(false);
                Debug.Log("新規登録に成功");
            }
        });
    }
    /// <summary>
    /// A successful login chains into LoadMyStageList. If that fetch fails, it calls Login again,
    /// so the two can repeat while the fetch keeps failing.
    /// </summary>
    public static void Login()
    {
        string user_id = PlayerPrefs.GetString("user_ID", string.Empty);
        string user_pass = PlayerPrefs.GetString("user_PASS", string.Empty);

        print("user_ID : " +user_id );

        if(user_id.Length == 0)
        {
            SignUp();
            return;
        }

        loadingPanel(true);

        NCMBUser.LogInAsync(user_id, user_pass, delegate (NCMBException e)
        {
            if (e != null)
            {
                loadingPanel(false);
                Debug.Log("ログインに失敗: " + e.ErrorMessage);
            }
            else
            {
                loadingPanel(false);
                Debug.Log("ログインに成功！");
                LoadMyStageList();
            }
        });
    }
    /// <summary>
    /// Same login as Login but stops after logging in without reloading the stage list. ErrorPanel
    /// uses it to restore the session without replacing what is on screen.
    /// </summary>
    public static void LoginWithoutLoadMyStage()
    {
        string user_id = PlayerPrefs.GetString("user_ID", string.Empty);
        string user_pass = PlayerPrefs.GetString("user_PASS", string.Empty);

        if (user_id.Length == 0)
        {
            SignUp();
            return;
        }

        loadingPanel(true);

        NCMBUser.LogInAsync(user_id, user_pass, delegate (NCMBException e)
        {
            if (e != null)
            {
                loadingPanel(false);
                Debug.Log("ログインに失敗: " + e.ErrorMessage);
            }
            else
            {
                loadingPanel(false);
                Debug.Log("ログインに成功！");
            }
        });
    }

    /// <summary>
    /// Fetches the user record first and then saves the new shareName on it. Stored stages keep the
    /// shareName copied into them when they were saved, so this changes only the user record.
    /// </summary>
    public static void ChangeMyName(string newName)
    {
        NCMBUser.CurrentUser.FetchAsync((NCMBException e) =>
        {
            if (e != null)
            {
                ErrorPanel();
                Debug.Log("LoadMyStageList Failed");
            }
            else
            {
                NCMBUser.CurrentUser["shareName"] = newName;
                NCMBUser.CurrentUser.SaveAsync((NCMBException saveError) => { if (saveError != null) ErrorPanel(); });
            }
        });
    }

    static string myObjectID()
    {
        return NCMBUser.CurrentUser.ObjectId;
    }

    /// <summary>
    /// Loads the user's name and favourite IDs into UserStageManager, then queries the user's own
    /// stages with those favourite IDs.
    /// </summary>
    public static void LoadMyStageList()
    {
        // With no one logged in (a failed sign-up or login) it logs in as a failed fetch does.
        if (NCMBUser.CurrentUser == null) { Login(); return; }
        loadingPanel(true);
        NCMBUser.CurrentUser.FetchAsync ((NCMBException e)=> {
            if (e != null) {
                //取得失敗時の処理
                loadingPanel(false);
                Debug.Log("LoadMyStageList Failed  ログインするで");
                StageDataSaveSystem.Login();
            } else {
                //取得成功時の処理
                Debug.Log ("LoadMyStageList Succeeded");
                loadingPanel(false);

                string myName = (string)NCMBUser.CurrentUser["shareName"];
                UserStageManager.Instance.SetMyName(myName);


                //　ふぁぼ登録してるステージのIDの配列
                ArrayList FavoIDList = (ArrayList)NCMBUser.CurrentUser["FavoriteStageIDList"];
                UserStageManager.Instance.SetFavoData(FavoIDList);

                // The favourites list is passed along, but the query it starts selects stages by
                // owner ID, not by these IDs.
                loadMyStageListFromIDList (FavoIDList);

            }
        });
    }

    /// <summary>
    /// Lists stages whose userObjectID matches the logged-in user, released or not, oldest first.
    /// The list is capped at 80.
    /// </summary>
    public static void loadMyStageListFromIDList (ArrayList FavoIDList)
    {
        Debug.Log("loadMyStageListFromIDList");
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("StageClass");
        //　自分のものをサーチ
        query.WhereEqualTo("userObjectID", NCMBUser.CurrentUser.ObjectId);
        query.Limit = 80;
        query.OrderByAscending("createDate");

        loadingPanel(true);

        query.FindAsync((List<NCMBObject> NCMBObjectList, NCMBException e) => {
            if (e != null) {
                ErrorPanel();
                Debug.Log("えらー LoadMyStageList");
                //検索失敗時の処理                
            } else {
                loadingPanel(false);
                setStageData(NCMBObjectList);    
            }
        });
    }
    /// <summary>
    /// Lists the stages whose objectId is in the given list, newest by creation first, capped at
    /// 80. There is no isReleased filter here, so favourited stages that are no longer released
    /// still appear.
    /// </summary>
    public static void LoadStageList_Favo(List<string> FavoIDList)
    {
        Debug.Log("loadStageList_Favo");
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("StageClass");

        query.WhereContainedIn ("objectId", FavoIDList);

        query.Limit = 80;
        query.OrderByDescending("createDate");

        loadingPanel(true);

        query.FindAsync((List<NCMBObject> NCMBObjectList, NCMBException e) => {
            if (e != null) {
                ErrorPanel();
                Debug.Log("えらー LoadMyStageList_Favo");
                //検索失敗時の処理                
            } else {
                loadingPanel(false);
                setStageData(NCMBObjectList);    
            }
        });
    }

    /// <summary>
    /// ランクリスト
    /// </summary>
    /// <param name="rankType">0:日 1:週 2:月 それ以外:全期間</param>
    /// <param name="isPlayRank">プレイ回数ランクになるがフォーボ数ランクになるか</param>   
    public static void LoadStageList_Rank (int rankType, bool isPlayRank)
    {   
        Debug.Log("loadStageList_Rank");
        Debug.Log("today : " + daysTodayFromBase() );

        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("StageClass");


        //　サーチ
        query.WhereEqualTo("isReleased", true);
        query.Limit = 80;
        // isPlayRank picks the sort key: play count when true, favourite count otherwise. Either
        // way the 80 highest are returned.
        if (isPlayRank == true)
        {
            query.OrderByDescending("count_Played");
        }
        else
        {
            query.OrderByDescending("count_Fovorite");
        }

        // 今日から何日前まで？
        if (rankType<3)
        {
            query.WhereGreaterThan("day_Uploaded", daysTodayFromBase() - DaysRankType[rankType]);
            query.WhereLessThanOrEqualTo("day_Uploaded", daysTodayFromBase());
        }


        loadingPanel(true);

        query.FindAsync((List<NCMBObject> NCMBObjectList, NCMBException e) => {
            if (e != null) {
                ErrorPanel();
                Debug.Log("えらー LoadMyStageList_Rank");
                //検索失敗時の処理                
            } else {
                loadingPanel(false);
                setStageData(NCMBObjectList);
            }
        });
    }

    /// <summary>
    /// Lists released stages by most recent update. Saves, releases and play-count updates all
    /// change updateDate.
    /// </summary>
    public static void LoadStageList_New ()
    {
        Debug.Log("loadStageList_New");
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("StageClass");
        query.WhereEqualTo("isReleased", true);
        query.Limit = 80;
        query.OrderByDescending("updateDate");

        loadingPanel(true);
        query.FindAsync((List<NCMBObject> NCMBObjectList, NCMBException e) => {
            if (e != null) {
                ErrorPanel();
                Debug.Log("えらー LoadMyStageList_New");
                //検索失敗時の処理                
            } else {
                loadingPanel(false);
                setStageData(NCMBObjectList);    
            }
        });
    }

    /// <summary>
    /// Looks up one stage by ID. It must also be released, so an unreleased or unknown ID yields an
    /// empty list, which still clears the current display.
    /// </summary>
    public static void LoadStageList_Search (string objectID)
    {
        Debug.Log("loadStageList_Search");
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("StageClass");
        query.WhereEqualTo("isReleased", true);
        query.WhereEqualTo("objectId", objectID);

        loadingPanel(true);
        query.FindAsync((List<NCMBObject> NCMBObjectList, NCMBException e) => {
            if (e != null) {
                ErrorPanel();
                Debug.Log("えらー LoadMyStageList_Search");
                //検索失敗時の処理                
            } else {
                loadingPanel(false);
                setStageData(NCMBObjectList);    
            }
        });
    }

    /// <summary>
    /// Same filters as LoadStageList_Rank plus a completion-rate band from LevelPercent. levelIndex
    /// must be 0–5.
    /// </summary>
    public static void LoadStageList_Search (int rankType, bool isPlayRank, int levelIndex)
    {
        Debug.Log("loadStageList_Rank");

        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("StageClass");


        //　サーチ
        query.WhereEqualTo("isReleased", true);
        query.Limit = 80;
        if (isPlayRank == true)
        {
            query.OrderByDescending("count_Played");
        }
        else
        {
            query.OrderByDescending("count_Fovorite");
        }

        // 今日から何日前まで？
        if (rankType<3)
        {
            query.WhereGreaterThan("day_Uploaded", daysTodayFromBase() - DaysRankType[rankType]);
            query.WhereLessThanOrEqualTo("day_Uploaded", daysTodayFromBase());
        }

        // Both band edges are inclusive, so a stage at exactly 0.5 matches levelIndex 1 (0.5–0.7)
        // and levelIndex 2 (0.3–0.5). Index 0 uses 1 as its upper edge because it has no previous
        // entry.
        if (levelIndex == 0)
        {
            query.WhereLessThanOrEqualTo("percent_Completed", 1);
        }
        else 
        {
            query.WhereLessThanOrEqualTo("percent_Completed", LevelPercent[levelIndex-1]);
        }
        query.WhereGreaterThanOrEqualTo("percent_Completed", LevelPercent[levelIndex]);

        loadingPanel(true);

        query.FindAsync((List<NCMBObject> NCMBObjectList, NCMBException e) => {
            if (e != null) {
                ErrorPanel();
                Debug.Log("えらー LoadMyStageList_Rank");
                //検索失敗時の処理                
            } else {
                loadingPanel(false);
                setStageData(NCMBObjectList);
            }
        });
    }

    /// <summary>
    /// Matches on the shareName copied into each stage record, so it finds stages by the name they
    /// were last saved under.
    /// </summary>
    public static void LoadStageList_SearchByName (string userName)
    {
        Debug.Log("loadStageList_name");
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("StageClass");
        query.WhereEqualTo("isReleased", true);

        query.Limit = 80;        
        query.OrderByDescending("updateDate");
        query.WhereEqualTo("shareName", userName);
        loadingPanel(true);
        query.FindAsync((List<NCMBObject> NCMBObjectList, NCMBException e) => {
            if (e != null) {
                ErrorPanel();
                Debug.Log("えらー LoadMyStageList_Rank");
                //検索失敗時の処理                
            } else {
                loadingPanel(false);
                setStageData(NCMBObjectList);
            }
        });
    }    

    /// <summary>
    /// Shared result handler for every list query. It clears all held stage data first, so each
    /// query replaces the previous list rather than appending to it.
    /// </summary>
    private static void setStageData(List<NCMBObject> NCMBObjectList)
    {
        //検索成功時の処理
        Debug.Log(NCMBObjectList.Count + "個のデータがあった");

        UserStageManager.Instance.AllClearStageData();

        for (int i =0; i<NCMBObjectList.Count; i++)
        {
            string objectId = (NCMBObjectList[i]).ObjectId;
            // Convert.ToString turns a missing field into an empty string, which is then replaced
            // by the default label.
            string shareName = Convert.ToString(NCMBObjectList[i]["shareName"]);
            if (shareName.Length == 0) shareName = "No Name";
            string Title = Convert.ToString(NCMBObjectList[i]["title"]);
            if (Title.Length == 0) Title = "No Title";
            // Convert.ToInt32 turns a missing counter into 0.
            int count_Completed = Convert.ToInt32(NCMBObjectList[i]["count_Completed"]);
            int count_Played = Convert.ToInt32(NCMBObjectList[i]["count_Played"]);
            int count_Fovorite = Convert.ToInt32(NCMBObjectList[i]["count_Fovorite"]);
            bool isReleased = Convert.ToBoolean(NCMBObjectList[i]["isReleased"]);
            ArrayList StageInfoList = (ArrayList)NCMBObjectList[i]["StageInfoList"];
            //　カット可能数
            int possibleCut = 10;
            if (NCMBObjectList[i].ContainsKey("possibleCut"))
            {
                possibleCut = Convert.ToInt32(NCMBObjectList[i]["possibleCut"]);
            }

            UserStageManager.Instance.AddStageData(objectId, shareName, Title, count_Played, count_Completed, count_Fovorite, isReleased, StageInfoList, possibleCut);
        }

        UserStageManager.Instance.ShowStageData();
    }

    /// <summary>
    /// Builds the stage from the editor's current objects and saves it as a new stage.
    /// </summary>
    public static void SaveStage_New()
    {
        // Stageのオブジェクト 座標String Vector[] 色String[]
        SaveStageToNCMB_New(StageEdditorManager.Instance.GetCurrentObjInfoByDoubleArrayList());
    } 

    /// <summary>
    /// Creates a new, unreleased stage owned by the current user with all counters at 0. It has no
    /// day_Uploaded field, so rank date filters can't match it until it is released. On success it
    /// returns to the user stage scene.
    /// </summary>
    private static void SaveStageToNCMB_New (List<double []> StageInfoList)
    {
        Debug.Log("SaveStage_New");

        NCMBObject stageObject = new NCMBObject("StageClass");
        stageObject.Add("shareName", UserStageManager.Instance.MyShareName);
        stageObject.Add("userObjectID", NCMBUser.CurrentUser.ObjectId);
        stageObject.Add("title", UserStageManager.Instance.CurrentStageTitle);
        stageObject.Add("isReleased", false);
        stageObject.Add("count_Fovorite", 0);
        stageObject.Add("count_Played", 0);
        stageObject.Add("count_Completed", 0);
        stageObject.Add("StageInfoList", StageInfoList);
        stageObject.Add("possibleCut", UserStageManager.Instance.CurrentPossibleCut);

        loadingPanel(true);

        stageObject.SaveAsync ((NCMBException e)=> {
            if (e != null) {
                //保存に失敗した場合の処理
                ErrorPanel();
                Debug.Log("SaveToNCMB_New Failed ");
            } else {
                //保存に成功した場合の処理
                loadingPanel(false);
                Debug.Log("SaveToNCMB_New Succeed object IDは" + stageObject.ObjectId);
                UserStageManager.Instance.BackToUserStageScene();
            }
        });
    }

    private static void addStageIDToUserInfo (string stageID)
    {
        loadingPanel(true);

        NCMBUser.CurrentUser.FetchAsync((NCMBException e)=> {
            if (e != null) {
                //取得失敗時の処理
                ErrorPanel();
                Debug.Log("addStageIDToUserInfo Failed");
            } else {
                //取得成功時の処理
                loadingPanel(false);
                Debug.Log("addStageIDToUserInfo Succeeded  objectID" + stageID);

                ArrayList FavoIDList = new ArrayList();
                FavoIDList.Add(stageID);
                NCMBUser.CurrentUser.SaveAsync();
            }
        });
    }

    /// <summary>
    /// An empty CurrentStageID means the stage has never been saved, so it is created instead of
    /// overwritten.
    /// </summary>
    public static void SaveStage_Overwrite()
    {
        //overwriteするステージをIDから決める
        // Stageのオブジェクト 座標String Vector[] 色String[]

        string id = UserStageManager.Instance.CurrentStageID;
        Debug.Log("idは" + id);
        //　IDかLength　ないか
        if (id.Length == 0)
        {
            Debug.Log("SaveStage_Overwrite  stageIDなし");
            SaveStage_New();
        }
        else
        {
            SaveStage_Overwrite(id);
        }
    }

    static void SaveStage_Overwrite (string stageID)
    {
        SaveStageToNCMB_Overwrite(stageID, StageEdditorManager.Instance.GetCurrentObjInfoByDoubleArrayList());
    }

    /// <summary>
    /// Setting ObjectId makes the save target the existing stage record. Only shareName, title,
    /// StageInfoList and possibleCut are written here, so counters, isReleased and day_Uploaded are
    /// not set by this save.
    /// </summary>
    private static void SaveStageToNCMB_Overwrite (string objectID, List <double[]> StageInfoList)
    {
        NCMBObject stageObject = new NCMBObject("StageClass");
        stageObject.ObjectId = objectID;


        string myShareName = UserStageManager.Instance.MyShareName;


        stageObject.Add("shareName", myShareName);
        string title = UserStageManager.Instance.CurrentStageTitle;
        Debug.Log("Titleは" + title);
        stageObject.Add("title", UserStageManager.Instance.CurrentStageTitle);
        stageObject.Add("StageInfoList", StageInfoList);
        stageObject.Add("possibleCut", UserStageManager.Instance.CurrentPossibleCut);
        loadingPanel(true);

        stageObject.SaveAsync ((NCMBException e)=> {
            if (e != null) {
                //保存に失敗した場合の処理
                ErrorPanel();
            } else {
                //保存に成功した場合の処理
                loadingPanel(false);
                Debug.Log("セーブ成功object IDは" + stageObject.ObjectId);
                UserStageManager.Instance.BackToUserStageScene();

            }
        });
    }

    /// <summary>
    /// Publishes the current stage. With no ID it creates a new record with the owner and zeroed
    /// counters. Otherwise it updates the existing record. Either way it sets isReleased to true
    /// and stamps today's day number, which the rank queries filter on.
    /// </summary>
    public static void ReleaseCurrentStage()
    {
        NCMBObject stageObject = new NCMBObject("StageClass");
        string currentObjctId =  UserStageManager.Instance.CurrentStageID;
        if (currentObjctId.Length == 0)
        {
            print("初めて作ってそのままリリースする場合");
            stageObject.Add("userObjectID", NCMBUser.CurrentUser.ObjectId);
            stageObject.Add("count_Fovorite", 0);
            stageObject.Add("count_Played", 0);
            stageObject.Add("count_Completed", 0);
        }
        else
        {
            stageObject.ObjectId = currentObjctId;
        }
        string myShareName = UserStageManager.Instance.MyShareName;
        stageObject.Add("shareName", myShareName);
        string title = UserStageManager.Instance.CurrentStageTitle;

        stageObject.Add("title", title);
        stageObject.Add("isReleased", true);
        // The stage content comes from UserStageManager's current stage data, not from the editor
        // as in the save methods.
        stageObject.Add("StageInfoList", UserStageManager.Instance.CurrentStageInfoList);

        Debug.Log("daysTodayFromBase()" + daysTodayFromBase());

        stageObject.Add("day_Uploaded", daysTodayFromBase());

        loadingPanel(true);

        stageObject.SaveAsync ( (NCMBException e) => 
            {
                if (e != null) {
                    //保存に失敗した場合の処理
                    ErrorPanel();
                    print("publishできなかった");
                } else {
                    //保存に成功した場合の処理

                    loadingPanel(false);
                    Debug.Log("セーブ成功object IDは" + stageObject.ObjectId);
                    UserStageManager.Instance.BackToUserStageScene();
                }
            }
        );
    }   

    /// <summary>
    /// Records one play of the current stage and, if asked, a completion and a favourite change.
    /// Stages without an ID have no server record, so nothing is counted.
    /// </summary>
    public static void PlayedCountUp_CurrentStage (bool isCompleted, bool isNewFavo, bool isCancelFavo)
    {
        string currentObjctId =  UserStageManager.Instance.CurrentStageID;
        if (currentObjctId.Length == 0)
        {
            print("まだidがない PlayedCountUp_CurrentStage");
            // まだ入力されていないステージ  アップされるまで回数上がんないよ
            return;
        }

        NCMBObject stageObject = new NCMBObject("StageClass");

        stageObject.ObjectId = currentObjctId;

        // The completion rate is computed from UserStageManager's held counts plus this play,
        // while the counters themselves use server-side increments. For example, with 3 plays and
        // 1 completion held, a completed play stores 2/4 = 0.5.
        float count_Played = UserStageManager.Instance.CurrentCount_Played;
        float count_Completed = UserStageManager.Instance.CurrentCount_Completed;

        count_Played += 1;
        stageObject.Increment("count_Played");

        if (isCompleted == true)
        {
            count_Completed += 1;
            stageObject.Increment("count_Completed");
        }

        // Both counts are floats, so this is a real division. It stays within 0–1 as long as
        // completions never exceed plays.
        stageObject["percent_Completed"] = (double) (count_Completed/count_Played);

        if (isNewFavo == true)
        {
            stageObject.Increment("count_Fovorite", 1);

            // The local favourites list changes right away. The user record is fetched before its
            // list is changed, and AddUniqueToList keeps the stored list free of duplicate IDs.
            UserStageManager.Instance.FavoIDList.Add(currentObjctId);
            if (NCMBUser.CurrentUser != null)
            {
                NCMBUser.CurrentUser.FetchAsync ((NCMBException e) => {
                    if (e != null) {
                        ErrorPanel();
                    } else {
                        NCMBUser.CurrentUser.AddUniqueToList("FavoriteStageIDList", currentObjctId);
                        NCMBUser.CurrentUser.SaveAsync((NCMBException saveError) => { if (saveError != null) ErrorPanel(); });
                    }
                });
                
            }
            else
            {
                print("NCMBUser.CurrentUserがnull");
            }
        }

        if (isCancelFavo ==true)
        {
            // Cancelling decrements the server favourite count by 1 and removes the ID both
            // locally and from the stored user list after a fetch.
            stageObject.Increment("count_Fovorite", -1);

            UserStageManager.Instance.FavoIDList.Remove(currentObjctId);

            if (NCMBUser.CurrentUser != null)
            {
                NCMBUser.CurrentUser.FetchAsync ((NCMBException e) => {
                    if (e != null) {
                        ErrorPanel();
                    } else {
                        NCMBUser.CurrentUser.RemoveRangeFromList("FavoriteStageIDList", currentObjctId);
                        NCMBUser.CurrentUser.SaveAsync((NCMBException saveError) => { if (saveError != null) ErrorPanel(); });
                    }
                });
            }
            else
            {
                print("NCMBUser.CurrentUserがnull");
            }
        }

        loadingPanel(true);


        // The stage counters are saved in a separate request from the user-record updates above,
        // so either one can succeed without the other.
        stageObject.SaveAsync ((NCMBException e)=> {
            if (e != null) {
                //保存に失敗した場合の処理
                ErrorPanel();
                Debug.Log("PlayedCountUp_CurrentStage セーブ失敗");
            } else {
                //保存に成功した場合の処理

                loadingPanel(false);
                Debug.Log("PlayedCountUp_CurrentStage セーブ成功");
            }
        });
    }

    #endregion
    #region prints
    /// <summary>
    /// Every loading-panel change goes through UserStageManager.Instance, which must exist whenever
    /// a request starts or finishes.
    /// </summary>
    private static void loadingPanel(bool isLoading)
    {
        UserStageManager.Instance.LoadingActive(isLoading);
    }

    /// <summary>
    /// Hides the loading panel, logs in again without reloading the list, then shows the error
    /// panel. The login turns the loading panel on again until its own callback runs.
    /// </summary>
    private static void ErrorPanel()
    {
        loadingPanel(false);
        LoginWithoutLoadMyStage();
        UserStageManager.Instance.ErrorActive(true);
    }

    #endregion
}
