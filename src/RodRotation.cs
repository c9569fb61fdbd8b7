using UnityEngine;

public class RodRotation : MonoBehaviour {

	[SerializeField] public float speed;

	// Use this for initialization
	void Start () {

		float force = 50000;
		// One-time torque at start from the Horizontal axis, scaled by 50000.
		gameObject.GetComponent<Rigidbody2D>().AddTorque(Input.GetAxis("Horizontal")*force);

	}

	// Update is called once per frame
	void Update () {

		// Overwrites angular velocity every frame, in degrees per second, so the start torque and
		// collisions have no lasting effect on spin.
		gameObject.GetComponent<Rigidbody2D>().angularVelocity = speed;

	}
}
