using UnityEngine;

/// <summary>
/// The editor's tap tool: the model it works on and the camera it looks through.
/// </summary>
public class LeanTapActions : MonoBehaviour {

	public GameObject Prefab;
	public Camera mainCam;
}
