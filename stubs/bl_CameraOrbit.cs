// Stand-in for the orbit camera package's bl_CameraOrbit: the target it orbits.
using UnityEngine;

public class bl_CameraOrbit : MonoBehaviour
{
	public Transform Target;
}
