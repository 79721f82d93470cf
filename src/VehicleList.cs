using UnityEngine;

/// <summary>
/// The player's and the opponents' car prefabs, and the prefix of every saved key.
/// </summary>
public class VehicleList : MonoBehaviour {

	private static VehicleList _Instance;
	public string prefsPrefix;
	public GameObject[] playerCars;
	public GameObject[] opponentCars;

	public static VehicleList Instance {
		get {
			if(_Instance == null) {
				_Instance = FindObjectOfType<VehicleList>();
			}
			return _Instance;
		}
	}

	public string getPrefsPrefix() {
		return prefsPrefix;
	}
}
