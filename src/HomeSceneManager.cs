/*
 * Destroys any leftover "Ball_Colorful" object on entering the scene, then loads the MoPub banner.
 */
using UnityEngine;

public class HomeSceneManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//ゲームシーンの背景のボールが入ってしまうので、あらかじめ消しておく
		GameObject ball = GameObject.Find("Ball_Colorful");
		if( ball ){
			Destroy(ball);
		}

		MoPubAdManager.Instance.BannerLoad();
	}
	
}
