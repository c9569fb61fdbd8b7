/*
 * Holds the editor's current weight as a whole number shown on a slider and a label; ChangeWeight
 * also passes it to the stage editor, e.g. 3.7 becomes 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeightManager : MonoBehaviour {

	public static WeightManager Instance;
	
	[SerializeField] Text weightText;
	[SerializeField] Slider weightSlider;

	public int CurrentWeight = 1;

	void Awake(){
		Instance = this;
	}

	public void UpdateWeight(float weight){
		CurrentWeight = (int)weight;
		weightSlider.value = CurrentWeight;
		weightText.text = CurrentWeight + "";
	}

	public void ChangeWeight(float weight){
		UpdateWeight(weight);
		StageEdditorManager.Instance.ChangeWeight((int)weight);
	}
	
}
