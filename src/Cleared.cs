/*
 * Sets up the cleared screen: it publishes itself as Instance, resets time scale to 1 on start and
 * plays sound 3 through MainSoundScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cleared : MonoBehaviour
{

    public static Cleared Instance;

    [SerializeField] Image scShoImage;


    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1.0f;
        playClearedBgm();
    }

    private void playClearedBgm()
    {
        MainSoundScript.Instance.Play(3);
    }

    void recStop(){
    }
}
