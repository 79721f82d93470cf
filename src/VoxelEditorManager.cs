/*
 * Sets up the vehicle editor scene. Awake spawns the selected player car, disables all of its
 * scripts and freezes its rigidbody. It then finds the voxel volume and frame, and stores the
 * frame's starting voxel data once per vehicle as a hex string in PlayerPrefs. It reads any saved
 * edit data for that vehicle and wires the frame, camera and prefab into the click, tap and orbit
 * helpers. UI handlers cycle the add/remove/paint mode, set the paint color, show or hide the
 * arrow, wheels and weapon, switch the camera target, and reset or leave the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using PicaVoxel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EVP;

/*********************************************************************
This is the main system behind the Voxel Editor
It allows for the configuration of the player's vehicle as well as 
saving and loading that creation from the HEX pref.
**********************************************************************/

public class VoxelEditorManager : ALRORIOSingleton<VoxelEditorManager>
{
    [Header("Class References")]
    public LeanTapActions lta;
    public VoxelClickActions vca;
    public bl_CameraOrbit orbitCam;
    public Camera mainCam;

    [Header("Click Actions")]
    public ClickAction activeClickAction;
    /// <summary>
    /// Index into ClickAction: 0 Add, 1 Remove, 2 Paint.
    /// </summary>
    public int clickActionIndex;

    [Header("SpawnPosition")]
    public Transform spawnPoint;

    [Header("GameObject References")]
    public GameObject editingObject;
    public Volume eoVolume;
    public Frame eoFrame;

    public GameObject directionArrow;

    /// <summary>
    /// Five orbit targets; only slot 4 is set in Awake, and camTargetIndex starts at 4 to match it.
    /// </summary>
    public Transform[] camTargets;

    [Header("UI References")]
    public Button toggleModeButton;
    public Button wheelToggleButton;
    public Button arrowToggleButton;
    public Image toggleModeSprite;

    public Color addColor;
    public Color removeColor;
    public Color paintColor;

    public Sprite addSprite;
    public Sprite removeSprite;
    public Sprite paintSprite;

    private Color toggleColor;
    /// <summary>
    /// ColorBlock is a struct copied from the mode button in Awake, then reused to tint the other
    /// toggle buttons. They inherit that button's other color states.
    /// </summary>
    private ColorBlock toggleColors;

    [Header("Prefs data")]
    public string prefDataKey = "savedVoxelDataHex";
    public string originalPrefDataKey = "originalVoxelDataHex";
    public int vehicleIndex;
    /// <summary>
    /// Index used when PlayerPrefs holds no "editingVehicleIndex".
    /// </summary>
    public int vehicleIndexOverride;

    public string currentPrefData;
    public string originalPrefData;

    private GameObject weaponObject;
    /// <summary>
    /// Starts false, so the first ToggleWheels call turns the wheel renderers on.
    /// </summary>
    private bool wheelsOn;
    private bool weaponOn = true;
    private int camTargetIndex = 4;

    public enum ClickAction {Add, Remove, Paint}

    void Awake()
    {
        toggleColors = toggleModeButton.colors;
        toggleColors.normalColor = addColor;
        toggleModeButton.colors = toggleColors;

        //Change vehicle selection when loading from main menu

        LoadVehicleIndex();

        // The vehicle index must be loaded before the car is picked from VehicleList.
        camTargets = new Transform[5];

        editingObject = Instantiate(
            VehicleList.Instance.playerCars[vehicleIndex],
            spawnPoint.position,
            spawnPoint.rotation);

        // Every MonoBehaviour on the spawned car is disabled and the rigidbody made kinematic, so
        // it stays a still model while being edited.
        MonoBehaviour[] diableScripts = editingObject.GetComponents<MonoBehaviour>();

        foreach(MonoBehaviour ms in diableScripts)
        {
            ms.enabled = false;
        }

        editingObject.GetComponent<Rigidbody>().isKinematic = true;

        if (editingObject != null)
        {
            eoVolume = GameObject.FindGameObjectWithTag("PicaVoxelVolume").gameObject.GetComponent<Volume>();
            eoFrame = eoVolume.transform.FindChild("Frame").gameObject.GetComponent<Frame>();

            // Saved right after spawning, so the snapshot holds the car's voxel data before any
            // edit in this scene.
            SaveOriginalVoxelData();
        }

        weaponObject = GameObject.FindGameObjectWithTag("Turret").gameObject;

        // Uses vehicleIndex, so it must run after LoadVehicleIndex.
        GetPrefsValues();

        vca.voxelFrameToEdit = eoFrame;
        vca.voxelVolumeToEdit = eoVolume;
       
        // The "BosstDummy" child is both the initial orbit target and camera slot 4.
        orbitCam.Target = editingObject.transform.FindChild("BosstDummy").transform;
        camTargets[4] = editingObject.transform.FindChild("BosstDummy").transform;

        lta.Prefab = editingObject;
        lta.mainCam = mainCam;
    }

