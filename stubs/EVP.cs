// Stand-in for the EVP vehicle physics package: the vehicle and camera components hold the values
// the game's scripts set and read; no driving is simulated.
using System;
using UnityEngine;

namespace EVP
{
	public class VehicleController : MonoBehaviour
	{
		public float maxSpeedForward = 27.78f;
		public Wheel[] wheels = new Wheel[0];
	}

	[Serializable]
	public class Wheel
	{
		public Transform wheelTransform;
	}

	public class VehicleCameraController : MonoBehaviour
	{
		public CameraSmoothFollowSettings smoothFollowSettings = new CameraSmoothFollowSettings();
		public Transform target;
	}

	[Serializable]
	public class CameraSmoothFollowSettings
	{
		public float distance = 10f;
		public float height = 5f;
		public float viewHeightRatio = 0.5f;
	}
}
