using UnityEngine;
using System.Collections;
using PicaVoxel;

/// <summary>
/// Counts the voxels a car has lost. An opponent's losses score for the player and it dies through
/// AIisDead; the player dies once the losses reach totalHP in a match.
/// </summary>
public class VoxelDamageManager : MonoBehaviour {

	public bool isPlayer;
	public bool isActive = true;
	public bool isDead;
	public int totalHP;
	public int destroyedChunks;
	public int activeChunks;
	public int poolCarIndex;
	public Volume voxelVolume;
	public GameObject explosionParticle;
	public GameObject fireParticle;
	public GameObject smokeParticle;
	public GameObject hpCanvas;
	public float recycleDelay = 3f;

	void Update () {
		if (isPlayer && !isDead && destroyedChunks >= totalHP && ALRORIOSingleton<GameManager>.I.inGame) {
			isDead = true;
			ALRORIOSingleton<GameManager>.I.EndGame("PlayerDeath");
		}
	}

	/// <summary>
	/// Sent by the exploder with the number of voxels it removed.
	/// </summary>
	public void AddDestroyedChunks (int amount) {
		destroyedChunks += amount;
		if (!isPlayer) {
			ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager>().UpdateScore(amount);
		}
	}

	public void AIisDead () {
		isDead = true;
		explosionParticle.SetActive(true);
		fireParticle.SetActive(true);
		smokeParticle.SetActive(true);
		hpCanvas.SetActive(false);

		SAICSmartAICar ai = GetComponent<SAICSmartAICar>();
		ai.navigator.Stop();
		ai.enabled = false;

		ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager>().UpdateOppCounter(1);
		ALRORIOSingleton<SimulatorManager>.I.GetComponent<PowerUpManagerVoxel>().DropHealth(transform);
		StartCoroutine(RecycleDelayed());
	}

	/// <summary>
	/// RecycleOpponent undoes all of AIisDead and parks the car in the pool.
	/// </summary>
	IEnumerator RecycleDelayed () {
		yield return new WaitForSeconds(recycleDelay);
		ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager>().RecycleOpponent(poolCarIndex);
	}
}
