using UnityEngine;

/**
 * In app purchase UI placeholder.
 */
public class BillingUI : MonoBehaviour {
	
	
	/// <summary>
	/// Empty Unity messages, so the component currently does nothing at runtime.
	/// </summary>
	void Start () {
	
	}
	
	void Update () {
	
	}
}
