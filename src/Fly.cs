using UnityEngine;

/// <summary>
/// A part that pushes itself along its own up direction once the stage runs; the push grows with
/// the weight set on its body, so a heavier part still flies.
/// </summary>
public class Fly : MonoBehaviour {

	[SerializeField] float power = 20f;

	Rigidbody2D rig;
	float mass;

	public void SetMass(){
		rig = GetComponent<Rigidbody2D>();
		mass = rig.mass;
	}

	void FixedUpdate(){
		if(rig && !rig.isKinematic){
			rig.AddForce(transform.up * mass * power);
		}
	}
}
