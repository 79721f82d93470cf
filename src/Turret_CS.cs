using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Main turret controller class
/// </summary>
public class Turret_CS : MonoBehaviour
{
	/// <summary>
	/// isLaser decides which AI component Start looks up (csLaserFireController or csGun) and how
	/// long EndFiring waits.
	/// </summary>
	public bool isLaser;				/**<Laser boolean for turret. Determines laser or gun prefab. */
	//Public inspector variables for tweaking.
	public float turretDegreesPerSecond = 45f;	/**<Degrees per second for turret movement. */
	public float gunDegreesPerSecond = 45f;		/**<Degrees per second for gun movement. */
	public float maxGunAngle = 45f;				/**<Rotation degree max for gun. */
	public float timerLimit = 1f;				/**<Timer max for delays between shots, etc. */ 
	public float laserShotDuration = 1.5f;		/**<Duration of shot if laser type turret. */
	public float maxTargetingDistance = 40f;	/**<Max targeting distance for turret. */
	public bool isPlayer = true;				/**<Turret is for player(false = for AI). */
	/**
	 * Turret seek boolean. While false the player turret keeps its locked target.
	 */
	public bool canSeek = true; 				
	public Transform target;		/**<Current target transform used by turret for seek */
	public Transform gun;			/**<Gun mesh transform. */
	private Quaternion qTurret;		/**<Turret quaternion for rotation interpolation. */
	private Quaternion qGun;		/**<Gun quaternion for rotation interpolation. */
	private Quaternion qGunStart;	/**<Initial position of gun */
	private Quaternion qGunCache;	/**<Gun initial setup */
	private Quaternion qTurretCache;/**<Turret inital setup. */
	private Transform trans;		/**<Turret transform cache. */
	private ArenaEndlessManager aem;/**<AI only ArenaEndlessManager class for sent vehicles. */
	private VoxelArenaManager vam;	/**<Quick access to VoxelArenaManager for turret. */
	private VoxelDamageManager vdm;	/**<Quick access to VoxelDamageManager for turret. */
	public float timer;				/**<Timer for rate of fire / cooldown. */
	public bool isCooling;			/**<Turret on cooldown boolean. */
	public bool finishedCooling;	/**<Turret finished cooling. */
	private bool isFiring;			/**<A shot is under way until EndFiring ends it. */
	private PlayerHandler ph;		/**<Quick access to PlayerHandler for target identification. */
	private GameObject crossHair;	/**<Player crosshair quick access for position evaluation. */
	public float currentTargetDistance;	/**<Quick access current target squared magnitude distance. */
	private GameObject playerObject;/**<Player object to access his transform. */
	private csGun aiGun;			/**<Turret is an AI gun. */
	private csLaserFireController aiLaser; /**<Turret is an AI laser gun. */
	private RaycastHit hit;			/**<Turret raycast used for firing within maxTargetingDistance. */
	private string hitTag;			/**<Turret tag-based evaluation string. */

	/**
	 * Initializes turret state variables, caches current transform and gun rotations
	 * and starts the repeating target search.
	 */
	void Start ()
	{
		timer = 0f;
		isCooling = false;
		trans = transform;

		// qGunStart is the reference pose for the maxGunAngle limit in Update, so it is read
		// before anything rotates the gun.
		qGunStart = gun.transform.localRotation;

		vdm = trans.root.GetComponent<VoxelDamageManager>();
		ph = trans.root.GetComponent<PlayerHandler>();

		Transform turret;
		Scene scene = SceneManager.GetActiveScene();
		// Arena lookups and the repeating target search run only in scenes with build index above
		// 1. Otherwise no search is scheduled and target stays as assigned.
		if (scene.buildIndex > 1) {
			vam = ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager> ();
			playerObject = ALRORIOSingleton<GameManager>.I.playerObject;

			if (isPlayer)
				InvokeRepeating ("FindClosestTarget", 3f, 0.5f);
			if (!isPlayer) {
				// AI turrets expect a child named "Turret" whose children tagged "TurretUpper"
				// carry the csGun or csLaserFireController that Update fires.
				turret = gameObject.transform.FindChild ("Turret").transform;
				foreach (Transform child in turret) {
					if (child.tag == "TurretUpper" && !isLaser)
						aiGun = child.gameObject.GetComponent<csGun> ();
					if (child.tag == "TurretUpper" && isLaser)
						aiLaser = child.gameObject.GetComponent<csLaserFireController> ();
				}
				InvokeRepeating ("FindPlayerTarget", 3f, 0.5f);
			}
		}
		
		// These rest poses are what the turret and gun return to while there is no target.
		qGunCache = gun.transform.localRotation;
		qTurretCache = trans.localRotation;
	}

