/*
 * Plays background music from one object that lasts across scenes and handles the device back key.
 * Awake keeps the first instance, destroys later copies so two tracks never overlap, and applies
 * the saved mute setting. Play switches the clip by index into BGMS. On Android and in the macOS
 * editor, Update sends Escape to espPressed. espPressed first closes an open gift canvas;
 * otherwise it picks a handler by the active scene's name, and on Home it may show a quit dialog
 * in the system language.
 */
using UnityEngine;



public class MainSoundScript : MonoBehaviour{


	/// <summary>
	/// Set by the first Awake and read through Instance; it stays null until that object wakes.
	/// </summary>
	static MainSoundScript instance=null;
    public static MainSoundScript Instance
    {
        get
        {
            return MainSoundScript.instance;
        }
    }

	public AudioSource AS;
	public AudioClip[] BGMS;
 
	void Awake(){

		//2つの音が鳴らないように前のインスタンスを削除してから、自分がインスタンスをなる
        if (MainSoundScript.instance != null && MainSoundScript.instance != this)
        {
            // A later copy, such as one created when its scene loads again, destroys its own
            // GameObject and stops before touching the volume.
            Destroy(gameObject);
            return;
        }
 
        MainSoundScript.instance = this;

 
        //　自分自身のインスタン格納
 
		AS = GetComponent<AudioSource> ();
        
 


        //保存されていたらボリュームを0に（つぎのシーンのawake以降だと効かないのでここで書く）
        int status = PlayerPrefs.GetInt("isEnabledBGM",0);
        // A nonzero "isEnabledBGM" mutes the source; otherwise the AudioSource keeps its own
        // volume.
        if(status != 0) {AS.volume = 0.0f;}

		DontDestroyOnLoad (gameObject);
	}
 
	public void Play(int index){

        // Resets the time scale on every call, even when the clip does not change.
        Time.timeScale = 1f;


        // Asking for the clip that is already set does not restart it. The index must be within
        // BGMS.
        if(AS.clip == BGMS[index]){
            return;//同じだったら破棄、そっちのほうが重いのでは
        }
        
        AS.clip = BGMS[index];//设置要播放的背景音乐

        AS.Play ();//播放动作
	}


 
	public void SoundOn(){

		// SoundOn and SoundOff change only the live volume and do not write "isEnabledBGM", so the
		// next launch uses the stored value.
		AS.volume = 1.0f;
	}
	public void SoundOff(){
     
		AS.volume = 0.0f;
	}



    void Update()
    {   


         //phoneのとき
        if (Application.platform == RuntimePlatform.Android)
        {

            if (Input.GetKeyDown(KeyCode.Escape))
            {

                espPressed();
            }

        }

        //pcのとき
        if(Application.platform == RuntimePlatform.OSXEditor)
        {

            if (Input.GetKeyDown(KeyCode.Escape))
            {

                espPressed();
            }
        }


    }







    private void espPressed(){

        if (SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance)
        {
            var giftCanvas = SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance.gameObject.GetComponent<AppStoping>().GiftCanvas;

            // An open gift canvas takes priority: Escape only hides it and nothing else happens.
            if (giftCanvas.activeSelf == true)
            {
                giftCanvas.SetActive(false);
                return;
            }
            
        }


        var sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        if(sceneName == "Home"){
            espPressed_Home();
        }else if(sceneName == "UserStage"){
            espPressed_InUserStage();

        }else if(sceneName == "Editor"){
            espPressed_InStageEditor();

        }else if(sceneName == "Cleared_Editor"){
            espPressed_InCleaedEditor();

        }else{

            // Any scene not named above is handled as a game stage.
            espPressed_InGame();
        }



    }


    private void espPressed_InUserStage(){

        if (SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance)
        {
            SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.BackToHome();

        }
    }

    private void espPressed_InCleaedEditor(){

        if (SingletonMonoBehaviour<CleaedEditorManager>.Instance)
        {
            SingletonMonoBehaviour<CleaedEditorManager>.Instance.AndroidBack();

        }
    }

        private void espPressed_InStageEditor(){

        if (StageEdditorManager.Instance)
        {
            StageEdditorManager.Instance.BackButtonPressed();

        }
    }






    private void espPressed_Home(){

        //ヒント画面開いていたらヒント画面を閉じる
        if(SingletonMonoBehaviour<HintManager>.Instance.EspCheck_Home()){

            //表示されていなかったらダイアログを表示する
            dialogOpen();
        }

    }


    private void espPressed_InGame(){

        if(SingletonMonoBehaviour<HintManager>.Instance){

            // When a HintManager exists, the return to Home happens only if EspCheck_InGame
            // returns true; without one, it happens directly.
            if(SingletonMonoBehaviour<HintManager>.Instance.EspCheck_InGame()){


                SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Home");
            }

        }
        else{

            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Home");
        }
    }
    


    void dialogOpen() {


        //デフォルトは英語
        var message = "Are you sure to exit the App?";
        var yes = "Yes";
        var no = "No";


        // Only the listed system languages replace the three English strings; any other language
        // keeps English.
        switch(Application.systemLanguage){
            case SystemLanguage.Japanese:
                message = "アプリを終了しますか？";
                yes = "はい";
                no = "いいえ";
                break;
            case SystemLanguage.Arabic:
                message = "إنهاء التطبيق؟";
                yes = "نعم فعلا";
                no = "لا";
                break;
            case SystemLanguage.Spanish:
                message = "¿Salir de la aplicación?";
                yes = "Sí";
                no = "No";
                break;
            case SystemLanguage.German:
                message = "Beenden Sie die Anwendung?";
                yes = "Ja";
                no = "Nein";
                break;
            case SystemLanguage.French:
                message = "Quittez l'application?";
                yes = "Oui";
                no = "Non";
                break;
            case SystemLanguage.Russian:
                message = "Выйти из приложения?";
                yes = "да";
                no = "нет";
                break;
            case SystemLanguage.Korean:
                message = "앱을 종료합니까?";
                yes = "예";
                no = "아니요";
                break;
            case SystemLanguage.ChineseSimplified:
                message = "退出应用程序？";
                yes = "是";
                no = "没有";
                break;
            case SystemLanguage.ChineseTraditional:
                message = "退出應用程序？";
                yes = "是";
                no = "沒有";
                break;
        }
            // The labels are set before the dialog is shown; the callback quits only when result
            // is true.
            DialogManager.Instance.SetLabel(yes,no,"Close");
            DialogManager.Instance.ShowSelectDialog(message, (bool result) =>
            {
                Debug.Log("result:" + result);
                if(result){
                    Application.Quit();
                }
            });


    }



}