    void Start()
    {
    }

    /// <summary>
    /// Compresses the frame, hex-encodes it and writes it only when the per-vehicle original key is
    /// absent, so the first snapshot is never overwritten.
    /// </summary>
    public void SaveOriginalVoxelData()
    {
        Debug.Log("Saving original data to HEX pref using " + GetOriginalPrefKey());

        var compressedByteArray = eoFrame.ToCompressedByteArray();
        var hexCode = ByteArrayToHex(compressedByteArray);

        if (!PlayerPrefs.HasKey(GetOriginalPrefKey()))
        {
            PlayerPrefs.SetString(GetOriginalPrefKey(), hexCode);
        }

    }

    private void LoadVehicleIndex()
    {
        //If no index is found, it means we're in the editor scene, so we load the fall back index. 
        //It should be overridden on the editor for testing.

        //Otherwise, it's probably in game so we use the index saved to pref by the VoxelVehicleModules, which
        //gets set as soon as the load menu is activated.

        if (!PlayerPrefs.HasKey("editingVehicleIndex"))
        {
            vehicleIndex = vehicleIndexOverride; 
        }
        else
        {
            vehicleIndex = PlayerPrefs.GetInt("editingVehicleIndex"); 
        }
    }

    /// <summary>
    /// Reads the per-vehicle saved edit string, or an empty string when nothing has been saved yet.
    /// </summary>
    private void GetPrefsValues()
    {
        //Changed key to include vehicle index because HEX data needs to be separate per vehicle
        if (PlayerPrefs.HasKey(prefDataKey + "_" + vehicleIndex) == false)
        {
            currentPrefData = string.Empty;
        }
        else
        {
            currentPrefData = PlayerPrefs.GetString(prefDataKey + "_" + vehicleIndex);
        }
    }

    public string GetCurrentPrefKey()
    {
        return prefDataKey + "_" + vehicleIndex;
    }

    public string GetOriginalPrefKey()
    {
        return originalPrefDataKey + "_" + vehicleIndex;
    }
    

	void Update ()
    {
	
	}

    /// <summary>
    /// BitConverter gives pairs joined by dashes, e.g. bytes 0x0A and 0x1B become "0A-1B", and
    /// removing the dashes yields "0A1B".
    /// </summary>
    public string ByteArrayToHex(byte[] ba)
    {
        string hex = BitConverter.ToString(ba);

        return hex.Replace("-", string.Empty);
    }

    /// <summary>
    /// Reverses ByteArrayToHex by parsing two characters at a time as base 16; it expects an
    /// even-length string of hex pairs.
    /// </summary>
    public byte[] StringToByteArray(string hex)
    {
        int NumberChars = hex.Length;
        byte[] bytes = new byte[NumberChars / 2];
        for (int i = 0; i < NumberChars; i += 2)
            bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);

