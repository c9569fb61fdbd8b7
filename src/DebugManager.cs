/*
 * Debug buttons that change saved progress and then reload the current scene so that it reads the
 * new PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DebugManager : MonoBehaviour
{
    public void PrefDel()
    {
        PlayerPrefs.DeleteAll();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void PrefSet()
    {
        // Writes 108 keys, status1_1 through status18_6, each set to 1.
        for(int i = 1; i < 19; i++)
        {
            for(int j = 1; j < 7; j++)
            {
                PlayerPrefs.SetInt("status" + i + "_" + j, 1);
            }
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void PrefSet2(){
        LevelLockChecker.UnlockAllStages();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
