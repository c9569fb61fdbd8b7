using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dots under the stage pages: the current page's dot is lit.
/// </summary>
public class PageMarkManager : SingletonMonoBehaviour<PageMarkManager> {

	[SerializeField] Image[] Marks;

	public void ChangeMark(int index){
		foreach(Image mark in Marks){
			mark.color = new Color(1f, 1f, 1f, 0.3137255f);
		}
		Marks[index].color = Color.white;
	}
}
