/*
 * Two settings buttons flip stored BGM and SE flags in PlayerPrefs, recolour their images, call
 * the matching sound manager, and save immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerSetting : MonoBehaviour {

	[SerializeField] private GameObject bgm;
	[SerializeField] private GameObject se;

	private Color clearedColor;

	// Use this for initialization
	void Start () {


        string htmlColor = "#" + "FDCD43";
        // The parsed colour is applied only when a toggle switches its flag back to 0.
        ColorUtility.TryParseHtmlString(htmlColor, out clearedColor);

        // A missing key reads as 0 and leaves the image as authored; only a nonzero flag paints it
        // white at start.
        int isBGM = PlayerPrefs.GetInt("isEnabledBGM");
        if (isBGM != 0) bgm.GetComponent<Image>().color = Color.white;
        int isSE = PlayerPrefs.GetInt("isEnabledSE");
        if (isSE != 0) se.GetComponent<Image>().color = Color.white;

    }

	/// <summary>
	/// Each press flips the stored flag between 0 and 1 and saves at once, so the state persists
	/// even if the app is killed afterwards.
	/// </summary>
	public void BGMButton(){
		int isBGM = PlayerPrefs.GetInt("isEnabledBGM");
		if( isBGM == 0 ){
			bgm.GetComponent<Image>().color = Color.white;
			PlayerPrefs.SetInt("isEnabledBGM",1);

			MainSoundScript.Instance.SoundOff();
		}else{
            bgm.GetComponent<Image>().color = clearedColor;
            PlayerPrefs.SetInt("isEnabledBGM",0);

			MainSoundScript.Instance.SoundOn();
		}
        PlayerPrefs.Save();
	}

	public void SEButton(){
		int isSE = PlayerPrefs.GetInt("isEnabledSE");
		if( isSE == 0 ){
			se.GetComponent<Image>().color = Color.white; 
			PlayerPrefs.SetInt("isEnabledSE",1);

			SEManager.Instance.SoundOff();
		}else{
            se.GetComponent<Image>().color = clearedColor; 
			PlayerPrefs.SetInt("isEnabledSE",0);

			SEManager.Instance.SoundOn();
		}
        PlayerPrefs.Save();
    }

	public void RateButton(){

	}

	public void MoreAppButton(){
	}

	public void ShareButton(){

	}

}
