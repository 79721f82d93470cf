/*
 * Derives from ALRORIOSingleton and only holds an array of level objects and the index of one of
 * them.
 */
using UnityEngine;

public class MPLevelManager : ALRORIOSingleton<MPLevelManager> {

	public GameObject[] mpLevels;
	public int selectedLevelIndex;
}
