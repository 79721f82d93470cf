/*
 * A pickup that spins in place and reacts once when touched, then hides itself and is destroyed
 * half a second later. Explode pickups react to objects tagged "Chasis": they play a blast sound,
 * show a particle, send BombPowerUp to the SimulatorManager and push the toucher's root Rigidbody
 * with an explosion. Other pickups react to the PlayerBody layer and send CoinCollected,
 * RepairPowerUp or BoostPowerUp according to their flags. Sounds play from a short-lived 2D
 * AudioSource object.
 */
using UnityEngine;
using System.Collections;
public class PowerUpVoxel : MonoBehaviour {

	private Collider myCollider;
	private Transform myTransform;
	public float timeAmount;
	private Coin coinTrigger;
	public bool giveHealth,giveBoost,explode,isCoin;

	[Header("Explode Varibles")]
	public GameObject explodeParticle;
	public float radius;
	public float power;
	
	public float rotationSpeed = 60.0f;
	public float dissapearTime = 30.0f;

	[Header("Coin Varibles")]
	public int coinValue;
	public float explosionOffset = 3.0f;
	// Use this for initialization
	void Start()
	{	
		// Each trigger branch disables this collider first, so further contacts stop raising
		// trigger events and the pickup fires only once.
		myCollider = gameObject.GetComponent<Collider>();
		myTransform = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Rotate the object around its local Y axis at rotationSpeed degrees per second
		myTransform.Rotate(0, rotationSpeed * Time.deltaTime, 0); 
	}
	
	IEnumerator DestroySelf()
	{
		// Wait for a specific time.
		yield return new WaitForSeconds (dissapearTime);
		// Destroy this object
		Destroy (this.gameObject);
	}
	
	private void OnTriggerEnter(Collider col)
	{
		// Explode pickups answer only to the "Chasis" tag and the others only to the PlayerBody
		// layer, so a non-explode pickup touched by a chassis does nothing.
		if (col.gameObject.tag == "Chasis"	&& explode)
		{
			myCollider.enabled = false;
			SoundEffects (MenuHandlerGameplay.Instance.blastSFX);
			explodeParticle.SetActive (true);
			// DontRequireReceiver means no error is raised when nothing on the manager's object
			// handles BombPowerUp.
			ALRORIOSingleton<SimulatorManager>.I.gameObject.SendMessage("BombPowerUp",gameObject, SendMessageOptions.DontRequireReceiver);
			// Random.Range with ints excludes the max, so explosionSide is 1, 2 or 3 and one branch
			// always sets pos.
			int explosionSide = Random.Range(1, 4);
			Vector3 pos = Vector3.zero;
			
			
			if (explosionSide == 1) 
			{
				pos = transform.position;
			}
			else if (explosionSide == 2) 
			{
				// With the pickup at x = 10 and explosionOffset 3, the blast origin is x = 13 here
				// and x = 7 in the next branch.
				pos = new Vector3(transform.position.x + explosionOffset,transform.position.y,transform.position.z);
			}
			else if (explosionSide == 3) 
			{
				pos = new Vector3(transform.position.x - explosionOffset,transform.position.y,transform.position.z);
			}
			
			// An upwards modifier of 3 raises the apparent origin so the car is also lifted, and
			// Impulse applies the whole force at once.
			col.transform.root.gameObject.GetComponent<Rigidbody>().AddExplosionForce(power, pos, radius, 3.0F,ForceMode.Impulse);

			// Only the renderer and collider are turned off, not the GameObject, so the coroutine
			// on this component keeps running until the delayed Destroy.
			gameObject.GetComponent<MeshRenderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
			
			StartCoroutine(DestroyObjectDelayed());
			
			
		}
		else if (col.gameObject.layer == LayerMask.NameToLayer("PlayerBody") && !explode) 
		{
			myCollider.enabled = false;
			// The flags are checked independently, so a pickup with several set sends each message
			// and plays each sound.
			if (isCoin) 
			{	
				ALRORIOSingleton<SimulatorManager>.I.gameObject.SendMessage("CoinCollected",gameObject, SendMessageOptions.DontRequireReceiver);		
				SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
			}
			if (giveHealth) 
			{
				ALRORIOSingleton<SimulatorManager>.I.gameObject.SendMessage("RepairPowerUp",gameObject, SendMessageOptions.DontRequireReceiver);
				SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
			}
			if (giveBoost) 
			{
				ALRORIOSingleton<SimulatorManager>.I.gameObject.SendMessage("BoostPowerUp",gameObject, SendMessageOptions.DontRequireReceiver);				
				SoundEffects (MenuHandlerGameplay.Instance.batterySFX);
			}
			

			gameObject.GetComponent<MeshRenderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
			StartCoroutine(DestroyObjectDelayed());
		}
		
	}
	
	IEnumerator DestroyObjectDelayed()
	{
		yield return new WaitForSeconds(0.5f);
		Destroy (gameObject);
	}

	/// <summary>
	/// The sound object is named after the clip and destroyed after the clip's length. spatialBlend
	/// 0 makes it play at the same volume wherever the listener is.
	/// </summary>
	void SoundEffects(AudioClip sfxClip)
	{
		GameObject sfx = new GameObject(sfxClip.name);
		sfx.AddComponent<AudioSource>();
		// It is parented to the pickup's parent, not to the pickup, so destroying the pickup 0.5
		// seconds later does not cut the sound short.
		sfx.transform.parent = transform.parent;
		sfx.transform.localPosition = Vector3.zero;
		sfx.GetComponent<AudioSource>().spatialBlend = 0.0f;
		sfx.GetComponent<AudioSource>().volume = 0.7f;
		sfx.GetComponent<AudioSource>().clip = sfxClip;
		sfx.GetComponent<AudioSource>().Play();
		Destroy(sfx, sfxClip.length);
	}
}
