using UnityEngine;

/**
 * Vehicle mod / handling handler class for ModCar. 
 * Used as in individual instance for each vehicle for potential multi-car players or any
 * vehicle modifying potential. Every vehicle instance is identified via a flag (int).
 */

public class ModHandler : MonoBehaviour {
	/**
	* ModHandler index for vehicle persistence.
	*/
	public int selectedCarIndex;	/**<Identifies vehicle mod state. */
	/**
	* Modable variables used in vehicle payload.
	*/
	public float vehicleMass;	/**<Vehicle mass handling. */
	//Handling
	[ RangeAttribute ( 0f, 1f )]
	[Header ( "Handling & behavior" )]
	public float antiRoll = 0.2f; /**<Anti-roll handling. */
	/// <summary>
	/// This class only stores the tuning values and reads none of them itself.
	/// </summary>
	public float maxSteerAngle = 35f; /**<Max steering angle handling. */
	//Motor
	[Header ( "Motor" )]
	public float maxSpeedForward = 27.78f; 	/**< Maximum speed handling  */
	public float maxDriveForce = 2000f; 	/**< Maximum forward drive force handling. */
	public float driveForceToMaxSlip = 1000f; /**< Forward drive force to wheel slip ratio, for traction control(applies a smaller force if the wheel is about to slip). */
	//Brakes
	[Header ( "Brakes" )]
	public float maxBrakeForce = 3000f;		/**< Maximum brake force handling. */
	public float brakeForceToMaxSlip = 1000f; /**< Brake force to wheel slip ratio, for "abs" (applies a smaller force if about to slip) */
	public float maxBrakeSlip = 2f; /**< Wheel slip when braking, for applying ABS. Different wheels can have different slip (but usually they are equal) so we take the largest one. */
	//Driving	Aids
	[Header ( "Driving aids" )]
	[RangeAttribute ( 0f, 1f )]
	public float tcRatio = 1f; /**< 0-1 value, how much traction control is applied in percentage. */
	/// <summary>
	/// These 0-1 ranges are enforced by the inspector slider only. Values set from scripts are not
	/// clamped.
	/// </summary>
	[RangeAttribute ( 0f, 1f )]
	public float absRatio = 1f; /**< 0-1 value, how much ABS is applied in percentage.*/
	[RangeAttribute ( 0f, 1f )]
	public float espRatio = 0.5f; /**< ESP (Electronic Stability Program) Ratio. */

	/// <summary>
	/// Empty Unity messages, so the component has no per-frame work.
	/// </summary>
	void Start () {
	
	}
	
	void Update () {
	
	}

	/**
	* Basic open mod panel activation for UI mod panel activation. Used in OnClick UI buttons.
	* @param g GameObject to activate, designated from inspector.
	* @return Void.
	*/

	public void OpenModPanel(GameObject g){
		// g must be assigned in the OnClick binding. Only that panel is shown, and no other panel
		// is hidden.
		g.SetActive (true);
	}

	/**
	* Basic close mod panel deactivation for UI mod panel deactivation. Used in OnClick UI buttons.
	* @param g GameObject to deactivate, designated from inspector.
	* @return Void.
	*/
	public void CloseModPanel(GameObject g){
		g.SetActive (false);
	}
}
