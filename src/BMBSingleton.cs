/*
 * Adds nothing to ALRORIOSingleton, whose lazily found single instance it inherits unchanged.
 */
using UnityEngine;

public class BMBSingleton<T> : ALRORIOSingleton<T> where T : MonoBehaviour {
}
