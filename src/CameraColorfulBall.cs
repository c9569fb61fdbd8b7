/*
 * Adjusts the camera it sits on at start: outside the editor mode it turns the view 180 degrees
 * when the stored upside-down flag is 1, and on screens more than 1.8 times taller than wide it
 * applies a tall-screen setting.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraColorfulBall : MonoBehaviour
{
    void Start()
    {
        if (SpriteSlicer2DDemoManager.Instance && !SpriteSlicer2DDemoManager.Instance.inEditor)
        {
            int isUpSideDown = PlayerPrefs.GetInt( "upsideDown", 0 );
            if( isUpSideDown == 1 )
            {
                transform.Rotate( 0, 0, 180 );
            }
        }

        float width = Screen.width;
        float height = Screen.height;
        // For example, 1080x2340 gives about 2.17 and takes the tall-screen branch, while
        // 1080x1920 gives 1.78 and keeps the default size.
        var ratio = height / width;
        if (ratio > 1.8f)
        {
            iPhoneXSetting();
        }
    }

    private void iPhoneXSetting()
    {
        if( SceneManager.GetActiveScene().name == "Editor" )
        {
            var cam = gameObject.AddComponent<AspectCamera>();
            cam.aspect.x = 9;
            cam.aspect.y = 16;
            cam.d = 0.2f;
        }
        else
        {
            GetComponent<Camera>().orthographicSize = 43;
        }
    }
}
