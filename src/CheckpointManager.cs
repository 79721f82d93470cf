using UnityEngine;

/**
 * Checkpoint manager class.
 * Sets up checkpoint look, references to vehicle collisions. 
 */
public class CheckpointManager : MonoBehaviour {
	public Transform LevelCheckpoints;			/**<Level checkpoint transforms pool. */
	public Transform[] checkpoints;				/**<Checkpoint transforms collected for in depth level references. */
	public int totalCheckPoints;	/**<Checkpoint integer collected for in depth level references. */
	public int lastSpotPassedIndex; /**<Index of last passed checkpoint that occurred. */ 
	public string leaderboardID;	/**<Leaderboard identifier. */
	public Material checkpointMat;	/**<Checkpoint upcoming material. */
	public Material checkpointMatAlt;/**<Checkpoint alternate previous passed material. */

	/**
	* Main initialization of collection for level checkpoints, initial state of objects, renderer, mesh states.
	* @return Void.
	*/
	void Start () {
		// Slot 0 holds the spawn start position, so LevelCheckpoints children fill indices
		// 1..childCount. Example: 5 children give an array of 6 and totalCheckPoints 5.
		checkpoints = new Transform[LevelCheckpoints.childCount + 1];
		checkpoints [0] = SceneVehicleSpawner.Instance.startingPosition;

		int count = 1;
		foreach (Transform child in LevelCheckpoints) {
			checkpoints [count] = child.transform;
			// Each checkpoint needs a MeshRenderer in its children, and it is hidden at start.
			checkpoints [count].gameObject.GetComponentInChildren<MeshRenderer> ().enabled = false;
			count++;
		}

		totalCheckPoints = count - 1;
		lastSpotPassedIndex = 0;
	}

	//Called on collision trigger with Checkpoint
	public void UpdateCheckpointIndex(){
		// The index clamps at totalCheckPoints, so triggers past the last checkpoint keep it
		// there. 0 means only the start has been passed.
		lastSpotPassedIndex++;
		if (lastSpotPassedIndex > totalCheckPoints)
			lastSpotPassedIndex = totalCheckPoints;
	}
}
