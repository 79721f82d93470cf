using UnityEngine;

/// <summary>
/// Takes the dead opponents that have no voxels out of the arena.
/// </summary>
public class ArenaEndlessManager : MonoBehaviour {

	public int deadOpponentCount;

	public void AI_Died (GameObject ai) {
		deadOpponentCount++;
		ai.SetActive(false);
	}
}
