using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The stage's goal. The first ball that reaches it clears the stage: it records the clear and
/// shows the clear ball, which carries the player on to the next stage. The clear's screenshot is
/// what the screenshot panel shows and the cleared stage's share sends.
/// </summary>
public class Goal : MonoBehaviour
{
    [SerializeField]
    private GameObject colorfulBall;

    private bool isCleared;

    /// <summary>
    /// Only objects named exactly "Ball_A" or "Ball_B" clear the stage, as with UnderEdge.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (isCleared) return;
        if (coll.gameObject.name == "Ball_B" || coll.gameObject.name == "Ball_A")
        {
            isCleared = true;
            string sceneName = SceneManager.GetActiveScene().name;
            LevelLockChecker.PreSceneName = sceneName;
            // Stages played in the editor are not recorded.
            if (!SpriteSlicer2DDemoManager.Instance.inEditor)
            {
                // The upside-down world keeps its own status keys, as StatusFromLevel reads them.
                if (LevelLockChecker.IsUpsideDown()) sceneName += "_UpsideDown";
                PlayerPrefs.SetInt("status" + sceneName, (int)Message.StatusSave.MissionStatus.Cleared);
            }
            colorfulBall.SetActive(true);
            StartCoroutine(capture(SpriteSlicer2DDemoManager.Instance.inEditor));
        }
    }

    /// <summary>
    /// Writes image.png at the end of the clear's frame. Outside the editor the screen also goes to
    /// the screenshot panel, which slides it in over the next stage; Cleared_Editor has its own Share.
    /// </summary>
    private IEnumerator capture(bool inEditor)
    {
        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot("image.png");
        if (inEditor) yield break;
        Rect screen = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(screen, 0, 0);
        texture.Apply();
        CanvasScreenShot.Instance.ChangeScSho(Sprite.Create(texture, screen, new Vector2(0.5f, 0.5f)));
    }
}
