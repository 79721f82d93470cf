/*
 * Reveals four groups of end-of-game objects one after another: Start runs a coroutine that
 * activates each array one second after the one before.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndGameHelper : MonoBehaviour
{

    public GameObject[] stepOne;
    public GameObject[] stepTwo;
    public GameObject[] stepThree;
    public GameObject[] buttons;
    // Use this for initialization
    void Start()
    {

        StartCoroutine(EnableThingsDelayed());

    }

    /// <summary>
    /// Groups appear about 1, 2, 3 and 4 seconds after Start; WaitForSeconds follows scaled time,
    /// so the reveal stalls while Time.timeScale is 0.
    /// </summary>
    IEnumerator EnableThingsDelayed()
    {
        yield return new WaitForSeconds(1f);
        foreach (GameObject g in stepOne)
        {
            g.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        foreach (GameObject g in stepTwo)
        {
            g.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        foreach (GameObject g in stepThree)
        {
            g.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        foreach (GameObject g in buttons)
        {
            g.SetActive(true);
        }
    }

}
