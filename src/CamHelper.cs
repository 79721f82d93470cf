using UnityEngine;

/// <summary>
/// The view settings the tuning camera takes when its part is selected.
/// </summary>
public class CamHelper : MonoBehaviour {

	public float distance;
	public float maxDriftRange;
	public float angleX;
	public float angleY;
}
