/*
 * Opens the serialized url with the platform's default handler.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour {

	[SerializeField]
	private string url = string.Empty;

	public void OpenTargetUrl () {
		Application.OpenURL(url);
	}
}
