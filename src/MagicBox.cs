/*
 * Switches the result display to the win label and passes the score to a DisplayTotal under it
 * when one exists; AnimateBox sets the platform's PlatformEngaged animator flag.
 */
using UnityEngine;

public class MagicBox : MonoBehaviour {
	
	public GameObject platform;
	public GameObject winLabel;
	public GameObject looseLabel;
	
	void Start () {

	}
	
	void Update () {
	
	}
	void AnimateBox() {
		platform.GetComponent<Animator>().SetBool("PlatformEngaged", true);
	}
	
	public void DisplayScore(int score) {
		looseLabel.SetActive(false);
		winLabel.SetActive(true);
		
		if (winLabel.GetComponentInChildren<DisplayTotal>()) {
			winLabel.GetComponentInChildren<DisplayTotal>().Display(score);
		}

	}
}
