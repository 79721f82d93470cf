/*
 * Derives from ALRORIOSingleton and holds only one integer, the count of unlocked levels.
 */
using UnityEngine;

public class MenuLevelManager : ALRORIOSingleton<MenuLevelManager> {

	public int unlockedLevelCount;
}
