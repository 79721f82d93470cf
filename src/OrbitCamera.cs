/*
 * The yaw grows by speed degrees a second; with no target the camera stays where it is.
 */
using UnityEngine;

/// <summary>
/// Circles the target, looking at it.
/// </summary>
public class OrbitCamera : MonoBehaviour {

	public Transform target;
	public float distance = 6f;
	public float speed = 20f;
	private float angle;

	void Update () {
		if (target == null) {
			return;
		}
		angle += speed * Time.deltaTime;
		// The 20 degree pitch puts the camera above the target, about 2 units up at a distance of
		// 6.
		transform.position = target.position - Quaternion.Euler(20f, angle, 0) * Vector3.forward * distance;
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}
}
