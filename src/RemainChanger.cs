using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The number of cuts a user stage allows: shown here and handed to the cut system.
/// </summary>
public class RemainChanger : MonoBehaviour {

	public static RemainChanger Instance;

	[SerializeField] Text remainText;

	void Awake(){
		Instance = this;
	}

	public void ChangeRemain(int remainCut){
		remainText.text = remainCut + "";
		SpriteSlicer2DDemoManager.Instance.ChangeRemain(remainCut);
	}
}
