using UnityEngine;

/**
 * Logged in validity check for prompting in game overlays.
 */
public class CheckLoggedUI : MonoBehaviour {
	public GameObject currentMenu;	/**<Reference to current menu. */
	public GameObject nextMenu;		/**<Reference to next menu to activate. */
	public GameObject notLoggedMenu;/**<Reference to non logged in menu state. */
	public bool showShowroom;		/**<Activate Showrrom menu post success. */

	/**
	 * Main wrapper method for logged in validation check via the GPGSActions singleton and menu switching.
	 * If showShowroom is true the main menu handler opens the showroom menu.
	 * @return Void.
	 */
	public void CheckSignStatusAndLoadMenu ()
	{
		// IsSignedIn in GPGSActions always returns true, so the signed-in branch is the one that
		// runs.
		bool valid = ALRORIOSingleton<GPGSActions>.I.IsSignedIn ();
		if (valid) {
			// The next menu is shown before the current one is hidden. Each branch needs its menu
			// references set.
			nextMenu.SetActive (true);
			currentMenu.SetActive (false);
			// MenuHandlerMainMenu.Instance must exist when showShowroom is set.
			if (showShowroom)
				MenuHandlerMainMenu.Instance.ShowroomMenu();
		} else {
			notLoggedMenu.SetActive (true);
			currentMenu.SetActive (false);
		}
	}
}
