/*
 * Replaces this object's Text with the Inspector string for the device's system language when
 * Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour {

	[Multiline]
	public string English;

	[Multiline]
	public string Japanese;

	[Multiline]
	public string Arabic;
	
	[Multiline]
	public string Spanish;
	
	[Multiline]
	public string German;
	
	[Multiline]
	public string Korean;
	
	[Multiline]
	public string French;
	
	[Multiline]
	public string Russian;
	
	[Multiline]
	public string ChineseSimplified;
	
	[Multiline]
	public string ChineseTraditional;

	void Start(){
	Text label = GetComponent<Text>();
	string text = string.Empty;



	// Languages without a case here, and blank fields for listed ones, leave text empty.
	switch (Application.systemLanguage) {
	case SystemLanguage.English:
	text = English;
	break;

	case SystemLanguage.Japanese:
	text = Japanese;
	break;

	case SystemLanguage.Arabic:
	text = Arabic;
	break;
	
	case SystemLanguage.Spanish:
	text = Spanish;
	break;
	
	case SystemLanguage.German:
	text = German;
	break;
	
	case SystemLanguage.French:
	text = French;
	break;
	
	case SystemLanguage.Russian:
	text = Russian;
	break;
	
	case SystemLanguage.Korean:
	text = Korean;
	break;
	
	case SystemLanguage.ChineseSimplified:
	text = ChineseSimplified;
	break;
	
	case SystemLanguage.ChineseTraditional:
	text = ChineseTraditional;
	break;
	}


	// An empty choice keeps the label's existing text, so whatever the Text already holds serves
	// as the fallback for every other language.
	if(text != string.Empty){
	label.text = text;
	}

	}//start
}
