/*
 * Pressed has an empty body, so pressing the button does nothing.
 */
using UnityEngine;

public class EditButton : MonoBehaviour {

	public void Pressed () {
	}
}
