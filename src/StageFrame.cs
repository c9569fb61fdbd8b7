/*
 * Fills a stage frame: it sets the name, hides every star under starParent, then shows the first
 * diff stars in starColor, so a diff of 2 lights the first two stars.
 */
using UnityEngine;
using TMPro;

public class StageFrame : MonoBehaviour {
    [SerializeField]
    private UnityEngine.UI.Text stageNameText;

    [SerializeField]
    private Transform starParent;
    public void StageFrameSetup(string stageName, int diff, Color starColor)
    {
        stageNameText.text = stageName;

        //全部一旦off
		foreach(Transform star in starParent){
			star.gameObject.SetActive(false);
		}

		//ポイント分オンにしていく
		for(int i = 0; i < diff; i++){
			starParent.GetChild(i).gameObject.SetActive(true);
            starParent.GetChild(i).GetComponent<UnityEngine.UI.Image>().color = starColor;
		}
    }

}
