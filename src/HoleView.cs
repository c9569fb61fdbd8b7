/*
 * Drives a hole effect in a shared material: each frame the object's local z is written to the
 * shader's "_Radius", and a DOTween move of z to 1 over duration, shaped by the custom curve,
 * grows the hole. When "camPosiData" is 1 the object jumps to z = 1 and stops taking raycasts at
 * once; otherwise raycasts stop one second after the tween starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HoleView : MonoBehaviour {
    [SerializeField]
    private Material material;

    [SerializeField]
    private float duration;

	[SerializeField]
	private AnimationCurve customEasing;

    private bool isHole1 = true;

	private Tweener tweener;

	private void HandleEaseFunction(float time, float duration,float overshootOrAmplitude, float period)
	{
	}

	private void OnEnable()
	{
		int data = PlayerPrefs.GetInt("camPosiData", 0);
		//スキップ用データがある場合はだめ
		if( data == 1 ){
			transform.localPosition = new Vector3(0,0, 1);

			if( GetComponent<Image>() ){
				GetComponent<Image>().raycastTarget = false;
			}

			return;
		}

		tweener = transform.DOLocalMoveZ(1, duration).SetEase(customEasing);

		//レイを受けてるトリガーは前に移動した最初にoffに
		StartCoroutine (waitTargetOff ());
	}

	IEnumerator waitTargetOff()
	{
		yield return new WaitForSeconds (1);

		if( GetComponent<Image>() ){
			GetComponent<Image>().raycastTarget = false;
		}
	}


    // Update is called once per frame
    void Update () {
        SetHole(transform.localPosition.z);
    }


	/// <summary>
	/// Resets z to 0 and restarts the tween; Kill(false) leaves the old tween where it is instead
	/// of jumping it to its end.
	/// </summary>
	public void Retry()
	{
		//元に戻す
		transform.localPosition = Vector3.zero;

		//元のアニメーションはキルする
		tweener.Kill(false);

		//もう一度アニメーションをかける
		tweener = transform.DOLocalMoveZ(1, duration).SetEase(customEasing);
	}

    // シェーダーに設定値を反映させる
    public void SetHole(float radius)
    {
        material.SetFloat("_Radius", radius);
    }
    public void SetHole(Vector2 pos, float radius)
    {
        // Converts a pixel position to 0–1 viewport values: (540, 960) on a 1080×1920 screen gives
        // (0.5, 0.5).
        Vector2 viewportPosition = new Vector2((pos.x / Screen.width), (pos.y / Screen.height));
        material.SetFloat("_HoleX"  , viewportPosition.x);
        material.SetFloat("_HoleY"  , viewportPosition.y);
        material.SetFloat("_Radius" , radius);
        material.SetFloat("_ScreenW", Screen.width);
        material.SetFloat("_ScreenH", Screen.height);
    }

}
