using UnityEngine;

/// <summary>
/// The lock button: while locked the player's turret keeps its target instead of seeking.
/// </summary>
public class TankLockTarget : MonoBehaviour {

	public bool isLocked;

	public void LockToggleOnClick () {
		isLocked = !isLocked;
		ALRORIOSingleton<GameManager>.I.playerObject.GetComponentInChildren<Turret_CS>().SetCanSeek(!isLocked);
	}
}
