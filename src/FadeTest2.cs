/*
 * Wraps a Fade component. Game scenes start with a 0.1 s FadeOut, and a scene loads only inside
 * the callback passed to a 1 s FadeIn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeTest2 : MonoBehaviour
{

    public static FadeTest2 Instance;

    [SerializeField] private Fade fade;

    [SerializeField] private bool isGameScene;



    private void Awake()
    {
        Instance= this;

        if (isGameScene)
        {
            fade.FadeOut(0.1f);
        }

    }

    public void FadeOutAndLoadScene(string name){
         fade.FadeIn(1.0f, () =>
        {
            SceneManager.LoadScene(name);

        });
    }

    public void OnClick(){

        fade.FadeIn(1.0f, () =>
        {
            fade.FadeOut(1.0f);
        });
    }
}
