/*
 * Replaces the default English logo with the one matching the device's system language when Start
 * runs. Arabic, Spanish, German, Russian, Korean and both Chinese scripts hide the English logo
 * and show their own. English, Japanese, French and every language not listed leave the logos as
 * set in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoChanger : MonoBehaviour {
	[SerializeField]
	GameObject logo_eng;
	[SerializeField]
	GameObject logo_ara;
	[SerializeField]
	GameObject logo_chi_sim;
	[SerializeField]
	GameObject logo_chi_tra;
	[SerializeField]
	GameObject logo_ger;
	[SerializeField]
	GameObject logo_kor;
	[SerializeField]
	GameObject logo_rus;
	[SerializeField]
	GameObject logo_spa;

	// Use this for initialization
	void Start () {
		logoChange();		
	}

	void logoChange()
	{
		SystemLanguage language = Application.systemLanguage;
		switch (language) {

		// These cases change nothing, just like any language without a case.
		case SystemLanguage.English: // 英語
			break;
		case SystemLanguage.Japanese: // 日本語
			break;

		case SystemLanguage.Arabic: //アラビア語 
			logo_eng.SetActive(false);
			logo_ara.SetActive(true);
			break;
		case SystemLanguage.Spanish: //スペイン語 
			logo_eng.SetActive(false);
			logo_spa.SetActive(true);
			break;
		case SystemLanguage.German: //ドイツ語 
			logo_eng.SetActive(false);
			logo_ger.SetActive(true);
			break;
		case SystemLanguage.French: //フランス語 	
			break;
		case SystemLanguage.Russian: //ロシア語 	
			logo_eng.SetActive(false);
			logo_rus.SetActive(true);
			break;
		case SystemLanguage.Korean: //韓国語 	
			logo_eng.SetActive(false);
			logo_kor.SetActive(true);
			break;

		case SystemLanguage.ChineseSimplified: // 中国語（簡体）
			logo_eng.SetActive(false);
			logo_chi_sim.SetActive(true);
			break;
		case SystemLanguage.ChineseTraditional: // 中国語（繁体）
			logo_eng.SetActive(false);
			logo_chi_tra.SetActive(true);
			break;

		}

	}


}
