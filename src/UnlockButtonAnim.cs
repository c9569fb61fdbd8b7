/*
 * Pulses the object without end: it shrinks to 0.98 over 0.6 s, grows to 1.1 over 0.8 s, then
 * starts again through a zero-length tween.
 */
using UnityEngine;
using DG.Tweening;

public class UnlockButtonAnim : MonoBehaviour {

    private Vector3
        targetMaxSize = new Vector3(1.1f, 1.1f, 1),
        targetMinSize = new Vector3(0.98f, 0.98f, 1);

    void Start () {
        shrink();
    }

    private void shrink()
    {
        transform.DOScale(targetMinSize, 0.6f).OnComplete(expand);
    }

    private void expand()
    {
        transform.DOScale(targetMaxSize, 0.8f).OnComplete(()=> {
            transform.DOScale(targetMaxSize, 0f).OnComplete(shrink);
        });
    }
}
