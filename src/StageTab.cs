using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageTab : SingletonMonoBehaviour<StageTab> {

	[SerializeField]
	private GameObject underBar;

	[SerializeField]
	private List<float> UnderBarXSet;

	/// <summary>
	/// A public field, so the serialized scene array replaces these three empty slots.
	/// </summary>
	public GameObject[] StageSetList = new GameObject[3];

	[SerializeField]
	private ScrollRect_Home srh;

	[SerializeField]
	private GameObject content;

	int currentTabIndex;

	[SerializeField]
	private Material bgShader;

	/// <summary>
	/// Holds the tab bar on the current world while TitleSetting rebuilds the panels under content:
	/// the scroll stops, the under bar goes back under the current tab and the background keeps that
	/// world's colour.
	/// </summary>
	public void CantChangeColor()
	{
		srh.StopMovement();

		Vector3 barPosition = underBar.transform.localPosition;
		underBar.transform.localPosition = new Vector3(UnderBarXSet[currentTabIndex], barPosition.y, barPosition.z);

		bgShader.color = SingletonMonoBehaviour<TitleSetting>.Instance.LevelColors[currentTabIndex + 1];
	}
}
