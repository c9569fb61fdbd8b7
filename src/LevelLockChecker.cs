/*
 * Keeps stage progress in PlayerPrefs under "status" + level for the normal world and the same key
 * plus "_UpsideDown" for the other world; a stored 1 marks a stage opened and 2 marks it cleared.
 * StatusFromLevel works out what a stage shows from its own key and the previous stage's key. The
 * unlock methods write 1, and the counters scan levels 1 to LastLevel. NextSceneName and the
 * methods built on it read PreSceneName, so it must hold the current stage's numeric name before
 * they are called.
 */
using UnityEngine;
 
public static class LevelLockChecker {

   /// <summary>
   /// Highest normal-world level; loops and NextSceneName stop here, so level 120 leads to "Home".
   /// </summary>
   public static int LastLevel = 120;//ラスト

   /// <summary>
   /// While empty it fails to parse and counts as level 0, so NextSceneName returns "1".
   /// </summary>
   public static string PreSceneName = string.Empty;
 
   public static bool IsSteam;
        
   public static void UnlockNewLevel() {
        
 
       // Opens only the first normal-world level whose status is 0, then returns; if every level
       // up to LastLevel is nonzero, nothing changes. PlayerPrefs.Save is not called here.
       for(int i=1;i <= LastLevel;i++){
 
           if(PlayerPrefs.GetInt("status" + i) == 0){
               Debug.Log("UnlockNewLevel");
               PlayerPrefs.SetInt("status" + i,1);
         
               return;
           }
 
       }
   }

   public static bool IsUpsideDown(){

    int statusUpsideDown = PlayerPrefs.GetInt("upsideDown", 0);

    return statusUpsideDown == 1;
   }




   //ステージの状態を得る approved:開放済み, failed:クリア失敗, completed:クリア済み
   public static int StatusFromLevel(int level, bool isUpsideDown){

    int returnStatus;



    //別世界
    if(!isUpsideDown){
       returnStatus = PlayerPrefs.GetInt("status" + level, 0);

    }else{
        returnStatus = PlayerPrefs.GetInt("status" + level + "_UpsideDown", 0);

    }



    //1-1のみ、ステータスがなければ開放する
    if(level == 1 && returnStatus == 0)
    {

        // Reading normal-world level 1 with no status also stores 1 for it. Level 1 of the other
        // world is only reported open, not stored, once 120 stages across both worlds are cleared.
        if(!isUpsideDown){
            PlayerPrefs.SetInt("status" + level,1);

            return 1;

        }else{//狂気の世界の場合、クリアしたステージ数が120以上の場合、1-1をロック解除する
            if(ClearedCount() >= 120){
                return 1;
            }
        }

    }


    //未プレイの場合、前のステージがクリアされていたらロック解除する
    if(returnStatus == 0)
    {
        //前のステージのステータスを得る
        int preStatus;

        if(!isUpsideDown){
            preStatus = PlayerPrefs.GetInt("status" + (level - 1), 0);

        }else{
            preStatus = PlayerPrefs.GetInt("status" + (level - 1)+"_UpsideDown", 0);

        }


        // A stored 0 is reported as 1, without being written, when the previous level is cleared:
        // level 5 with status4 = 2 and status5 = 0 returns 1.
        if(preStatus == 2){
            return 1;
        }

    }


    return returnStatus;
   }
 
   //次のステージがクリア済みか
   public static bool IsNextStageCleared(){
    int next;
    if(IsUpsideDown()){
        // Looks at the stage after PreSceneName in the world IsUpsideDown selects; only a 2 counts
        // as cleared.
        next = PlayerPrefs.GetInt("status" + NextSceneName()+"_UpsideDown");
    }else{
        next = PlayerPrefs.GetInt("status" + NextSceneName());
    }
    
    if (next == 2)
      {
        return true;
      }

    return false;
   }

   public static bool IsLastStage(string stageName){


    int level = LevelFromName(stageName);//現在のステージ名 

    return level == LastLevel;
   }

   public static string NextSceneName() {
    
       var level = LevelFromName(PreSceneName);//現在のステージ名
 
       // Example: PreSceneName "7" gives "8"; "120" reaches LastLevel and gives "Home"; a negative
       // number also gives "Home".
       if((0 <= level) && (level < LastLevel)){
           return (level + 1) + "";
       }
       return "Home";
   }
 
public static bool ExistsNextLevel() {

    
        if(NextSceneName() != "Home"){
            return true;
        }else{
            return false;
        }
       
   }

 
   public static int LevelFromName(string stageName){
    
       // A non-numeric name is logged and yields 0.
       try{
           return int.Parse(stageName);
       }
       catch(System.FormatException e){
           Debug.Log("数値変換エラー" + e);
       }
 
       return 0;
   }
 
 
   public static void UnlockAllStages(){

       // Covers keys 1 to 499 in both worlds, past LastLevel. It sets 1 only where the status is
       // 0, so cleared stages keep their 2.
       for(int i=1;i < 500;i++){
    
           if(PlayerPrefs.GetInt("status" + i)==0){
           PlayerPrefs.SetInt("status" + i,1);


      
           }
       }


    for(int i=1;i < 500;i++){
    
           if(PlayerPrefs.GetInt("status" + i + "_UpsideDown")==0){
           PlayerPrefs.SetInt("status" + i +"_UpsideDown",1);
           }
       }


       // This flag is read by IsAllUnlockedData; Save then writes every change to disk.
       PlayerPrefs.SetInt("unlocked",1);
  
 
       PlayerPrefs.Save();
   }

