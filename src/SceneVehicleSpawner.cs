using UnityEngine;

/// <summary>
/// Puts the player's chosen car into the arena at the starting position.
/// </summary>
public class SceneVehicleSpawner : MonoBehaviour {

	private static SceneVehicleSpawner _Instance;
	public Transform startingPosition;

	public static SceneVehicleSpawner Instance {
		get {
			if(_Instance == null) {
				_Instance = FindObjectOfType<SceneVehicleSpawner>();
			}
			return _Instance;
		}
	}

	void Awake () {
		int carIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "CarIndex");
		GameObject car = Instantiate(VehicleList.Instance.playerCars[carIndex], startingPosition.position, startingPosition.rotation);
		car.tag = "Player";
		ALRORIOSingleton<GameManager>.I.playerObject = car;
	}
}
