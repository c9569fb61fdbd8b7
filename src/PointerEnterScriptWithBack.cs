/*
 * Grows the object by 10% on hover and shrinks it back on exit, and also one second after every
 * enter even if the pointer stays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class PointerEnterScriptWithBack : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// The base comes from the inspector rather than the transform, and the hover scale forces z to
    /// 1.
    /// </summary>
    [SerializeField] Vector3 originalScale;

    public Image image { get { return GetComponent<Image>(); } }

	public void OnPointerEnter(PointerEventData eventData)
	{
        this.transform.DOScale(new Vector3(originalScale.x * 1.1f, originalScale.y * 1.1f, 1), 0.2f);
        DOVirtual.DelayedCall(1, () => { 
            back();
        });
	}

    void back()
    {
        this.transform.DOScale(originalScale, 0.2f);
    }

    public void OnPointerExit(PointerEventData eventData)
	{
		this.transform.DOScale(originalScale, 0.2f);
	}

}