   public static bool IsAllUnlockedData(){

        var status33 = PlayerPrefs.GetInt("status3_3");
       
       // A cleared "status3_3" also counts as fully unlocked and is checked before the flag.
       if(status33 == 2){

        return true;
       }


       int t = PlayerPrefs.GetInt("unlocked", 0);

       return t == 1;

   }


    public static bool IsNotAdEnabled(){

       int t = PlayerPrefs.GetInt("IsNotAdEnabled", 0);

       return t == 1;

   }


public static void UnlockNextStageStatus() {

    if(NextSceneName()=="Home") return;//次が無い場合

    if(IsUpsideDown()){
    PlayerPrefs.SetInt("status" + NextSceneName()+"_UpsideDown",1);
    }else{
    PlayerPrefs.SetInt("status" + NextSceneName(),1);
    }
   }

   public static bool hasInfinityHints(){
    
    // With no saved value this is 1; only a count above 1000 is treated as unlimited.
    int remainHints = PlayerPrefs.GetInt("remainHint", 1);

    return remainHints > 1000;
   }


    public static int UnplayedStageCount()
    {
        int count = 0;
        for (int i = 1; i <= LastLevel; i++)
        {
            // Counts every normal-world level that is not cleared, so opened but unfinished levels
            // (status 1) are included.
            if (PlayerPrefs.GetInt("status" + i, 0) != 2)
            {
                count++;
            }
        }

        Debug.Log("まだクリアしてないステージが"+count+"あるよ");

        return count;
    }

    //クリアしたステージの数を計算 通常世界、狂気の世界
    public static int ClearedCount()
    {
        // Adds up the cleared levels of both worlds, so the result ranges from 0 to twice
        // LastLevel (240).
        int count = 0;
        for (int i = 1; i <= LastLevel; i++)
        {
            if (PlayerPrefs.GetInt("status" + i, 0) == 2)
            {
                count++;
            }
        }

        for (int i = 1; i <= LastLevel; i++)
        {
            if (PlayerPrefs.GetInt("status" + i+"_UpsideDown", 0) == 2)
            {
                count++;
            }
        }

        return count;
    }


    static public bool LastAdTimeCheck(){

        float lastAdTime = PlayerPrefs.GetFloat("lastAdTime", 0);

        // Time.time restarts at 0 on each run, so a value saved in an earlier session can exceed
        // it; such a value is treated as 0. Example: saved 500, now 40, gives 40 seconds passed,
        // which exceeds 30 and returns true.
        if(lastAdTime > Time.time){
            lastAdTime = 0;
        }

        float passedTime = Time.time - lastAdTime;


        if (passedTime > 30.0f)
        {
            
            return true;
        }
        else
        {
            return false;
        }
    }

    static public void SaveLastAdTime(){
        // Stores this run's Time.time without calling PlayerPrefs.Save.
        PlayerPrefs.SetFloat("lastAdTime", Time.time);
    }

    // Stages of world `level` opened by time so far: the run of "timeUnlocked" + "level_stage" flags
    // from stage 1 that TitleSetting.TimeUnlock wrote.
    public static int PreTimeUnlockedStage(int level)
    {
        int count = 0;
        // Counting stops at the first stage without the flag: flags for stages 1, 2 and 4 give 2.
        while (PlayerPrefs.GetInt("timeUnlocked" + level + "_" + (count + 1), 0) == 1)
        {
            count++;
        }

        return count;
    }

    // True past a world's last stage: each world is three panels of six stages (StageSetRect locks
    // stages 1, 7 and 13), so 18 stages.
    public static bool DoesNotExitStage(int level, int stage)
    {
        // The level argument is not used, so every world has the same limit.
        return stage > 18;
    }

    // "2_5" gives (2, 5).
    public static Vector2Int StageIndexVecFromStageName(string stageName)
    {
        string[] levelAndStage = stageName.Split('_');

        // A name without '_' or with a non-numeric part throws, since nothing is caught here.
        return new Vector2Int(int.Parse(levelAndStage[0]), int.Parse(levelAndStage[1]));
    }
}