	void Update()
	{
		//Death check
		if (target != null && !canSeek && isPlayer) {
			if (target.GetComponent<VoxelDamageManager> ())
				if (target.GetComponent<VoxelDamageManager> ().isDead == true) {
					TankLockTarget ltTarget = FindObjectOfType<TankLockTarget> ();
					ltTarget.LockToggleOnClick ();
					target = null;
				}
		}

		if (target) {
			if (!vdm.isActive || vdm.isDead) {
				// For a dead or inactive vehicle, AI turrets stop here, but the player turret
				// keeps aiming.
				if (!isPlayer)
					return; // dont shoot, vehicle is inactive or dead
			}

			//draw ray, debug purposes
			Debug.DrawRay (gun.position, gun.forward * maxTargetingDistance);
			// This is the target's height along the turret's up axis. Subtracting it projects the
			// target into the turret plane, so the turret only yaws. Example: turret at origin, up
			// = Y, target (3,4,0) gives distance 4 and targetPos (3,0,0).
			float distance = Vector3.Dot ( trans.up, target.position - trans.position );
			Vector3 targetPos = target.position - trans.up * distance;
			qTurret = Quaternion.LookRotation ( targetPos - trans.position, transform.up );
			trans.rotation = Quaternion.RotateTowards ( transform.rotation, qTurret, turretDegreesPerSecond * Time.deltaTime );

			// Gun pitch comes from height and horizontal range in local space. With the example
			// above, oTargetLoc is (0,4,3), about 53 degrees up.
			Vector3 oTargetLoc = new Vector3 ( 0, distance, (targetPos - transform.position).magnitude ); 
			qGun = Quaternion.LookRotation ( oTargetLoc );
			// Past maxGunAngle from the start pose, the gun holds its last rotation.
			if (Quaternion.Angle ( qGunStart, qGun ) <= maxGunAngle) {
				gun.localRotation = Quaternion.RotateTowards ( gun.localRotation, qGun, gunDegreesPerSecond * Time.deltaTime );
			}

			/**
			* Shooting itself for AI turrets: fires unless the root tag of the raycast hit is the map floor or another player car.
			* Laser type if bool isLaser.
			*/
			if (!isPlayer && vdm.isActive && ALRORIOSingleton<GameManager>.I.inGame) {
				// When the ray hits nothing in range, hitTag keeps its previous value, so the
				// check below uses the last hit. A null hitTag also passes.
				if (Physics.Raycast(gun.transform.position, gun.forward, out hit, maxTargetingDistance))
					hitTag = hit.collider.gameObject.transform.root.tag;
				if (hitTag != "MapFloor" && hitTag != "OtherPlayerCar") {
					if (vdm.isDead || !vdm.isActive) {
						return;
					} else {
						// While cooling, timer counts up to timerLimit before the next shot is
						// allowed.
						if (!isCooling && !isFiring) {
							if (!isLaser) {
								aiGun.WeaponFire ();
							} else {
								aiLaser.firing = true;
							}
							isFiring = true;
							StartCoroutine (EndFiring ());
						} else {
							timer += Time.deltaTime;
							if (timer >= timerLimit) {
								timer = 0f;
								isCooling = false;
							}
						}
					}
				}
			}
		}
		else {
			if (isLaser && !isPlayer)
				aiLaser.firing = false;
			gun.localRotation = qGunCache;
			gun.localRotation = Quaternion.RotateTowards ( gun.localRotation, qGunCache, gunDegreesPerSecond * Time.deltaTime );
			trans.localRotation = Quaternion.RotateTowards ( transform.localRotation, qTurretCache, turretDegreesPerSecond * Time.deltaTime );
		}
	}

