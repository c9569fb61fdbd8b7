/*
 * Loads a scene by name, either directly or through TransitionerManager, playing the click sound
 * first when SEManager exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour {

	public void LoadScene (string sceneName) {
		if( SEManager.Instance ){
			SEManager.Instance.Click.Play();			
		}
        SceneManager.LoadScene(sceneName);
	}

	public void LoadSceneWithTransition (string sceneName) {
		if( SEManager.Instance ){
			SEManager.Instance.Click.Play();			
		}
		SingletonMonoBehaviour<TransitionerManager>.Instance.SceneLoad(sceneName);
	}
}
