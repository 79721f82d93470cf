using UnityEngine;

/// <summary>
/// The arena's manager object; it also holds VoxelArenaManager and PowerUpManagerVoxel.
/// </summary>
public class SimulatorManager : ALRORIOSingleton<SimulatorManager> {

	public string currentLevelName;

	void Start () {
		// The menus save the chosen level's name before they load the arena.
		currentLevelName = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName");
	}
}
