// Stand-in for the ad service: prints the ad that would be shown.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public void DisplayInterstitial() { Debug.Log("Ad: interstitial shown"); }
	public void DisplayBanner() { Debug.Log("Ad: banner shown"); }
	public void HideBanner() { Debug.Log("Ad: banner hidden"); }
}
