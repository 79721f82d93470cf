/*
 * Turns a whole number into text and shows it in the Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayTotal : MonoBehaviour {

	public void Display (int total) {
		GetComponent<Text>().text = total.ToString();
	}
}
