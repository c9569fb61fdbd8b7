using UnityEngine;

// Keeps the camera at a fixed aspect (width:height) by shrinking its viewport rect;
// d is the share of the spare screen height put below the picture (0.5 would centre it).
public class AspectCamera : MonoBehaviour
{
    public Vector2 aspect = new Vector2( 9, 16 );
    public float d = 0.5f;

    void Update()
    {
        var cam = GetComponent<Camera>();
        float target = aspect.x / aspect.y;
        float scale = ( (float)Screen.width / Screen.height ) / target;
        if( scale < 1 )
        {
            cam.rect = new Rect( 0, ( 1 - scale ) * d, 1, scale );
        }
        else
        {
            cam.rect = new Rect( ( 1 - 1 / scale ) / 2, 0, 1 / scale, 1 );
        }
    }
}
