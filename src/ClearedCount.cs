/*
 * Writes the cleared count over twice LastLevel into this object's Text, for example "7/40".
 */
using UnityEngine;

public class ClearedCount : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
		GetComponent<UnityEngine.UI.Text>().text = LevelLockChecker.ClearedCount() + "/" + LevelLockChecker.LastLevel*2;
    }

}
