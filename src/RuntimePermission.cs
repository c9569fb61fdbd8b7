/*
 * Requests the serialized permission on Start; when the app resumes with it granted, logs success
 * once and clears permissionRequested so later resumes stay quiet.
 */
using UnityEngine;

public class RuntimePermission : MonoBehaviour {

	[SerializeField] string permission;

	bool permissionRequested;

	private void Start () {
		RuntimePermissionHelper.RequestPermission (new string[]{ permission });
		permissionRequested = true;
	}

	private void OnApplicationPause (bool pauseStatus) {
		if (!pauseStatus && permissionRequested && RuntimePermissionHelper.HasPermission (permission)) {
			Debug.Log ("パーミッションリクエスト成功!");
			permissionRequested = false; 
		}
	}	
}
