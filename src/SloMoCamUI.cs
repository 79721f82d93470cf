/*
 * While enabled, the background and label are shown and then blink, hidden for 0.3 seconds and
 * shown for 0.3 seconds in a loop. Disabling stops the loop and hides both.
 */
using UnityEngine;
using System.Collections;

public class SloMoCamUI : MonoBehaviour {

    public GameObject bgImg;
    public GameObject textLabel;
    private Coroutine blinkRoutine;

    void OnEnable()
    {
		bgImg.SetActive(true);
		textLabel.SetActive(true);
		    	
		blinkRoutine = StartCoroutine(Blink());
    }
    
    void OnDisable()
    {
		if (blinkRoutine != null)
			StopCoroutine(blinkRoutine);
		blinkRoutine = null;
		bgImg.SetActive(false);
		textLabel.SetActive(false);
    }


	IEnumerator Blink()
	{
	    while (true)
	    {
			yield return new WaitForSeconds(0.3f);
	    	
	    	bgImg.SetActive(false);
			textLabel.SetActive(false);

			yield return new WaitForSeconds(0.3f);

	    	bgImg.SetActive(true);
			textLabel.SetActive(true);

	    }      
	    
	}
	
    // Update is called once per frame
    void Update ()
    {

    }
}
