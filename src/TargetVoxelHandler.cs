using UnityEngine;
using PicaVoxel;

/**
 * Target-handling contact-based vehicle damage identification.
 * Explodes the root's exploder at the collision contact point.
 */
public class TargetVoxelHandler : MonoBehaviour {

	public Exploder exp;

	void Start () {
		// The root must have a child named "Exploder" by Start.
		exp = transform.root.FindChild ( "Exploder" ).GetComponent<Exploder>();
	}
	void OnCollisionEnter ( Collision col ) {
		// Each hit moves the one shared exploder to the first contact point.
		exp.transform.position = col.contacts[0].point;
		exp.Explode(new Vector3 ( 0f, 3f, 0f ));
	}
}
