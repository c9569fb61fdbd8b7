/*
 * Acts as a trash bin for dragged 2D objects: the lid shows open while a collider touches the
 * trigger, and an object released over it while IsTrashEnable is on is destroyed and the lid
 * closes.
 */
using UnityEngine;

public class TrashManager : MonoBehaviour {

	/*シリアライズフィールド*/
	[SerializeField] SpriteRenderer close;
	[SerializeField] SpriteRenderer open;

	/*PublicField*/
	public bool IsTrashEnable = true;

	void OnTriggerEnter2D(Collider2D other) {
	
		close.enabled = false;
		open.enabled = true;


		// GetMouseButtonUp is true only on the release frame, so deletion needs the drop to happen
		// during contact.
		if ((Input.GetMouseButtonUp (0))&&(IsTrashEnable)){
			SEManager.Instance.Pon_Delete.Play();
			Destroy (other.gameObject);
			close.enabled = true;
			open.enabled = false;
		}
	}///OnTriggerEnter2D



	void OnTriggerStay2D(Collider2D other) {
		
		if ((Input.GetMouseButtonUp (0)) && (IsTrashEnable)){
			Destroy (other.gameObject);
			close.enabled = true;
			open.enabled = false;
		}
	}



	
	void OnTriggerExit2D(Collider2D other) {
			
		close.enabled = true;
		open.enabled = false;
		if ((Input.GetMouseButtonUp (0))&&(IsTrashEnable)){
			Destroy (other.gameObject);
			SEManager.Instance.Pon_Delete.Play();
		}

	}

}
