using UnityEngine;
using System.Collections;
using PicaVoxel;

/**
 * Main voxel vehicle parts handling class. Collects the voxel volumes of the child parts and
 * explodes voxels of the vehicle at projectile contact positions.
 */
public class VoxelCharacterParts : MonoBehaviour {
	//References
	[Header ( "References" )]
	public Volume[] volumes;	/**< Reference to volume parts contained in array. Populated from shallow transform parts / list. */
	public Exploder exp;		/**< Reference to exploder class. */
	public bool ignoreDamageManager = true; /**< Voxel damage manager ignore bool, passed to the exploder. */

	void Start () {
		StartCoroutine ( AssignDelayed () );
	}
	/**
	* Wrapper method (coroutine) for waiting half a second before collecting the volume references
	* and calling ExploderInit.
	*/
	IEnumerator AssignDelayed () {
		// Parts are collected after half a second, and exp stays unset until ExploderInit runs.
		// ExplodeAtPosition needs exp, so it cannot work before then.
		yield return new WaitForSeconds ( 0.5f );
		// There is one slot per direct child, and a child without a Volume leaves a null entry.
		volumes = new Volume[transform.childCount];
		int i = 0;
		foreach ( Transform child in transform ) {
			volumes[i] = child.GetComponent<Volume>();
			i++;
		}
		ExploderInit ();
	}
	/**
	* Basic exploder instantiator method (TNT-type mesh destroyer). Creates a child exploder object and configures it.
	*/
	void ExploderInit () {
		// The exploder is created as a child named "Exploder", the name TargetVoxelHandler looks
		// up.
		GameObject g = new GameObject ( "Exploder" );
		g.transform.parent = transform;
		g.AddComponent<Exploder>();
		exp = g.GetComponent<Exploder>();
		exp.ExplosionRadius = 0.3f;
		exp.ParticleVelocity = 5f;
		// SelfOnly limits damage to this vehicle, and the filter removes only voxels whose value
		// is 128 or less.
		exp.ExplodeTarget = Exploder.ExplodeTargets.SelfOnly;
		exp.ValueFilter = 128;
		exp.ValueFilterOperation = Exploder.ExplodeValueFilterOperation.LessThanOrEqualTo;
		exp.ignoreDM = ignoreDamageManager;
	}
	/**
	* Contact-based voxel mesh explosion event / damage identification. Currently single ray contact.
	* @param position Collision collider point(s).
	* @return Void.
	*/
	public void ExplodeAtPosition ( Vector3 position ) {
		Debug.Log ( position );
		exp.transform.position = position;
		exp.Explode(new Vector3 ( 0f, 3f, 0f ));
	}
}
