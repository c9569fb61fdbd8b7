using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The skin menu's vertical scroll: one button a page, content y = page index * pageHeight.
/// </summary>
public class PageScrollRect_Item : ScrollRect
{
    // Height of one page: a button plus the gap below it.
    public float pageHeight = 200f;

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        StopMovement();
        // Snaps to the nearest page; past either end, to the first or last.
        Vector2 pos = content.anchoredPosition;
        pos.y = Mathf.Clamp(Mathf.RoundToInt(pos.y / pageHeight), 0, content.childCount - 1) * pageHeight;
        content.anchoredPosition = pos;
    }
}
