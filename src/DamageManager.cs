using UnityEngine;

/// <summary>
/// Damage of a car without voxels: either deformation up to maxDamage, or parts that come off.
/// </summary>
public class DamageManager : MonoBehaviour {

	public bool useDeform;
	public int totalParts;
	public float maxDamage;
	public float currentDamage;
	public int detachedParts;
	public bool isDead;

	void Update () {
		if (useDeform ? currentDamage >= maxDamage : detachedParts >= totalParts) {
			isDead = true;
		}
	}
}
