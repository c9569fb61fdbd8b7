/*
 * Keeps one persistent FadeManager that fades the screen to black, loads a scene by name or index,
 * and fades back in. OnGUI draws a full-screen texture tinted by fadeAlpha while isFading is true.
 * isFading works as a shared lock: a transition requested while it is set is dropped, and
 * ButtonScript checks it before retrying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;//シーン変更

public class FadeManager : SingletonMonoBehaviour<FadeManager>
{

    private Texture2D blackTexture;

    private float fadeAlpha;

    //フェードしている最中かどうか
    [HideInInspector] public bool isFading;


    public void Awake()
    {
        //1つしか無い場合はそのままにして、2つ以上ある場合は破棄して2重に起動するのを避ける
        if (this != SingletonMonoBehaviour<FadeManager>.Instance)
        {
            // Destroy(this) removes only the duplicate component, leaving its GameObject in place.
            Destroy(this);
            return;
        }

        //シーン切り替えをしても存在する
        DontDestroyOnLoad(gameObject);

        //フェードに使います。アホすぎやろ俺
        StartCoroutine(MakeTexture());
    }

    // テクスチャ作成
    private IEnumerator MakeTexture()
    {
        // ReadPixels reads from the current render target, so the texture is built only after the
        // frame has rendered.
        yield return new WaitForEndOfFrame();
        //4,3:テクスチャのフォーマット指定
        blackTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
        blackTexture.ReadPixels(new Rect(0, 0, 1, 1), 0, 0, false);
        // The pixel is white; GUI.color tints it black and its alpha sets the fade.
        blackTexture.SetPixel(0, 0, Color.white);
        blackTexture.Apply();
    }

    public void OnGUI()
    {

        if (!isFading) return;

        GUI.color = new Color(0, 0, 0, fadeAlpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
    }

    public void LoadLevel(string scene, float interval)
    {
        StartCoroutine(TransScene(scene, interval));
    }

    public void LoadLevel(int scene, float interval)
    {
        StartCoroutine(TransScene2(scene, interval));
    }

    // 時間指定ない場合
    public void LoadLevel(string scene)
    {
        // Without an interval each half of the fade lasts 0.5 s, so a full transition takes about
        // 1 s.
        StartCoroutine(TransScene(scene, 0.5f));
    }


    public void LoadLevel(int scene)
    {
        StartCoroutine(TransScene2(scene, 0.5f));
    }

    //フェードイン・アウト
    private IEnumerator TransScene(string scene, float interval)
    {
        // Audio volume and the Roll sound are reset even when the fade is rejected below.
        // TransScene2 does neither.
        AudioListener.volume = 1.0f;
        SEManager.Instance.Roll.Stop();

        //Fading中なら何もしないでreturn
        if (FadeManager.Instance.isFading)
        {
            print("今Fadingだからダメ");
            yield break;
        }

        //黒くしていく
        isFading = true;
        float time = 0f;
        // Alpha rises from 0 to 1, which at 60 fps and 0.5 s takes about 30 frames. The loop ends
        // once time passes interval, so the last alpha may fall just short of 1.
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }

        // This object survives the load, so the same coroutine goes on to fade the new scene in.
        SceneManager.LoadScene(scene);

        //暗くしていく
        time = 0f;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }

        // The flag is cleared only after the fade-in, so retries and new transitions stay blocked
        // for the whole transition.
        isFading = false;
    }



    //フェードイン・アウト
    private IEnumerator TransScene2(int scene, float interval)
    {
        //Fading中なら何もしないでreturn
        if (FadeManager.Instance.isFading)
        {
            print("今Fadingだからダメ");
            yield break;
        }

        //黒くしていく
        isFading = true;
        float time = 0f;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }

        SceneManager.LoadScene(scene);

        //暗くしていく
        time = 0f;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }

        isFading = false;
    }
}
