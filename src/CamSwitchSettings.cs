using System;

/// <summary>
/// One camera view of CameraSwitch.
/// </summary>
[Serializable]
public class CamSwitchSettings {

	public enum CamMode { Perspective, Orthographic }

	public float camDistance;
	public float camHeight;
	public float viewHeightRatio;
	public CamMode camMode;
	public string targetTag;
}
