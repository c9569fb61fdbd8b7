/*
 * Schedules a ladder of local Android notifications whenever the app is paused. On resume, it
 * decides whether to show a gift canvas, whose button handler grants a hint after a forced
 * interstitial. Pausing clears every pending and displayed notification before queueing eight new
 * ones, so repeated pauses leave one schedule rather than stacking them. Resuming counts returns
 * in backCount and measures real time since preTime, and both reset only when the gift path is
 * reached. A PlayerPrefs counter limits the gift canvas to two showings across sessions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.SimpleAndroidNotifications;
using System;

public class AppStoping : MonoBehaviour {
    [SerializeField] public GameObject GiftCanvas;
    /// <summary>
    /// Read once in Start, so the seven-day notification reports the count as it was at scene
    /// start, not at pause time.
    /// </summary>
    int unplayedStageCount;

    void Start()
    {
        unplayedStageCount = LevelLockChecker.UnplayedStageCount();
    }


    //ローカル通知
    public void SetNotification(string message, int delayTime, int badgeNumber = 1)
    {

    }

    /// <summary>
    /// Realtime of the last gift-path resume; it starts at 0, so until the first reset the measured
    /// gap equals time since startup.
    /// </summary>
    float preTime;
    int backCount = 0;
    /// <summary>
    /// The canvas opens only while the stored giftedCount, read before its increment, is 0 or 1.
    /// </summary>
    const int MAX_GIFT = 2;
   
    void OnApplicationPause(Boolean pauseStatus)
    {
        if (pauseStatus)
        {

            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAllDisplayed();

            string mes = notificationMessage();

            // Delays are in seconds: 86400 is one day, and the later sends use 3, 7, 14, 30, 60,
            // 90 and 180 days.
            Assets.SimpleAndroidNotifications.NotificationManager.Send(
                TimeSpan.FromSeconds(86400),
                "SlashPong!",
                mes,
                new Color(1F, 0.3F, 0.15F),
                NotificationIcon.Bell);
            
            Assets.SimpleAndroidNotifications.NotificationManager.Send(
               TimeSpan.FromSeconds(259200),
               "Hi! I'm SlashPong!",
               mes,
               new Color(1F, 0.3F, 0.15F),
               NotificationIcon.Bell);

            Assets.SimpleAndroidNotifications.NotificationManager.Send(
               TimeSpan.FromSeconds(604800),
                "Let's play SlashPong!",
                "You have more than " + unplayedStageCount + " new stages unplayed!",
                new Color(1.0F, 0.3F, 0.15F),
                NotificationIcon.Bell);

            Assets.SimpleAndroidNotifications.NotificationManager.Send(         // 14日後
               TimeSpan.FromSeconds(1209600),
                "Did you already give up? ",
                "Sorry SlashPong! may be too hard for you...",
                new Color(1.0F, 0.3F, 0.15F),
                NotificationIcon.Bell);

            Assets.SimpleAndroidNotifications.NotificationManager.Send(          // 1 month later
               TimeSpan.FromSeconds(2592000),
               "Nice to meet you!!",
               "Let's play SlashPong!",
               new Color(1.0F, 0.3F, 0.15F),
               NotificationIcon.Bell);

            Assets.SimpleAndroidNotifications.NotificationManager.Send(
               TimeSpan.FromSeconds(5184000),
               "Hi! I'm your Ex-girlfriend",
               "Hi! I'm SlashPong!",
               new Color(1.0F, 0.3F, 0.15F),
               NotificationIcon.Bell);

      
            Assets.SimpleAndroidNotifications.NotificationManager.Send(       // 3ヶ月
               TimeSpan.FromSeconds(7776000),
               "Hi! I'm your Ex-boyfriend",
               "Let's play SlashPong!",
               new Color(1.0F, 0.3F, 0.15F),
               NotificationIcon.Bell);
            
            Assets.SimpleAndroidNotifications.NotificationManager.Send(
               TimeSpan.FromSeconds(15552000),
               "Please, uninstall me ...",
               "Hi! I'm SlashPong!",
               new Color(1.0F, 0.3F, 0.15F),
               NotificationIcon.Bell);



        }
        else
        {
            print("バックグラウンド復帰時 インタースティシャルの確認");

            float diffTime = Time.realtimeSinceStartup - preTime;
            // Resumes caused by the store or an ad overlay return before backCount++, so they
            // never count toward a gift.
            if (SpriteSlicer2DDemoManager.Instance && SpriteSlicer2DDemoManager.Instance.StoreShowing) {
                print("購入中でスルー");
                return;
            }
            if (SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance.IsAdShowing) {
                print("広告が再生中でスルー");
                return;
            }

            backCount++;
            print("backCount : " + backCount + "  diff : " + diffTime);
            // Trace: the first resume sets backCount to 1 and exits; the second proceeds only if
            // more than 90 s passed since preTime; the third proceeds regardless.
            if (backCount == 1)
            {
                print("最初ならなし");
                return;
            }

            if (backCount>2 || diffTime > 90)
            { 
                print("バックグラウンド復帰時 行きます");

                string scene = SceneManager.GetActiveScene().name;
                // Returning here leaves backCount and preTime unchanged, so the next resume
                // outside these scenes passes the test at once.
                if (scene == "Cleared" || scene == "Cleared_Editor")
                {
                    print("クリアシーンなのでなし");
                    return;
                }

                preTime = Time.realtimeSinceStartup;
                backCount = 0;

                // The counter rises on every gift-path resume, even past the limit; a missing key
                // reads as 0, so the first two visits (0 and 1) show the canvas.
                int giftedCount = PlayerPrefs.GetInt("giftedCount");
                PlayerPrefs.SetInt("giftedCount", giftedCount + 1);

                if (giftedCount < MAX_GIFT)
                {

                    if (GiftCanvas)
                    {
                        GiftCanvas.SetActive(true);
                       
                    }
                    else
                    {
                        print("giftCanvasがねえ！");
                    }
                    
                }



            }
        }
    }

    /// <summary>
    /// Forces an interstitial, then grants one hint through HintManager when it exists, otherwise
    /// bumps the stored remainHint; with no saved key the default 1 becomes 2.
    /// </summary>
    public void BackGift()
    {
        SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance.ShowInterstitial_Must(); //インタースティシャル見せてあげるね！
        if (SingletonMonoBehaviour<HintManager>.Instance)
        {
            SingletonMonoBehaviour<HintManager>.Instance.GetHint(1);
        }
        else
        {
            int remainHint = PlayerPrefs.GetInt("remainHint", 1);
            PlayerPrefs.SetInt("remainHint", remainHint + 1);
        }
    }

    /// <summary>
    /// The default label shares the English branch, so any unlisted language gets the English text.
    /// </summary>
    string notificationMessage() {

        string mes = string.Empty;
        switch (Application.systemLanguage)
        {
            default:
            case SystemLanguage.English:
                mes = "New stage unlocked!";
                break;
            case SystemLanguage.Japanese:
                mes = "新しいステージのロックが解除されました！";
                break;
            case SystemLanguage.Arabic:
                mes = "مرحلة جديدة مقفلة!";
                break;
            case SystemLanguage.Spanish:
                mes = "¡Nueva etapa desbloqueada!";
                break;
            case SystemLanguage.German:
                mes = "Neue Bühne freigeschaltet!";
                break;
            case SystemLanguage.French:
                mes = "Nouvelle scène débloquée!";
                break;
            case SystemLanguage.Russian:
                mes = "Новый этап разблокирован!";
                break;
            case SystemLanguage.Korean:
                mes = "새로운 스테이지가 언락되었습니다!";
                break;
            case SystemLanguage.Chinese:
                mes = "新阶段解锁！";
                break;
            case SystemLanguage.ChineseTraditional:
                mes = "新階段解鎖！";
                break;
        }
        return mes;
    }

}
