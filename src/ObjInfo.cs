using UnityEngine;

/// <summary>
/// What the editor keeps of a part: its shape index (which prefab array and element), weight and
/// layer (1 front, 2 back), and the numbers a saved stage holds for it.
/// </summary>
public class ObjInfo : MonoBehaviour {

	public int ShapeIndex;
	public int Weight = 1;
	public int LayerIndex = 1;

	// The larger collider that lets a small part be picked in the editor; play removes it.
	[SerializeField] Collider2D forEditCollider;

	public void DeleteForEditCollider(){
		if(forEditCollider){
			Destroy(forEditCollider);
		}
	}

	/// <summary>
	/// shape, x, y, rotation z, sorting order, rotation speed, weight, layer, scale x, scale y: the
	/// order StageEdditorManager.SetObjs reads back.
	/// </summary>
	public double[] GetObjInfoByDoubleArray(){
		float speed = 0f;
		if(GetComponent<RodRotation>()){
			speed = GetComponent<RodRotation>().speed;
		}
		if(GetComponent<OffKineScript>()){
			speed = GetComponent<OffKineScript>().speed;
		}
		return new double[] {
			ShapeIndex,
			transform.position.x,
			transform.position.y,
			transform.eulerAngles.z,
			GetComponent<SpriteRenderer>().sortingOrder,
			speed,
			Weight,
			LayerIndex,
			transform.localScale.x,
			transform.localScale.y
		};
	}
}
