/*
 * Widens a bowl's 2D box collider by offset on each side, stores the left and right x bounds in
 * limits, and moves both edge transforms there, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Bowl : MonoBehaviour{

	BoxCollider2D _collider;
	public Transform[] edges;
	public float[] limits;
	public float offset;

	public void Start(){

		if (_collider == null) {
			
			_collider = GetComponent<BoxCollider2D> ();
		}

		limits = new float[2];

		limits [0] = _collider.bounds.min.x - offset;

		limits [1] = _collider.bounds.max.x + offset;

		edges [0].position = new Vector3 (limits [0], transform.position.y);

		edges [1].position = new Vector3 (limits [1], transform.position.y);
	}
}
