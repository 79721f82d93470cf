/*
 * Sets this object's Text at the end of a round from the VoxelArenaManager's results. If the
 * player survived, the round's totalDamage is compared with the stored best cash, and the alert
 * shows when it ties or beats that best. If the player died, the text turns red and shows the cash
 * penalty for the current difficulty.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreInfo : MonoBehaviour {

	public Text highScoreAlert;
	int roundGameScore;
	int thisRoundScore;
	public int currentDifficultyLevelIndex;

	void Start () {

		VoxelArenaManager vam = SimulatorManager.I.gameObject.GetComponent<VoxelArenaManager>();

		currentDifficultyLevelIndex = vam.currentDifficultyLevelIndex;

		if(vam.playerDied == false){
			// GetInt returns 0 when the key is missing, so any non-negative first score counts as
			// a new high score.
			roundGameScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"BestRoundCash");
			thisRoundScore = vam.totalDamage;

			if(thisRoundScore >= roundGameScore){
				GetComponent<Text>().text = "Best so far: $"+thisRoundScore.ToString();
				highScoreAlert.text = "NEW HIGH SCORE!";
				highScoreAlert.gameObject.SetActive(true);
			}else{
				GetComponent<Text>().text = "Best so far: $"+roundGameScore.ToString();
				highScoreAlert.text = "NEW HIGH SCORE!";
				highScoreAlert.gameObject.SetActive(false);
			}
		}else{
			string finalPenalty = "0";
			GetComponent<Text>().color = Color.red;
			
			// An index other than 0–2 leaves the penalty as "0" and keeps the alert's existing
			// text.
			if(currentDifficultyLevelIndex == 0){
				finalPenalty = "0%";
				highScoreAlert.text = string.Empty;
			}else if(currentDifficultyLevelIndex == 1){
				finalPenalty = "50%";
				highScoreAlert.text = "50% cash earned.";
			}else if(currentDifficultyLevelIndex == 2){
				finalPenalty = "100%";
				highScoreAlert.text = "No cash earned :/";
			}

			GetComponent<Text>().text = "Lose penalty: "+finalPenalty;
			highScoreAlert.gameObject.SetActive(true);
		}
	}
		
}
