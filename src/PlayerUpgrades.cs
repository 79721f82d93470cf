using UnityEngine;

/// <summary>
/// Has no behaviour of its own yet; both lifecycle methods are empty.
/// </summary>
public class PlayerUpgrades : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
