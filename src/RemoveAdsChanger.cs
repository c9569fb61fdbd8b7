/*
 * Shows one localized remove-ads object chosen by system language: Japanese, Korean, simplified
 * Chinese and traditional Chinese get their own object, and every other language gets EN. EN is
 * hidden first, so only the fallback branch turns it back on.
 */
using UnityEngine;

public class RemoveAdsChanger : MonoBehaviour {

	[SerializeField]
	private GameObject JP;
	[SerializeField]
	private GameObject EN;
	[SerializeField]
	private GameObject KR;
	[SerializeField]
	private GameObject CN_Simplified;
	[SerializeField]
	private GameObject CN_Traditional;
	// Use this for initialization
	void Start ()
	{
		EN.SetActive (false);

		if( Application.systemLanguage == SystemLanguage.Japanese ){
			JP.SetActive (true);
		}else if( Application.systemLanguage == SystemLanguage.Korean ){
			KR.SetActive (true);
		}else if( Application.systemLanguage == SystemLanguage.ChineseSimplified ){ 
			CN_Simplified.SetActive(true);
		}else if( Application.systemLanguage == SystemLanguage.ChineseTraditional ){ 
			CN_Traditional.SetActive(true);
		}else{
			EN.SetActive (true);
		}
	}

}
