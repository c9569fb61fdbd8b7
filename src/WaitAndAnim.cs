/*
 * When the object starts, activates its first child after waitTime seconds of real time, which
 * slowed timeScale does not delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitAndAnim : MonoBehaviour
{
    [SerializeField]
    float waitTime;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(waitAndShow());
    }

    IEnumerator waitAndShow()
    {
        yield return new WaitForSecondsRealtime(waitTime);
        transform.GetChild(0).gameObject.SetActive(true);
    }
}
