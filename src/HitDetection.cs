using UnityEngine;
using PicaVoxel;

/**
 * Contact-based vehicle damage identification.
 * Forwards the collision contact point to VoxelCharacterParts.
 */
public class HitDetection : MonoBehaviour {

	void OnCollisionEnter ( Collision col ) {
		// Only the first contact point counts. The root needs VoxelCharacterParts with its
		// exploder already created.
		transform.root.GetComponent<VoxelCharacterParts>().ExplodeAtPosition ( col.contacts[0].point );
	}
}
