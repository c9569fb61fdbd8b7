using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Lets the user drag the screenshot panel. While the pointer is over it, the panel follows the
/// mouse with the offset taken on enter. Moving it past -30 on x or below 100 on y in anchored
/// position closes the panel. A tap shares only when no close is running.
/// </summary>
public class ScShoBack : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	private Vector2 pointerPosition;
    private bool onMouse;
    private Vector2 firstTouchPosiDif = Vector2.zero;
    
	void Update ()
    {
        if(onMouse)
        {
            pointerPosition = Input.mousePosition;
            transform.position = pointerPosition + firstTouchPosiDif;
            if(GetComponent<RectTransform>().anchoredPosition.x > -30 || GetComponent<RectTransform>().anchoredPosition.y < 100)
            {
                CanvasScreenShot.Instance.Close();
            }
        }
    }

    public void ScShoButtonClicked()
    {
        if(CanvasScreenShot.Instance.IsClosing == false)
        {
            SocialConnector.SocialC.Instance._shareForCleared();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        onMouse = true;
        // Keeps the offset so the panel does not jump to centre on the cursor when a drag begins.
        firstTouchPosiDif = (Vector2)(transform.position - Input.mousePosition);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onMouse = false;
    }
}
