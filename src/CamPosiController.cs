/*
 * Places the main camera at one anchor from a serialized list of transforms, either tweened by
 * DOTween over changeSpeed seconds with the set ease, or at once. At Start, a stored "camPosiData"
 * of 1 puts the camera at anchor 1 and is reset to 0, so it takes effect only once; otherwise the
 * camera starts at anchor 0.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CamPosiController : MonoBehaviour {

	[SerializeField]
	List<Transform> CamPosiTras;

	int currentCamPosiIndex;
	[SerializeField]
	float changeSpeed = 1;

	[SerializeField]
	private Ease ease;


	// Use this for initialization
	void Start () {

		int data = PlayerPrefs.GetInt("camPosiData", 0);
		if( data == 1 ){
			ChangeCamPosi_NoAnim(1);
			PlayerPrefs.SetInt("camPosiData", 0);
		}else{
			ChangeCamPosi_NoAnim(0);
		}
	}


	public void ChangeCamPosi(int targetIndex)
	{
		SEManager.Instance.Button.Play();

		currentCamPosiIndex = targetIndex;
		Camera.main.transform.DOMove(CamPosiTras[currentCamPosiIndex].position, changeSpeed).SetEase(ease);
	}

	public void ChangeCamPosi_NoAnim(int targetIndex)
	{		
		currentCamPosiIndex = targetIndex;
		Camera.main.transform.position = CamPosiTras[currentCamPosiIndex].position;
	}

	public void ChangeCamPosi_InEdditor()
	{		
		currentCamPosiIndex++;

		// Wraps past the end, so with three anchors index 2 steps back to 0.
		if(currentCamPosiIndex >= CamPosiTras.Count){
			currentCamPosiIndex = 0;
		}
		Camera.main.transform.position = CamPosiTras[currentCamPosiIndex].position;
	}

}