	/**
	 * Min value method for ease of closest vehicle checking.
	 */
	float MinValue( float[] values ) {
		// An empty array returns PositiveInfinity.
		float min = float.PositiveInfinity;
		for ( int j = 0 ; j < values.Length ; j++ )
			min = Mathf.Min ( min, values[j] );
		return min;
	}

	/// <summary>
	/// A laser shot lasts laserShotDuration and a gun shot waits timerLimit. Only after that wait
	/// does cooldown begin, with timer reset to 0.
	/// </summary>
	private IEnumerator EndFiring()
	{
		if (isLaser) {
			yield return new WaitForSeconds (laserShotDuration);
		} 
		else {
			yield return new WaitForSeconds (timerLimit);
		}
		
		if (isLaser) {
			aiLaser.firing = false;
		}

		isFiring = false;
		isCooling = true;
		timer = 0f;
	}

	/**
	 * Target identification for AI turrets. Targets the player's center of mass while the player
	 * is within the max targeting distance (compared as squared magnitude).
	 */
	void FindPlayerTarget ()
	{
		if (playerObject != null) {
			// Squared distances skip the square root, so the limit is squared too: a range of 40
			// compares against 1600.
			currentTargetDistance = (playerObject.transform.position - transform.position).sqrMagnitude;
			if (currentTargetDistance < maxTargetingDistance * maxTargetingDistance) {
				// The turret aims at the player's child "CoM" rather than its pivot, and a missing
				// "CoM" child fails here.
				target = playerObject.transform.FindChild ("CoM").transform;
			} else {
				target = null;
			}
		} else {
			target = null;
		}
	}

	/**
	* Target identification for the player turret. Calculates the smallest distance of the active AI vehicles to the turret
	* and sets the nearest living one as target. Distances are compared as squared magnitude.
	*/
	void FindClosestTarget ()
	{
		
		// While locked, the player turret only leaves the lock once the target reaches max range.
		// Then canSeek turns true, the lock UI is toggled, and the normal search runs in the same
		// call.
		if (!canSeek) {
			if (target != null) {
				float distance = (target.transform.position - transform.position).sqrMagnitude;
				if (distance >= maxTargetingDistance * maxTargetingDistance) {
					canSeek = true;
					TankLockTarget ltTarget = FindObjectOfType<TankLockTarget> ();
					ltTarget.LockToggleOnClick ();
				} else {
					return;
				}
			} else {
				return;
			}
		}


		if (vam.activeAiTransforms.Length > 0) {
			// distanceArray shares indices with activeAiTransforms, which lets m below map back to
			// the vehicle; a dead vehicle counts as infinitely far.
			float[] distanceArray = new float[vam.activeAiTransforms.Length];
			int j = 0;
			foreach (Transform aiTransform in vam.activeAiTransforms) {
				distanceArray [j] = aiTransform.GetComponent<VoxelDamageManager> ().isDead ? float.PositiveInfinity : (aiTransform.position - transform.position).sqrMagnitude;
				j++;
			}
			float minDistance = MinValue (distanceArray);
			currentTargetDistance = minDistance;
			int index = 0;
			int m = 0;
			foreach (float distance in distanceArray) {
				// On a tie, the last living vehicle at the minimum distance wins.
				if (distance == minDistance) {
					if (vam.activeAiTransforms [m].GetComponent<VoxelDamageManager> ().isDead == false) {
						index = m;
						currentTargetDistance = distance;
					}
				}
				m++;
			}


			if (currentTargetDistance < maxTargetingDistance * maxTargetingDistance) {
				target = vam.activeAiTransforms [index];
			} else {
				target = null;
			}
		} else {
			target = null;
		}
	}

	/**
	* Set canSeek boolean from objects other than turret.
	* @param status State to set canSeek boolean
	* @return Void.
	*/
	public void SetCanSeek (bool status)
	{
		if (canSeek != status)
			canSeek = status;
	}
}
