using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleLoading : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Loads Home asynchronously, so the title scene stays visible while it loads.
        SceneManager.LoadSceneAsync("Home");
    }
}
