/*
 * Holds only a pause flag, and nothing in this class reads or changes it.
 */
using UnityEngine;

public class TimeManager : ALRORIOSingleton<TimeManager> {

	public bool isGamePaused;
}
