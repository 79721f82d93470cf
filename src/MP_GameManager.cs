/*
 * Adds each frame's scaled delta time, so the count stops while the time scale is zero.
 */
using UnityEngine;

public class MP_GameManager : MonoBehaviour {

	public float timeSinceStart;
	public bool disconnectQuit;

	void Update () {
		timeSinceStart += Time.deltaTime;
	}
}