        return bytes;
    }

    /// <summary>
    /// Deletes this vehicle's saved edit data and reloads the scene, so Awake runs again and finds
    /// no saved data.
    /// </summary>
    public void ReloadOriginalData()
    {
        if (PlayerPrefs.HasKey(GetCurrentPrefKey()) == true)
        {
            PlayerPrefs.DeleteKey(GetCurrentPrefKey());
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Advances through the enum's values and wraps to 0 after the last, e.g. 2 goes to 0. It then
    /// sets the matching action, button color and sprite.
    /// </summary>
    public void ToggleClickAction()
    {
        int enumLength = Enum.GetValues(typeof(ClickAction)).Length;

        clickActionIndex++;
        
        if (clickActionIndex > enumLength - 1)
        {
            clickActionIndex = 0;
        }

        if (clickActionIndex == 0)
        {
            activeClickAction = ClickAction.Add;
            toggleColors.normalColor = addColor;
            toggleModeButton.colors = toggleColors;
            toggleModeSprite.sprite = addSprite;
        }

        if (clickActionIndex == 1)
        {
            activeClickAction = ClickAction.Remove;
            toggleColors.normalColor = removeColor;
            toggleModeButton.colors = toggleColors;
            toggleModeSprite.sprite = removeSprite;
        }

        if (clickActionIndex == 2)
        {
            activeClickAction = ClickAction.Paint;
            toggleColors.normalColor = paintColor;
            toggleModeButton.colors = toggleColors;
            toggleModeSprite.sprite = paintSprite;
        }
    }

    public void ToggleEditMode()
    {

    }

    /// <summary>
    /// Expects "r,g,b" in 0–255, e.g. "255,128,0" becomes roughly (1, 0.502, 0) after dividing by
    /// 255.
    /// </summary>
    public void SetActiveColor(string rgbString)
    {
        //Set activeVoxelColor in vca so the voxel click actions applies that color.

        string[] rgbValues = rgbString.Split(',');
        float r = float.Parse(rgbValues[0]);
        float g = float.Parse(rgbValues[1]);
        float b = float.Parse(rgbValues[2]);

        r = r / 255;
        g = g / 255;
        b = b / 255;

        vca.activeVoxelColor = new Color(r, g, b);
    }

    public void ToggleArrow()
    {
        if (directionArrow.activeInHierarchy)
        {
            directionArrow.SetActive(false);
            toggleColors.normalColor = removeColor;
            arrowToggleButton.colors = toggleColors;
        }
        else
        {
            directionArrow.SetActive(true);
            toggleColors.normalColor = addColor;
            arrowToggleButton.colors = toggleColors;
        }
    }

    /// <summary>
    /// Shows or hides every wheel's mesh renderer and tints the wheel button with the add or remove
    /// color.
    /// </summary>
    public void ToggleWheels()
    {
        //Getting references and turning them off when wheels on
        VehicleController vCont = editingObject.GetComponent<VehicleController>();

        if (wheelsOn)
        {
            toggleColors.normalColor = removeColor;
            wheelToggleButton.colors = toggleColors;

            foreach (Wheel wheel in vCont.wheels)
            {
                wheel.wheelTransform.GetComponent<MeshRenderer>().enabled = false;
            }

            wheelsOn = false;
        }
        else
        {
            toggleColors.normalColor = addColor;
            wheelToggleButton.colors = toggleColors;

            foreach (Wheel wheel in vCont.wheels)
            {
                wheel.wheelTransform.GetComponent<MeshRenderer>().enabled = true;
            }

            wheelsOn = true;
        }
    }

    /// <summary>
    /// Shows or hides the object tagged "Turret" found in Awake.
    /// </summary>
    public void ToggleWeapon()
    {
        if (weaponOn)
        {
            toggleColors.normalColor = removeColor;
            wheelToggleButton.colors = toggleColors;

            weaponObject.SetActive(false);

            weaponOn = false;
        }
        else
        {
            toggleColors.normalColor = addColor;
            wheelToggleButton.colors = toggleColors;

            weaponObject.SetActive(true);

            weaponOn = true;
        }
    }

    /// <summary>
    /// Cycles through the five slots, wrapping from 4 to 0.
    /// </summary>
    public void ToggleCamTarget()
    {
        camTargetIndex++;
        if (camTargetIndex > 4)
        {
            camTargetIndex = 0;
        }

        orbitCam.Target = camTargets[camTargetIndex];
    }

    public void Back2Menu()
    {
        StartCoroutine(LoadSceneDelayed());
    }

    /// <summary>
    /// Waits 0.2 s, asks the AdManager singleton to show an interstitial, waits 0.4 s more, then
    /// loads scene 0.
    /// </summary>
    IEnumerator LoadSceneDelayed()
    {
        yield return new WaitForSeconds(0.2f);
        ALRORIOSingleton<AdManager>.I.DisplayInterstitial();
        yield return new WaitForSeconds(0.4f);
        SceneManager.LoadScene(0);
    }
}
