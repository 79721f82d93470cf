/*
 * Keeps a list of blip objects; registering an object that is already listed does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMap : MonoBehaviour {

	public List<GameObject> blips = new List<GameObject>();

	public void RegisterNewMiniMapBlip (GameObject g) {
		if (!blips.Contains(g)) {
			blips.Add(g);
		}
	}
}
