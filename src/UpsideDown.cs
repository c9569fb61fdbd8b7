/*
 * An upside-down toggle, hidden until stage 1_1 is cleared. Change flips the stored flag and
 * reloads through the transitioner, while Up and Down swap the backgrounds and write the flag
 * directly.
 */
using UnityEngine;
using Message;

public class UpsideDown : MonoBehaviour
{
	[SerializeField]
	private GameObject bg1;
	[SerializeField]
	private GameObject bg2;
	[SerializeField]
	private HoleView holeView;

	void Start()
	{
		int status = PlayerPrefs.GetInt( "status" + 1 + "_" + 1, 0 );
		if( status != (int)StatusSave.MissionStatus.Cleared )
		{
			// Hiding the object does not stop the rest of Start, so the background still follows
			// the stored flag.
			gameObject.SetActive( false );
		}

		if( LevelLockChecker.IsUpsideDown() )
		{
			Down();
		}
	}

	public void Change()
	{
		if( LevelLockChecker.IsUpsideDown() )
		{
			PlayerPrefs.SetInt( "upsideDown", 0 );
		}
		else
		{
			PlayerPrefs.SetInt( "upsideDown", 1 );
		}
		PlayerPrefs.SetInt( "camPosiData", 1 );
		SingletonMonoBehaviour<TransitionerManager>.Instance.SceneLoadInUpsideDown();
	}

	public void Up()
	{
		bg1.SetActive(true);
		bg2.SetActive(false);
		PlayerPrefs.SetInt( "upsideDown", 0 );
	}

	public void Down()
	{
		bg1.SetActive(false);
		bg2.SetActive(true);
		PlayerPrefs.SetInt( "upsideDown", 1 );
	}
}
