/*
 * A ScrollRect that passes a drag on through DoParentEventSystemHandler when the drag starts along
 * an axis this rect doesn't scroll, letting nested scroll views hand cross-axis drags outward. The
 * choice is made once in OnBeginDrag and held in routeToParent until OnEndDrag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class NestedScrollRect : ScrollRect
{
    bool routeToParent = false;

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        transform.DoParentEventSystemHandler<IInitializePotentialDragHandler>(x => x.OnInitializePotentialDrag(eventData));
        base.OnInitializePotentialDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (routeToParent)
        {
            transform.DoParentEventSystemHandler<IDragHandler>(x => x.OnDrag(eventData));
        }
        else
        {
            base.OnDrag(eventData);
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Only the first delta decides: with horizontal off, a delta of (5, 2) routes outward,
        // while equal magnitudes stay here.
        if (!horizontal && Math.Abs(eventData.delta.x) > Math.Abs(eventData.delta.y))
            routeToParent = true;
        else if (!vertical && Math.Abs(eventData.delta.x) < Math.Abs(eventData.delta.y))
            routeToParent = true;
        else
            routeToParent = false;

        if (routeToParent)
        {
            transform.DoParentEventSystemHandler<IBeginDragHandler>(x => x.OnBeginDrag(eventData));
        }
        else
        {
            base.OnBeginDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (routeToParent)
        {
            transform.DoParentEventSystemHandler<IEndDragHandler>(x => x.OnEndDrag(eventData));
        }
        else
            base.OnEndDrag(eventData);

        // Cleared so the next gesture decides afresh.
        routeToParent = false;

    }
    
    
}
