using UnityEngine;

#if !UNITY_EDITOR


public class TenjinExampleScript : MonoBehaviour {
  
	// Use this for initialization
	void Start () {
		BaseTenjin instance = Tenjin.getInstance ("YOUR_TENJIN_API_KEY");
		instance.Connect ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus)
		{

		}
		else
		{
			BaseTenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
			instance.Connect();
		}
	}
}
#endif
