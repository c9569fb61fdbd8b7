/*
 * Builds share text for the game and passes it, with an image path, to SocialConnector.Share from
 * coroutines that the public underscore methods start. Share and ShareForEdit capture the screen
 * into image.png, ShareForTitle writes the toplast texture there instead, and ShareForCleared
 * reuses the image already stored. Most share paths hide the ad banner and show it again through
 * AllAdManager when that manager exists. Awake publishes the component as the static Instance, so
 * other code reaches the most recently awakened copy.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace SocialConnector
{
    public class SocialC : MonoBehaviour
    {

        /// <summary>
        /// ShareForTitle encodes this texture to PNG, so it must be assigned for that path to work.
        /// </summary>
        [SerializeField]
        Texture2D toplast;

        public static SocialC Instance;
        string text;
        string URL;
        // Use this for initialization
        void Start()
        {
        }
        /// <summary>
        /// Full path of the shared image, which every share call passes on.
        /// </summary>
        private string imagePath
        {
            get
            {
                return Application.persistentDataPath + "/image.png";
            }
        }
        void Awake()
        {
            Instance = this;
        }
        public void _share()
        {
            StartCoroutine(Share());
        }
        public void _shareForTitle()
        {
            StartCoroutine(ShareForTitle());
        }
        public void _shareForCleared()
        {
            StartCoroutine(ShareForCleared());
        }


        public void _shareForEdit(bool isCleared)
        {
            StartCoroutine(ShareForEdit(isCleared));
        }

        public IEnumerator Share()
        {
            adHide();
            // Unity takes the capture at the end of the frame, which is why the wait below comes
            // before sharing.
            ScreenCapture.CaptureScreenshot("image.png");
            yield return new WaitForEndOfFrame();

            adShow();
            // The message stays empty for languages other than English and Japanese, so the text
            // then begins with the hashtag line.
            string message = "";
            if (Application.systemLanguage == SystemLanguage.English)
            {
                message = "I love Slash Pong!";
            }
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                message = "すらぽん！をプレイしてるよ ";
            }
            text = message + "\n #SlashPong\n [Android] https://android.example/slashpong \n [iOS] https://ios.example/slashpong ";
            print("shareする");
            // A realtime wait, so the one-second delay still passes when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(1);
            SocialConnector.Share(text, URL, imagePath);
        }

        public IEnumerator ShareForCleared()
        {
            adHide();
            // Nothing is captured here, so the image shared is whatever was last written to
            // imagePath.
            text = "Stage" + LevelLockChecker.PreSceneName + " #SlashPong \n  [iOS] https://ios.example/slashpong \n [Android] https://android.example/slashpong ";
            print(text);
            yield return new WaitForSeconds(0);

            SocialConnector.Share(text, URL, imagePath);
            adShow();
        }

        public IEnumerator ShareForEdit(bool isCleared){
			
            adHide();
            // A cleared stage skips the capture and shares the image already on disk.
            if (isCleared == false)
            {
                ScreenCapture.CaptureScreenshot("image.png");
                yield return new WaitForEndOfFrame();
            }
            if (UserStageManager.Instance)
            {
                string cid = UserStageManager.Instance.CurrentStageID;
                bool release = UserStageManager.Instance.CurrentIsReleased;
                // The stage ID is included only when it is non-empty and the stage is released;
                // otherwise the plain tag text is used, just as when no UserStageManager exists.
                if (cid.Length != 0 && release == true)
                {
                    text = "STAGE ID : " + cid + "\n #SlashPong\n [Android] https://android.example/slashpong \n [iOS] https://ios.example/slashpong ";
                }
                else
                {
                    text = "#SlashPong\n [Android] https://android.example/slashpong \n [iOS] https://ios.example/slashpong ";
                }
            }
            else
            {
                text = "#SlashPong\n [Android] https://android.example/slashpong \n [iOS] https://ios.example/slashpong ";
            }
            print(text);
            yield return new WaitForSeconds(0);

            SocialConnector.Share(text, URL, imagePath);
            adShow();
            
		}

        public IEnumerator ShareForTitle()
        {
            // Title shares use the fixed toplast picture instead of a screenshot and overwrite
            // image.png with it.
            byte[] tex2dBytes = toplast.EncodeToPNG();
            File.WriteAllBytes(imagePath, tex2dBytes);
            yield return new WaitForEndOfFrame();
            string message = "";
            if (Application.systemLanguage == SystemLanguage.English)
            {
                message = "I love Slash Pong!";
            }
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                message = "すらぽん！をプレイしてるよ ";
            }
            text = message + "\n #SlashPong\n [Android] https://android.example/slashpong \n [iOS] https://ios.example/slashpong ";
            yield return new WaitForSeconds(0);
            // This coroutine starts before Share, so the flag is set and the scene reloads two
            // seconds after the share call.
            StartCoroutine(waitAndUnlock());

            SocialConnector.Share(text, URL, imagePath);

        }

        IEnumerator waitAndUnlock(){
            yield return new WaitForSeconds(2);

            // Records that the player has shared, then restarts the current scene.
            PlayerPrefs.SetInt("shared",1);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        void adHide()
        {
            // Unity's object truth test skips the call when no live ad manager instance exists.
            if (AllAdManager.Instance)
            {
                AllAdManager.Instance.HideBanner();
            }
        }
        void adShow()
        {
            if (AllAdManager.Instance)
            {
                AllAdManager.Instance.ShowBanner();
            }
        }

    }
}
