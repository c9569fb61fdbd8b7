/*
 * Starts loading Home in the background on Start with activation held back. When MoveCutStartUnder
 * is called, it plays the first BGM, slides cutStartUnder to position2's height and then releases
 * the held scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class StartSceneManager : MonoBehaviour
{	
	public static StartSceneManager Instance;

	[SerializeField] GameObject cutStartUnder;
	[SerializeField] GameObject position1;
	[SerializeField] GameObject position2;

	AsyncOperation loadRequest;

	void Awake(){
		Instance = this;
	}

	void Start()
	{
	MainSoundScript.Instance.AS.Stop();
	//Homeシーンを事前にロードして置く
	loadRequest = SceneManager.LoadSceneAsync("Home");
    loadRequest.allowSceneActivation = false;
	}

	public void MoveCutStartUnder(){
	MainSoundScript.Instance.AS.clip = MainSoundScript.Instance.BGMS[0];
	MainSoundScript.Instance.AS.Play();

	StartCoroutine(moveCutStartUnder());
	}

	IEnumerator moveCutStartUnder(){
		yield return new WaitForSeconds(1);
		cutStartUnder.transform.DOMoveY(position2.transform.position.y,2f).SetEase(Ease.InOutQuint);
		// Activation is released 1.8 seconds into the 2-second slide; if loading is still under
		// way, the scene switches once it finishes.
		yield return new WaitForSeconds(1.8f);
		homeScene();
	}



	void homeScene(){
	//移行遅延解除
	loadRequest.allowSceneActivation = true;
	}



}
