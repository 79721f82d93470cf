using UnityEngine;
using System.Collections;

/// <summary>
/// The player's boost: gathered from pick-ups, spent at once by the nitro button; and the
/// checkpoints the car passes.
/// </summary>
public class PlayerHandler : MonoBehaviour {

	public float currentBoost;
	public GameObject boostParticles;

	public void DoSuperBoost () {
		if (currentBoost <= 0) {
			return;
		}
		GetComponent<Rigidbody>().AddForce(transform.forward * currentBoost, ForceMode.Impulse);
		currentBoost = 0;
		StartCoroutine(ShowBoostParticles());
	}

	// Passing a checkpoint's trigger moves the checkpoint index on.
	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Checkpoint") {
			FindObjectOfType<CheckpointManager>().UpdateCheckpointIndex();
		}
	}

	IEnumerator ShowBoostParticles () {
		boostParticles.SetActive(true);
		yield return new WaitForSeconds(1f);
		boostParticles.SetActive(false);
	}
}
