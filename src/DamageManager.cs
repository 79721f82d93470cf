using UnityEngine;

/// <summary>
/// Damage of a car without voxels from its collisions: either deformation up to maxDamage, or parts
/// that come off.
/// </summary>
public class DamageManager : MonoBehaviour {

	public bool useDeform;
	public int totalParts;
	public float maxDamage;
	public float currentDamage;
	public int detachedParts;
	public bool isDead;

	// A hit deforms the car by the impact's speed, or takes one part off.
	void OnCollisionEnter (Collision col) {
		if (useDeform) {
			currentDamage += col.relativeVelocity.magnitude;
		} else {
			detachedParts++;
		}
	}

	void Update () {
		if (useDeform ? currentDamage >= maxDamage : detachedParts >= totalParts) {
			isDead = true;
		}
	}
}
