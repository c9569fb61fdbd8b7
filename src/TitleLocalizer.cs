/*
 * Shows one title logo chosen by the system language: Korean, any of the three Chinese values, or
 * English for English and every other language.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class TitleLocalizer : MonoBehaviour
{
	[SerializeField]
	private GameObject Logo_EN;
	[SerializeField]
	private GameObject Logo_KR;
	[SerializeField]
	private GameObject Logo_CN;

	private void Awake()
	{
		// All three are hidden first, so exactly one stays active.
		Logo_EN.SetActive( false );
		Logo_KR.SetActive( false );
		Logo_CN.SetActive( false );

		switch( Application.systemLanguage )
		{
			case SystemLanguage.English:
				Logo_EN.SetActive( true );
				break;
			case SystemLanguage.Korean:
				Logo_KR.SetActive( true );
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.Chinese:
				Logo_CN.SetActive( true );
				break;
			default:
				Logo_EN.SetActive( true );
				break;
		}
	}
}
