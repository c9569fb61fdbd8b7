/*
 * On Start, plays BGM 0, shows the user-stage browser and hides any ad banner.
 */
using UnityEngine;

public class UserStageScript : MonoBehaviour {

	void Start () {
	MainSoundScript.Instance.Play(0);
	SingletonMonoBehaviourWithDestroy
	<UserStageManager>.Instance.Setup2nd();

	if(SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance){
		SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance.HideBanner();
	}

	}///Start
}
