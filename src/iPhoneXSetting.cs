/*
 * On screens more than 1.8 times taller than wide, it scales the optional logo to 1.5 and moves
 * each listed object 30 units left in local position.
 */
using UnityEngine;

public class iPhoneXSetting : MonoBehaviour {

    [SerializeField]
    private GameObject logo;
    [SerializeField]
    private GameObject[] SlideObjs;

	void Start () 
    {
        float width = Screen.width;
        float height = Screen.height;
        var ratio = height / width;
        // For example, 1125x2436 gives 2.17 and applies the changes, while 1080x1920 gives 1.78
        // and skips them.
        if(ratio > 1.8f)
        {
            if (logo)
            {
                logo.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            }

            foreach (GameObject slideObj in SlideObjs)
            {
                var pos = slideObj.GetComponent<RectTransform>().localPosition;
                slideObj.GetComponent<RectTransform>().localPosition = new Vector3(pos.x - 30f ,pos.y ,pos.z);
            }
        }
    }
}
