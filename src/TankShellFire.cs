/*
 * Holds only a shell force value and has no behaviour of its own.
 */
using UnityEngine;

public class TankShellFire : MonoBehaviour {

	public float shellForce;
}
