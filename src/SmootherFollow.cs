using UnityEngine;

/// <summary>
/// Follows the target from distance away at the angles given, easing behind it but never lagging
/// more than maxDriftRange.
/// </summary>
public class SmootherFollow : MonoBehaviour {

	public Transform target;
	public float distance = 5f;
	public float maxDriftRange = 1f;
	public float angleX = 20f;
	public float angleY;

	void Update () {
		if (target == null) {
			return;
		}
		Vector3 view = ViewPoint();
		Vector3 position = Vector3.MoveTowards(transform.position, view, (view - transform.position).magnitude * Mathf.Min(1f, 5f * Time.deltaTime));
		Vector3 lag = position - view;
		if (lag.magnitude > maxDriftRange) {
			position = view + lag.normalized * maxDriftRange;
		}
		transform.position = position;
		transform.rotation = Quaternion.LookRotation(target.position - position);
	}

	/// <summary>
	/// Jumps to the view of the current target at once.
	/// </summary>
	public void ChangeTarget () {
		transform.position = ViewPoint();
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}

	Vector3 ViewPoint () {
		return target.position - Quaternion.Euler(angleX, angleY, 0) * Vector3.forward * distance;
	}
}
