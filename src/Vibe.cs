/*
 * A vibration toggle stored as "isNoVibe": 1 means off and hides the mark, and 0 means on. The
 * button switches between the two. Start acts only when the value is off and otherwise leaves the
 * mark as the scene has it.
 */
using UnityEngine;

public class Vibe : MonoBehaviour
{
    [SerializeField]
    private GameObject vibeMark;

    private void Start()
    {
        if (PlayerPrefs.GetInt("isNoVibe", 0) == 1)
        {
            dontVibe();
        }
    }

    public void VibeButton()
    {
        if (PlayerPrefs.GetInt("isNoVibe", 0) == 0)
        {
            dontVibe();
        }
        else
        {
            vibe();
        }
    }

    private void vibe()
    {
        PlayerPrefs.SetInt("isNoVibe",0);
        vibeMark.SetActive(true);
    }

    private void dontVibe()
    {
        PlayerPrefs.SetInt("isNoVibe", 1);
        vibeMark.SetActive(false);
    }
}
