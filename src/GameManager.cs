using UnityEngine;

/// <summary>
/// Match state: the player's car, whether the match runs, and the end of the match with its cash.
/// </summary>
public class GameManager : ALRORIOSingleton<GameManager> {

	public bool inGame;
	public GameObject playerObject;
	public float globalTimeScale = 1f;

	void Start () {
		inGame = true;
	}

	/// <summary>
	/// The round's cash goes into the saved coins; a dead player loses the difficulty's share of
	/// it, and a surviving player's cash is kept as the best round when it is at least the saved one,
	/// and the results box shows it.
	/// </summary>
	public void EndGame(string reason) {
		Debug.Log("Game over: " + reason);
		inGame = false;

		VoxelArenaManager vam = ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager>();
		if (reason == "PlayerDeath")
			vam.playerDied = true;

		int roundCash = vam.totalDamage;
		if (vam.playerDied) {
			if (vam.currentDifficultyLevelIndex == 1)
				roundCash = roundCash / 2;
			else if (vam.currentDifficultyLevelIndex == 2)
				roundCash = 0;
		} else if (roundCash >= PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "BestRoundCash")) {
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "BestRoundCash", roundCash);
		}
		PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins") + roundCash);

		MenuHandlerGameplay.Instance.EnableMenu(MenuHandlerGameplay.Instance.gameoverCanvas);
		if (!vam.playerDied)
			FindObjectOfType<MagicBox>().DisplayScore(roundCash);
	}
}
