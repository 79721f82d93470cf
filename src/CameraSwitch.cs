using UnityEngine;
using System.Collections;

/// <summary>
/// This script is used to switch the player's camera angle.
/// </summary>
public class CameraSwitch : MonoBehaviour
{
    /// <summary>
    /// The player camera.
    /// </summary>
    public EVP.VehicleCameraController playerCam;

    /// <summary>
    /// The camera settings.
    /// </summary>
    private EVP.CameraSmoothFollowSettings settings;

    /// <summary>
    /// The main camera.
    /// </summary>
    private Camera mainCamera;

    /// <summary>
    /// The perspective camera.
    /// </summary>
    public GameObject persCamera;

    /// <summary>
    /// The orthographic camera.
    /// </summary>
    public GameObject orthCamera;

    /// <summary>
    /// The cam settings.
    /// </summary>
    public CamSwitchSettings[] camSettings;

    /// <summary>
    /// The index to the cam and its settings.
    /// </summary>
    public int camSettingIndex;

    /// <summary>
    /// Start this instance and initialise the camera and its settings.
    /// </summary>
    private void Start()
    {
        // Get objects.
        playerCam = gameObject.GetComponent<EVP.VehicleCameraController>();

        // Get settings.
        settings = playerCam.smoothFollowSettings;

        // Set the index to the cam and its settings.
        camSettingIndex = 1;

        // Index 1 is the first view applied, so camSettings needs at least two entries.
        StartCoroutine(SetupCamDelayed()); // Setup the camera.
    }

    /// <summary>
    /// Setups the camera delayed.
    /// </summary>
    IEnumerator SetupCamDelayed()
    {
        // The view applied after this delay is whichever index is current, including one changed
        // by NextCamera in the meantime.
        yield return new WaitForSeconds(0.5f);

        SetupCamera();
    }

    /// <summary>
    /// Setups the camera.
    /// </summary>
    void SetupCamera()
    {
        // Set the camera's settings.
        settings.distance = camSettings[camSettingIndex].camDistance;
        settings.height = camSettings[camSettingIndex].camHeight;
        settings.viewHeightRatio = camSettings[camSettingIndex].viewHeightRatio;

        // Switch camera to either the perspective or orthographic, depending on the selected camera in the array.
        if (camSettings[camSettingIndex].camMode.ToString() == "Perspective")
        {
            persCamera.SetActive(true);
            orthCamera.SetActive(false);
            mainCamera = persCamera.GetComponent<Camera>();
        }
        else
        {
            // Any camMode other than Perspective selects the orthographic camera, and the new
            // camera is activated before the other is turned off.
            orthCamera.SetActive(true);
            persCamera.SetActive(false);
            mainCamera = orthCamera.GetComponent<Camera>();
        }

        // Update target for the camera.
        Transform target = GameObject.FindGameObjectWithTag(camSettings[camSettingIndex].targetTag).transform;
        // If no object carries targetTag, the line above throws and the previous target stays.
        playerCam.target = target;

        return;
    }

    /// <summary>
    /// Switch to next camera in the array.
    /// </summary>
    public void NextCamera()
    {
        // Get the next camera.
        camSettingIndex++;
        // This wraps past the end, e.g. with 3 views index 2 goes to 3 and then back to 0.
        if (camSettingIndex > camSettings.Length - 1)
        {
            camSettingIndex = 0;
        }

        SetupCamera();
    }
}
