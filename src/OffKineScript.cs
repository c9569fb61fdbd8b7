using UnityEngine;

/// <summary>
/// A part that waits kinematic in the editor and becomes a body of its own weight when the stage
/// starts, turning at its rotation speed.
/// </summary>
public class OffKineScript : MonoBehaviour {

	[SerializeField] public float speed;

	public void OffKine(){
		Rigidbody2D rig = GetComponent<Rigidbody2D>();
		rig.isKinematic = false;
		rig.angularVelocity = speed;
	}

	public void Weight(int weight){
		GetComponent<Rigidbody2D>().mass = weight;
	}

	public void Rotate(float rotSpeed){
		speed = rotSpeed;
	}
}
