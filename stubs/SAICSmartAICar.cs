// Stand-in for the smart AI car package: the AI driver component and its navigator, which can be
// stopped and resumed; no driving is simulated.
using System;
using UnityEngine;

public class SAICSmartAICar : MonoBehaviour
{
	public SAICNavigator navigator = new SAICNavigator();
}

[Serializable]
public class SAICNavigator
{
	public bool isStopped;

	public void Stop() { isStopped = true; }
	public void Resume() { isStopped = false; }
}
