using UnityEngine;

/// <summary>
/// The favourite button of a released stage. The choice is kept in UserStageManager.IsCurrentFovo
/// and sent with the play count when the stage is left or cleared.
/// </summary>
public class FavoriteManager : SingletonMonoBehaviour<FavoriteManager> {

	[SerializeField] GameObject favoMark;

	public void SetFavo(){
		favoMark.SetActive(SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.IsCurrentFovo);
	}

	public void ChangeFavo(){
		SEManager.Instance.Click.Play();
		UserStageManager usm = SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance;
		usm.IsCurrentFovo = !usm.IsCurrentFovo;
		SetFavo();
	}

	/// <summary>
	/// Counts one play of a released stage (and a clear when isCleared), with the favourite
	/// change against the saved favourite list.
	/// </summary>
	public void FavoCheckInBack(bool isCleared){
		UserStageManager usm = SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance;
		if(!usm.CurrentIsReleased){
			return;
		}
		bool wasFavo = usm.isAlreadyFavo(usm.CurrentStageID);
		StageDataSaveSystem.PlayedCountUp_CurrentStage(isCleared, usm.IsCurrentFovo && !wasFavo, !usm.IsCurrentFovo && wasFavo);
	}
}
