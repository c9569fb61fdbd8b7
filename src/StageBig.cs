using UnityEngine;

[ExecuteInEditMode]
public class StageBig : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Shrinks with distance from x 0. At x 50 the scale is 0.5*1.3=0.65, with a floor of 0.52
		// from x 60. This also runs in edit mode.
		float scale = Mathf.Max( 0.4f, 1 - Mathf.Abs( transform.position.x / 100 ) );
		transform.localScale = Vector3.one * scale * 1.3f;
	}
}
