/*
 * Captures the camera's viewport as a sprite that stays across scenes, then loads Cleared, or
 * Cleared_Editor when InEditor is set. The sprite is scaled to fill the view and given physics
 * components and RodScript. SetVelocityForRigidbody2D moves a transform out and back before the
 * same scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

class goScreenCapture : MonoBehaviour
{
	static GameObject ScreenImage;

    static DG.Tweening.TweenCallback of;

    //Galaxy 換算
	static float camX = Screen.width * Camera.main.rect.width;//2032
	/// <summary>
	/// Static initializers run once, so these sizes and ratios keep the values from the class's
	/// first use.
	/// </summary>
	static float camY = Screen.height * Camera.main.rect.height;//864
	static float xPer =  camX / 1242f;
	static float yPer = camY / 2208f;

	public static bool InEditor= false;


    //ここから元の処理
    public static IEnumerator LoadScreenshot(){
        
        // Waiting for the end of the frame lets ReadPixels read a fully rendered frame. The
        // image.png screenshot is saved separately.
        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot("image.png");

        int x = (int)(camX - 0.2f * xPer);
        int y = (int)(camY - 0.2f * yPer);
        Texture2D texture = new Texture2D(x, y, TextureFormat.RGB24, false);
		
		float leftTopX = (Screen.width - camX)/ 2f;//20
		float leftTopY = (Screen.height - camY)/ 2f;//24

	
        // The read starts at the corner of the centered viewport, moved in by 0.1 times each
        // ratio, and lands at the texture's origin.
        texture.ReadPixels(new Rect(leftTopX+0.1f*xPer, leftTopY+0.1f*yPer, (int)(camX-0.1f*xPer), (int)(camY-0.1f*yPer)), 0, 0);

        //将参数指定的像素颜色应用到纹理当中
        texture.Apply();
       
        //テクスチャーをobject化
        ScreenImage= new GameObject("ScreenImage");
        // Kept across scene loads so that the captured image survives into the cleared scene.
        DontDestroyOnLoad(ScreenImage);
        Rigidbody2D rig2D =ScreenImage.AddComponent<Rigidbody2D>();
        rig2D.isKinematic = true;
        ScreenImage.AddComponent<SpriteRenderer>();

        ScreenImage.GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0f, 0f, x, y), new Vector2(0.5f , 0.5f)); //建立新的Sprite

        //スプライトを拡大
        FillScreen(ScreenImage);

        ScreenImage.GetComponent<SpriteRenderer>().sortingLayerName = "Forward";

        // Add Box Collider 2D component
        ScreenImage.AddComponent<BoxCollider2D>();

        ScreenImage.AddComponent<RodScript>();

        endZoom();
	}

    //RigidBody translation	
	public static void SetVelocityForRigidbody2D(float direction, float distance, Transform tra) {
		Vector2 velocity2;
		// Direction is in degrees, so 90 with distance 2 gives an offset of (0, 2).
		velocity2.x = Mathf.Cos(Mathf.Deg2Rad * direction) * distance;
		velocity2.y = Mathf.Sin(Mathf.Deg2Rad * direction) * distance;

        Vector2 from= tra.position;

        // Moves out in 0.04 s and back to the start in 0.14 s, then loads the cleared scene.
        tra.DOMove(from + velocity2, 0.04f).OnComplete(()=>
        {
            tra.DOMove(from, 0.14f).OnComplete(endZoom);
        });
        
	}

    private static void endZoom()
    {
        if (!InEditor)
        {
            SceneManager.LoadScene("Cleared");
        }
        else
        {
            SceneManager.LoadScene("Cleared_Editor");
        }
    }

	private static void FillScreen(GameObject spObj){
        var sr= spObj.GetComponent<SpriteRenderer>();
		// An orthographic size of 5 gives a view 10 units high. The width follows the captured
		// pixel ratio of camX to camY.
		float unitHeight = Camera.main.orthographicSize * 2;//サイズだけ取最初25?
		float unitWidth = unitHeight / camY * camX;

		float baseX= unitWidth / sr.sprite.bounds.size.x;
		float baseY= unitHeight / sr.sprite.bounds.size.y;
		// Scale is the view size divided by the sprite size, each reduced by 0.1 times the
		// matching ratio.
		spObj.transform.localScale = new Vector3 (
			baseX-0.1f*xPer,
			baseY-0.1f*yPer
			);
		Vector3 Pos = Camera.main.transform.position;
		Pos.z = 0f;
		spObj.transform.position = Pos;
	}
}
