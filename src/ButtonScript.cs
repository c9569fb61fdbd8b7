/*
 * Drives the in-game button bar. On start it hides buttons by level and editor state, shows the
 * stored hint count, and may request a store review once per listed previous scene. Most public
 * methods are button handlers that forward to SpriteSlicer2DDemoManager, and the retry handlers
 * first check FadeManager.isFading so that a retry cannot start during a scene fade. A hint count
 * above 1000 switches the game to unlimited hints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ButtonScript : MonoBehaviour
{

    [SerializeField] Text remainCutText;
    [SerializeField] public Text remainHintText;


    [SerializeField] GameObject button_quit;
    [SerializeField] GameObject button_share;
    [SerializeField] GameObject button_retry;
    [SerializeField] GameObject button_next;
    [SerializeField] public GameObject button_retry_center;
    [SerializeField] GameObject button_hint;
    [SerializeField] GameObject button_skin;
    [SerializeField] GameObject button_shop;
    [SerializeField] GameObject hintsObject;
    [SerializeField] GameObject infinityModeImage;
    [SerializeField] public GameObject reviewPanel;

    [SerializeField] public Transform PopupUIsTra;

    [SerializeField] GameObject skinMenu;

    /// <summary>
    /// Lets ResettWithRotate run its spin and reset only once per instance, because nothing sets it
    /// back to true.
    /// </summary>
    bool isFirst= true;

    private void Start()
    {
        buttonsSetting();
        pleaseReview();
    }

    private void buttonsSetting()
    {
        // Upside-down levels get no hint button, whether or not the editor check below applies.
        if (LevelLockChecker.IsUpsideDown())button_hint.SetActive(false);

        if (remainHintText){
            // Hints default to 1 when never saved. Above 1000 the digits are not written and the
            // infinity image is shown instead.
            int hint= PlayerPrefs.GetInt("remainHint", 1);

            if(hint > 1000){
                infinityMode();
            } else{
                remainHintText.text= string.Empty+hint;
            }
        }

        // In the stage editor the quit, next, hint, skin, share and shop buttons are hidden, but
        // the retry buttons stay.
        if (SpriteSlicer2DDemoManager.Instance.inEditor)
        {
            button_quit.SetActive(false);
            button_next.SetActive(false);
            button_hint.SetActive(false);
            button_skin.SetActive(false);
            button_share.SetActive(false);
            button_shop.SetActive(false);
        }
    }

    void pleaseReview(){
        var preSceneName= LevelLockChecker.PreSceneName;

        // Only these previous-scene names trigger a prompt. The flag key appends the name, for
        // example showedPleaseReview21, so each prompt appears at most once unless PlayerPrefs are
        // cleared.
        if(
            preSceneName == "6"
            || preSceneName == "21"
            || preSceneName == "47"
            || preSceneName == "119"
        ){

            var showed= PlayerPrefs.GetInt("showedPleaseReview"+preSceneName, 0);
            if(showed == 0){
                // The flag is saved before the request, so a failed request is not tried again.
                PlayerPrefs.SetInt("showedPleaseReview"+preSceneName, 1);

                if(ReviewManager.Instance.CanReviewInApp){
                    //最初から使う方法
                    ReviewManager.Instance.RequestReview();
                } else{
                    //Android エミュレータの場合はこちら
                    reviewPanel.SetActive(true);
                }
            }
        }
    }

    public void UpdateText(int possibleCount)
    {
        remainCutText.text = string.Empty + possibleCount;
    }

    public void UpdateHint(int remainHint)
    {
        remainHintText.text = string.Empty + remainHint;

        if(remainHint > 1000){
            infinityMode();
        }
    }

    private void infinityMode()
    {
        SpriteSlicer2DDemoManager.Instance.isHintInfinity = true;
        infinityModeImage.SetActive(true);
    }

    public void CantCutAction()
    {
        if (!SpriteSlicer2DDemoManager.Instance.inEditor)
        {
            button_retry_center.SetActive(true);
        }

        // Stretches the counter to 1.4 and then 0.8 in height and back to normal, 0.2 s for each
        // step and 0.6 s in total.
        Sequence seq = DOTween.Sequence();
        seq.Append(remainCutText.gameObject.transform.DOScale(new Vector3(1.0f, 1.4f), 0.2f));
        seq.Append(remainCutText.gameObject.transform.DOScale(new Vector3(1.0f, 0.8f), 0.2f));
        seq.Append(remainCutText.gameObject.transform.DOScale(Vector2.one, 0.2f));

    }

    public void ShowHint()
    {
        SEManager.Instance.Cutter.Stop();
        SEManager.Instance.ShowHint.Play();

        // Every child whose name equals the active scene's name is shown. If no child matches,
        // nothing appears, though the hint sound still plays.
        foreach (Transform child in hintsObject.transform)
        {
            if (child.name == SceneManager.GetActiveScene().name)
            {
                child.gameObject.SetActive(true);
            }
        }
    }


    public void Reset()
    {
        //Fading中なら何もしないでreturn
        if (FadeManager.Instance.isFading)
        {
            print("今Fadingなのでノーカン");
            return;
        }

        // When a stage editor manager exists, retry is handed to it and the ad check and scene
        // reset below are skipped.
        if (StageEdditorManager.Instance)
        {
            StageEdditorManager.Instance.RetryStage();
            return;
        }

        AllAdManager.Instance.RetryAndInterstitialCheck();
        SpriteSlicer2DDemoManager.Instance.ResetScene();

    }

    public void ResettWithRotate(GameObject restartButton)
    {
        // Time scale is restored on every call, including the repeated calls rejected by the guard
        // below.
        Time.timeScale = 1;

        if (!isFirst)return;
        isFirst = false;
        // FastBeyond360 makes the child spin the full 2000 degrees, about five and a half turns,
        // instead of taking the shortest angle.
        restartButton.transform.GetChild(0).DORotate(new Vector3(0, 0, 2000.0f), 2.0f, RotateMode.FastBeyond360);
        StartCoroutine(WaitAndReset());
    }

    IEnumerator WaitAndReset()
    {
        SEManager.Instance.Makimodoshi.Play();
        // Yields before the fade check, so the reset happens on a later frame than the sound
        // start.
        yield return new WaitForSeconds(0.0f);

        //Fading中なら何もしないでreturn
        if (FadeManager.Instance.isFading)
        {
            print("今Fadingなのでノーカン");
            yield break;
        }

        AllAdManager.Instance.RetryAndInterstitialCheck();
        SpriteSlicer2DDemoManager.Instance.ResetScene();
    }


    //メソッドチェインのをそのまま持ってくるようにメソッド作る
    public void Next()
    {
        SpriteSlicer2DDemoManager.Instance.NextScene();
    }
    public void Next2()
    {
        SpriteSlicer2DDemoManager.Instance.NextScene2();
    }
    public void Back()
    {
        SpriteSlicer2DDemoManager.Instance.BackScene();
    }
    public void Home()
    {
        SpriteSlicer2DDemoManager.Instance.HomeScene();
    }
    public void Hint()
    {
        SpriteSlicer2DDemoManager.Instance.HintButton();
    }


    public void SkinMenuOpen()
    {
        skinMenu.SetActive(true);
        if (SkinChangerManager.Instance)
        {
            SkinChangerManager.Instance.ContentMove();
        }

        SpriteSlicer2DDemoManager.Instance.SkinMenuOpen();
    }
    public void SkinMenuClose()
    {
        skinMenu.SetActive(false);
        SpriteSlicer2DDemoManager.Instance.SkinMenuClose();
    }

    public bool EspCheck_InGame()
    {
        // Returns false after closing an open skin menu, so the caller can treat the press as
        // handled. It returns true when nothing was closed.
        if (skinMenu.activeSelf == true)
        {
            SkinMenuClose();
            return false;
        }
        
        return true;


    }




}
