using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Offers a rewarded video for one locked stage. The offer's watch button starts the video through
/// HintManager.ShowAdReward_OneUnlock, and AllAdManager.RewardGive_OneUnlock calls OneUnlock when
/// the reward is given.
/// </summary>
public class OneUnlockManager : SingletonMonoBehaviour<OneUnlockManager>
{
	[SerializeField]
	private GameObject offerPanel;

	string targetStageName = string.Empty;

	public void UnlockStageClicked(string stageName)
	{
		targetStageName = stageName;
		offerPanel.SetActive(true);
	}

	/// <summary>
	/// Opens the offered stage (status 1) and reloads the scene so its grid shows it open.
	/// </summary>
	public void OneUnlock()
	{
		PlayerPrefs.SetInt("status" + targetStageName, 1);
		PlayerPrefs.Save();

		Close();

		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void Close()
	{
		targetStageName = string.Empty;
		offerPanel.SetActive(false);
	}

	/// <summary>
	/// Back key: closes the offer and returns false when it was open, true when nothing was open.
	/// </summary>
	public bool EspCheck()
	{
		if (offerPanel.activeSelf)
		{
			Close();
			return false;
		}
		return true;
	}
}
