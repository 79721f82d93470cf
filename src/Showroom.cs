using UnityEngine;

/// <summary>
/// Shows the chosen car on a turntable in the main menu.
/// </summary>
public class Showroom : MonoBehaviour {

	private static Showroom _Instance;
	public int carIndex;
	public GameObject currentCar;
	public float rotationSpeed = 20f;
	private bool rotating = true;

	public static Showroom Instance {
		get {
			if(_Instance == null) {
				_Instance = FindObjectOfType<Showroom>();
			}
			return _Instance;
		}
	}

	void Update () {
		if (rotating && currentCar != null) {
			currentCar.transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
		}
	}

	public void SpawnCar () {
		ShowCar(PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "CarIndex"));
	}

	/// <summary>
	/// The tank screens always show car 0.
	/// </summary>
	public void SpawnTank () {
		ShowCar(0);
	}

	void ShowCar (int index) {
		if (currentCar != null) {
			Destroy(currentCar);
		}
		carIndex = index;
		currentCar = Instantiate(VehicleList.Instance.playerCars[index], transform.position, transform.rotation);
	}

	public void RemoveShowroomRotation () {
		rotating = false;
	}

	public void AddShowroomRotation () {
		rotating = true;
	}
}
