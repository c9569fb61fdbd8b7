/*
 * Keeps one screenshot panel alive across scenes and restarts recording each time a new copy
 * wakes. ChangeScSho waits three seconds, then shows the sprite and tweens the panel to its open
 * pose. Close tweens it back and keeps IsClosing true until the rotation tween finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CanvasScreenShot : MonoBehaviour
{
    public static CanvasScreenShot Instance;
    [SerializeField]
    private Image scShoImage;
    [SerializeField]
    private Transform
        scshoBackTra,
        opendTra,
        closedTra;
    [SerializeField]
    private GameObject buttonClose;

    [HideInInspector]
    public bool IsClosing;

    void Awake()
    {
        // A later duplicate hands the recording restart to the surviving instance before
        // destroying itself, so each scene load with this object still restarts recording.
        if (Instance)
        {
            Instance.StartCoroutine(Instance.stopStartRecord());
            Destroy(gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            StartCoroutine(stopStartRecord());
        }
    }

    public void ChangeScSho(Sprite sp)
    {
        StartCoroutine(changeScSho(sp));
    }

    private IEnumerator changeScSho(Sprite sp)
    {
        // Real-time wait, so the delay still passes while Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(3);
        buttonClose.SetActive(true);
        scShoImage.sprite = sp;
        scshoBackTra.DOMove(opendTra.position, 0.5f);
        scshoBackTra.DORotate(opendTra.rotation.eulerAngles, 0.5f);
    }

    public void Close()
    {
        IsClosing = true;
        buttonClose.SetActive(false);
        scshoBackTra.DOMove(closedTra.position, 0.5f);
        scshoBackTra.DORotate(closedTra.rotation.eulerAngles, 0.5f).OnComplete(()=> 
        {
            IsClosing = false;
        });
    }

    private IEnumerator stopStartRecord()
    {
        if(Everyplay.IsRecording())
        {
            // Calls StopRecording once per frame until IsRecording reports false, and only then
            // starts a new recording.
            while (true)
            {
                Everyplay.StopRecording();
                if(Everyplay.IsRecording() == false)
                {
                    break;
                }
                yield return null;
            }
        }
        Everyplay.StartRecording();
    }
}
