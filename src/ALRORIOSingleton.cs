using UnityEngine;

/// <summary>
/// Scene singleton: I finds the one instance lazily, and again once the scene that held it is gone.
/// </summary>
public class ALRORIOSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _I;

	public static T I {
		get {
			if(_I == null) {
				_I = FindObjectOfType<T>();
			}
			return _I;
		}
	}
}
