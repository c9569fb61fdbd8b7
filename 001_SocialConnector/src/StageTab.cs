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
}
