using UnityEngine;

/// <summary>
/// Loads scenes with a transition: the screen fades out, the scene loads, and it fades back in
/// (FadeManager draws the fade).
/// </summary>
public class TransitionerManager : SingletonMonoBehaviour<TransitionerManager>
{
	public void SceneLoad(string sceneName)
	{
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(sceneName);
	}

	/// <summary>
	/// Reloads Home in the other world: UpsideDown has already flipped "upsideDown" and set
	/// "camPosiData", so the new Home starts at the camera point of that world.
	/// </summary>
	public void SceneLoadInUpsideDown()
	{
		SceneLoad("Home");
	}
}
