using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The stage's goal. The first ball that reaches it clears the stage: it records the clear and
/// shows the clear ball, which carries the player on to the next stage.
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
        }
    }
}
