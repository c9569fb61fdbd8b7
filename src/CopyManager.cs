using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a small copy of a saved stage in a slot: one image a part, placed from the part's saved
/// position, rotation and scale (world units times ratio), back parts greyed as in the editor.
/// </summary>
public class CopyManager : SingletonMonoBehaviour<CopyManager> {

	// The parts' sprites, indexed as StageEdditorManager.instantiateShapeOf indexes its prefabs.
	[SerializeField] Sprite[] Balls;
	[SerializeField] Sprite[] Axes;
	[SerializeField] Sprite[] Rods;
	[SerializeField] Sprite[] Rods_Cant;
	[SerializeField] Sprite[] Cubes;
	[SerializeField] Sprite[] Specials;
	[SerializeField] float ratio = 4f;

	public void SetUICopy(ArrayList stageInfoList, Transform parent){
		foreach(Transform old in parent){
			Destroy(old.gameObject);
		}
		foreach(ArrayList objInfo in stageInfoList){
			int shapeIndex = (int)Convert.ToDouble(objInfo[0]);
			GameObject copy = new GameObject("Copy", typeof(RectTransform));
			copy.transform.SetParent(parent, false);
			Image image = copy.AddComponent<Image>();
			image.sprite = spriteOf(shapeIndex);
			RectTransform rt = copy.GetComponent<RectTransform>();
			rt.sizeDelta = (Vector2)image.sprite.bounds.size * ratio;
			rt.anchoredPosition = new Vector2((float)Convert.ToDouble(objInfo[1]), (float)Convert.ToDouble(objInfo[2])) * ratio;
			rt.localRotation = Quaternion.Euler(0f, 0f, (float)Convert.ToDouble(objInfo[3]));
			if(objInfo.Count >= 10){
				rt.localScale = new Vector3((float)Convert.ToDouble(objInfo[8]), (float)Convert.ToDouble(objInfo[9]), 1f);
			}
			if(shapeIndex >= 0 && (int)Convert.ToDouble(objInfo[7]) != 1){
				image.color = new Color(0.65f, 0.65f, 0.65f);
			}
		}
	}

	Sprite spriteOf(int index){
		if(index < 0) return Balls[-index - 1];
		if(index < 10) return Axes[index];
		if(index < 20) return Rods[index % 10];
		if(index < 30) return Rods_Cant[index % 10];
		if(index < 40) return Cubes[index % 10];
		return Specials[index % 10];
	}
}
