using UnityEngine;

/// <summary>
/// Cleared_Editor: after a user stage is cleared the play and clear are counted; my unreleased
/// stage can be published from here; replay goes back to the editor, leave to the stage list.
/// </summary>
public class CleaedEditorManager : SingletonMonoBehaviour<CleaedEditorManager> {

	[SerializeField] GameObject publishButton;

	void Start(){
		MainSoundScript.Instance.Play(3);
		publishButton.SetActive(!SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentIsReleased);
		SingletonMonoBehaviour<FavoriteManager>.Instance.FavoCheckInBack(true);
	}

	public void Publish(){
		SEManager.Instance.Click.Play();
		StageDataSaveSystem.ReleaseCurrentStage();
	}

	public void Replay(){
		SEManager.Instance.Click.Play();
		SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.MovePlayToCurrentEditorScene();
	}

	public void BackToUserStage(){
		SEManager.Instance.Click.Play();
		SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.BackToUserStageScene();
	}

	public void AndroidBack(){
		Replay();
	}
}
