/*
 * Toggles sound through SEManager and stores the choice as "isMute" (1 muted, 0 not); Start
 * reapplies a stored mute, and noMute is visible only while sound is on.
 */
using UnityEngine;

public class Mute : MonoBehaviour {

	[SerializeField]
	private GameObject noMute;

	// Use this for initialization
	void Start () {
		int isMute = PlayerPrefs.GetInt("isMute", 0);
		if( isMute == 1 ){
			mute();	
		}
	}

	public void MuteButton()
	{
		int isMute = PlayerPrefs.GetInt("isMute", 0);
		if( isMute == 1 ){
			dontMute();
		}else{
			mute();
		}
	}
		
	void mute()
	{
		noMute.SetActive (false);
		SEManager.Instance.SoundOff();

		PlayerPrefs.SetInt("isMute", 1);
	}
	void dontMute()
	{
		noMute.SetActive (true);
		SEManager.Instance.SoundOn();

		PlayerPrefs.SetInt("isMute", 0);
	}

}
