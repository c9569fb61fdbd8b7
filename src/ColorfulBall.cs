/*
 * The ball shown when a stage is cleared. At start it vibrates unless vibration is turned off,
 * spawns its camera and begins loading the next scene in the background with activation held back.
 * SceneMoveAnimStart, SceneMove and SceneMoveAnimFinish carry the ball through the load in that
 * order: move it to the centre, let the held scene activate, then remove the ball.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;
using MoreMountains.NiceVibrations;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class ColorfulBall : SingletonMonoBehaviourWithDestroy<ColorfulBall>
{
    [SerializeField]
    private GameObject Cam_ColorfulBall;

    private AsyncOperation asyOp;

	private Dictionary<string, object> dict = new Dictionary<string, object>();

	void Start()
    {
        StartCoroutine( vibe() );

        Instantiate( Cam_ColorfulBall, new Vector3( 0, 0, -10 ), Quaternion.identity );
        if( SpriteSlicer2DDemoManager.Instance.inEditor == false )
        {
			SendAnalytics();
			string nextSceneName = LevelLockChecker.NextSceneName();
            asyOp = SceneManager.LoadSceneAsync( nextSceneName );
        }
        else
        {
            asyOp = SceneManager.LoadSceneAsync("Cleared_Editor");
        }
        // The loaded scene stays inactive until SceneMove sets this to true, so the clear
        // animation can play first.
        asyOp.allowSceneActivation = false;
    }

    private IEnumerator vibe()
    {
        yield return new WaitForSecondsRealtime( 0.1f );

        if( 0 == PlayerPrefs.GetInt( "isNoVibe", 0 ) )
        {
            MMVibrationManager.Vibrate();
        }
    }

    public void SceneMoveAnimStart()
    {
        // Kept alive through the load so the animation can carry on in the new scene until
        // SceneMoveAnimFinish destroys it; the physics body and collider are removed so only the
        // tween moves it.
        DontDestroyOnLoad(gameObject);
        Destroy(GetComponent<Rigidbody2D>());
        GetComponent<Collider2D>().enabled = false;
        transform.DOMove(new Vector3(0, 0, 0), 1f);
        SEManager.Instance.Cleared.Play();
    }

    public void SceneMove()
    {
        if(SceneManager.GetActiveScene().name != "Editor")
        {
            AllAdManager.Instance.StageCleared();
        }

        asyOp.allowSceneActivation = true;
    }

    public void SceneMoveAnimFinish()
    {
        Destroy(gameObject);
    }

    public void OpenSoundPlay()
    {
        SEManager.Instance.Open.Play();
    }

    public void SendAnalytics()
    {
        string preSceneName = LevelLockChecker.PreSceneName;
        int level = LevelLockChecker.LevelFromName( preSceneName );

        // Splits the previous level into tens and ones: level 37 sends the event "LevelPer10_1st"
        // with key "3level_id_per10" set to 7.
        int level10 = level / 10;
        int level1 = level % 10;

        try
        {
            string strCustomEventName = level10 + "level_id_per10";
            dict[strCustomEventName] = level1;
            Analytics.CustomEvent( "LevelPer10_1st", dict );
        }
        catch
        {
            Debug.Log( "ステージ名が数字でない error" );
        }
    }
}
