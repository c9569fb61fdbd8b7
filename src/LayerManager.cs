using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The front / back buttons of the editor: layer index 1 is the front, 2 the back.
/// </summary>
public class LayerManager : MonoBehaviour {

	public static LayerManager Instance;

	// 0: front, 1: back
	[SerializeField] Image[] LayerButtons;

	void Awake(){
		Instance = this;
	}

	public void UpdateLayer(int layerIndex){
		bool isBack = layerIndex == 2;
		LayerButtons[0].color = isBack ? new Color(1f, 1f, 1f, 0.3137255f) : Color.white;
		LayerButtons[1].color = isBack ? Color.white : new Color(1f, 1f, 1f, 0.3137255f);
	}

	public void ChangeLayer(int layerIndex){
		if(!StageEdditorManager.Instance.CanChangeLayer()){
			return;
		}
		SEManager.Instance.Click.Play();
		StageEdditorManager.Instance.ChangeLayerIndex(layerIndex);
		UpdateLayer(layerIndex);
	}
}
