/*
 * Shows a stage label in this Text: the saved preStageIndex after a cleared scene, else the active
 * scene name, with underscores turned into hyphens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageIndex : MonoBehaviour {
	
	void Start () {

		if(SpriteSlicer2DDemoManager.Instance.isClearedScene){

			gameObject.GetComponent<Text>().text = PlayerPrefs.GetString("preStageIndex").Replace("_","-");
			return;
		}else{
			gameObject.GetComponent<Text>().text = SceneManager.GetActiveScene().name.Replace("_","-");
		}


	}//start
}
