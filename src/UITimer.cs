/*
 * Popup shows the panel with a full fill. CountDownStart tweens the fill from 1 to 0 over 9
 * seconds with DOTween and hides the panel when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITimer : MonoBehaviour
{
    [SerializeField]
    UnityEngine.UI.ProceduralImage.ProceduralImage countImage;


    public void Popup()
    {
        countImage.fillAmount = 1;
        this.gameObject.SetActive(true);
    }

    public void CountDownStart()
    {
        countImage.fillAmount = 1;
        DG.Tweening.DOTween.To(
            () => countImage.fillAmount,
            x => countImage.fillAmount = x,
            0,
            9
        ).OnComplete(CloseAlert);
    }

    public void CloseAlert()
    {
        this.gameObject.SetActive(false);
    }
}
