/*
 * Hover and click feedback that tweens the object's scale relative to the scale captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class PointerEnterScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,IPointerClickHandler
{
    Vector3 scale_Original;
    private void Awake()
    {
        // Tweening from this stored base, not the current scale, keeps repeated enters from
        // compounding: a base of 2 always grows to 2.2.
        this.scale_Original = this.transform.localScale;
    }
    public Image image { get { return GetComponent<Image>(); } }

    public void OnPointerEnter(PointerEventData eventData)
	{
        if (SEManager.Instance)
        {
            SEManager.Instance.Cutter.Stop();
        }
        this.transform.DOScale(1.1f*scale_Original,0.2f);
	}
    public void OnPointerClick(PointerEventData eventData)
    {
        this.transform.DOScale(0.95f* scale_Original, 0.1f);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        this.transform.DOScale(scale_Original, 0.2f);
    }
    

}
