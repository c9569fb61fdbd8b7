using UnityEngine;

public class CircleAnim : MonoBehaviour {

	[SerializeField]
	private float pX;
	private float scale;
	[SerializeField]
	private float speed = 1;

	// Use this for initialization
	void Awake () {
	    scale = transform.localScale.x;
	}
	
	// Update is called once per frame
	void Update () {
		// Perlin noise stays near 0..1, so the scale stays near 0.95..1.05 of its start. pX gives
		// each object its own noise row.
		transform.localScale = Vector3.one * ( scale * ( 0.95f + Mathf.PerlinNoise(pX, Time.time*speed)/10 ) );
	}
}
