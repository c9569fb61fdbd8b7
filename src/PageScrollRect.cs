using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A horizontal scroll of pages (each child of content is a page, pageWidth apart, the first at
/// -cellX / 2) that settles on the nearest page when the drag ends and lights its mark.
/// </summary>
public class PageScrollRect : ScrollRect {

	public float cellX;
	public float pageWidth;

	public override void OnEndDrag(PointerEventData eventData){
		base.OnEndDrag(eventData);
		int index = Mathf.Clamp(Mathf.RoundToInt(-(content.anchoredPosition.x + cellX / 2f) / pageWidth), 0, content.childCount - 1);
		content.anchoredPosition = new Vector2(-cellX / 2f - index * pageWidth, content.anchoredPosition.y);
		if(SingletonMonoBehaviour<PageMarkManager>.Instance){
			SingletonMonoBehaviour<PageMarkManager>.Instance.ChangeMark(index);
		}
	}
}
