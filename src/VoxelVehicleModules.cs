using UnityEngine;

/// <summary>
/// The module chosen for each slot of this car.
/// </summary>
public class VoxelVehicleModules : MonoBehaviour {

	public int ammoModIndex;
	public int armorModIndex;
	public int engineModIndex;
	public int specialModIndex;
	public int weaponModIndex;

	void Start () {
		// The voxel editor opens the car named by this key.
		PlayerPrefs.SetInt("editingVehicleIndex", PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "CarIndex"));
	}
}
