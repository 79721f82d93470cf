/*
 * Drives module selection in the showroom and fires the spawned weapon in gameplay. ActivateModule
 * opens the controls for one module type, restores its saved index, picks that type's prefab array
 * and points the module camera at a tagged target. Next and Prev wrap the index and replace the
 * spawned module under the tagged slot. They also record the index on VoxelVehicleModules and in
 * PlayerPrefs. In scenes with build index above 1, the weapon controllers are found after a
 * one-second delay, and Update fires whichever one of them is present.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/*********************
Main class managing the editing of modules in game, as 
it controlls the spawned modules themselves
**********************/

public class VoxelModuleManager : MonoBehaviour
{
    [Header("UI references")]
    public GameObject moduleControls;
    public GameObject moduleButtons;
    public Text moduleTitle;
    public Text moduleNumLabel;

    [Header("Other references")]
    public GameObject moduleCamera;
    public GameObject showroomModuleCamera;
    public VoxelVehicleModules voxelVehicleMods;
    public csGun weaponModuleController;
    public csLaserFireController laserModuleController;

    [Header("Module arrays")]
    public GameObject[] ammoModules;
    public GameObject[] armorModules;
    public GameObject[] engineModules;
    public GameObject[] specialModules;
    public GameObject[] weaponModules;

    [Header("Debug values")]
    public int currentModuleIndex;
    public string activeModuleName;
    public GameObject currentSpawnedModule;
    public Transform currentModuleTransform;

    /// <summary>
    /// Set by ActivateModule; it must run before Next or Prev, which read its length.
    /// </summary>
    public GameObject[] activeModules; //Temporary array for whatever module is in use

	// Use this for initialization
	void Start ()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            moduleCamera.SetActive(false);
        }

        if (SceneManager.GetActiveScene().buildIndex > 1)
        {
           StartCoroutine(AssignVoxelWeaponDelayed());
        }
	}

    /// <summary>
    /// Waits one second before looking up the gun and laser controllers on the "TurretUpper"
    /// object.
    /// </summary>
    IEnumerator AssignVoxelWeaponDelayed()
    {
        yield return new WaitForSeconds(1);
        weaponModuleController = GameObject.FindGameObjectWithTag("TurretUpper").GetComponent<csGun>();
        laserModuleController = GameObject.FindGameObjectWithTag("TurretUpper").GetComponent<csLaserFireController>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The gun fires only when a gun was found and no laser, so a turret carrying both fires
        // neither.
        if (CrossPlatformInputManager.GetAxisRaw("FireVoxelWeapon") == 1)
        {
            if ((weaponModuleController != null) && (laserModuleController == null))
            {
                weaponModuleController.WeaponFire();
            }
        }

        // The laser stays on only while the axis reads exactly 1.
        if ((laserModuleController != null) && (weaponModuleController == null))
        {
            if (CrossPlatformInputManager.GetAxisRaw("FireVoxelWeapon") == 1)
            {
                laserModuleController.firing = true;
            }
            else if (CrossPlatformInputManager.GetAxisRaw("FireVoxelWeapon") != 1)
            {
                laserModuleController.firing = false;
            }
        }
	}

    /// <summary>
    /// moduleType is expected to be "Ammo", "Armor", "Engine", "Special" or "Weapon". It selects
    /// the array, the pref key and the two tags.
    /// </summary>
    public void ActivateModule(string moduleType)
    {
        if (voxelVehicleMods == null)
        {
            voxelVehicleMods = Showroom.Instance.currentCar.GetComponent<VoxelVehicleModules>();
        }

        moduleControls.SetActive(true);
        moduleButtons.SetActive(false);
        moduleTitle.text = moduleType;

        Showroom.Instance.RemoveShowroomRotation();

        moduleCamera.SetActive(true);
        showroomModuleCamera.SetActive(false);

        // Saved index key, e.g. for "Ammo" it is the prefix plus "_AmmoModule".
        if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "_" + moduleType + "Module"))
        {
            currentModuleIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_" + moduleType + "Module");
        }
        else
        {
            currentModuleIndex = 0;
        }

        // Any other type leaves activeModules unchanged from the previous call.
        if (moduleType == "Ammo")
        {
            activeModules = ammoModules;
        }
        else if (moduleType == "Armor")
        {
            activeModules = armorModules;
        }
        else if (moduleType == "Engine")
        {
            activeModules = engineModules;
        }
        else if (moduleType == "Special")
        {
            activeModules = specialModules; 
        }
        else if (moduleType == "Weapon")
        {
            activeModules = weaponModules;
        }

        moduleNumLabel.text = activeModules[currentModuleIndex].gameObject.name;

        // E.g. "Engine" looks for the tags "EngineCamTarget" and "EngineModule".
        string camTargetTag = moduleType + "CamTarget";
        string moduleTag = moduleType + "Module";

        Transform camTarg = GameObject.FindGameObjectWithTag(camTargetTag).transform;
        currentModuleTransform = GameObject.FindGameObjectWithTag(moduleTag).transform;

        moduleCamera.GetComponent<SmootherFollow>().target = camTarg;

        activeModuleName = moduleType;
    }

    public void DeactivateModule()
    {
        moduleControls.SetActive(false);
        moduleButtons.SetActive(true);

        Showroom.Instance.AddShowroomRotation();

        moduleCamera.SetActive(false);
        showroomModuleCamera.SetActive(true);

        // Cleared on exit; ActivateModule reloads the saved index next time.
        currentModuleIndex = 0;
    }

    /// <summary>
    /// Wraps past the end, e.g. with 3 modules index 2 goes to 0. It then stores the index on the
    /// vehicle, respawns the module and saves the index to PlayerPrefs.
    /// </summary>
    public void NextActiveModule()
    {
        currentModuleIndex++;
        if (currentModuleIndex > activeModules.Length - 1)
        {
            currentModuleIndex = 0;
        }

        if (activeModuleName == "Ammo")
        {
            activeModules = ammoModules;
            voxelVehicleMods.ammoModIndex = currentModuleIndex;
        }
        else if (activeModuleName == "Armor")
        {
            activeModules = armorModules;
            voxelVehicleMods.armorModIndex = currentModuleIndex;
        }
        else if (activeModuleName == "Engine")
        {
            activeModules = engineModules;
            voxelVehicleMods.engineModIndex = currentModuleIndex;
        }
        else if (activeModuleName == "Special")
        {
            activeModules = specialModules;
            voxelVehicleMods.specialModIndex = currentModuleIndex;
        }
        else if (activeModuleName == "Weapon")
        {
            activeModules = weaponModules;
            voxelVehicleMods.weaponModIndex = currentModuleIndex;
        }

        SpawnModuleByIndex(currentModuleIndex);
        currentSpawnedModule.transform.SetParent(currentModuleTransform);

        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_" + activeModuleName + "Module", currentModuleIndex);
        Debug.Log("Setting " + VehicleList.Instance.getPrefsPrefix() + "_" + activeModuleName + "Module, index value: " + currentModuleIndex);

        moduleNumLabel.text = currentSpawnedModule.gameObject.name;
    }

    /// <summary>
    /// Wraps below zero, e.g. with 3 modules index 0 goes to 2. The rest matches NextActiveModule.
    /// </summary>
    public void PrevActiveModule()
    {
        currentModuleIndex--;
        if (currentModuleIndex < 0)
        {
            currentModuleIndex = activeModules.Length - 1;
        }

        if (activeModuleName == "Ammo")
        {
            activeModules = ammoModules;
            voxelVehicleMods.ammoModIndex = currentModuleIndex;
        }
        else if (activeModuleName == "Armor")
        {
            activeModules = armorModules;
            voxelVehicleMods.armorModIndex = currentModuleIndex;
        }
        else if (activeModuleName == "Engine")
        {
            activeModules = engineModules;
            voxelVehicleMods.engineModIndex = currentModuleIndex;
        }
        else if (activeModuleName == "Special")
        {
            activeModules = specialModules;
            voxelVehicleMods.specialModIndex = currentModuleIndex;
        }
        else if (activeModuleName == "Weapon")
        {
            activeModules = weaponModules;
            voxelVehicleMods.weaponModIndex = currentModuleIndex;
        }

        SpawnModuleByIndex(currentModuleIndex);
        currentSpawnedModule.transform.SetParent(currentModuleTransform);

        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_" + activeModuleName + "Module", currentModuleIndex);
        Debug.Log("Setting " + VehicleList.Instance.getPrefsPrefix() + "_" + activeModuleName + "Module, index value: " + currentModuleIndex);

        moduleNumLabel.text = currentSpawnedModule.gameObject.name;
    }

    /// <summary>
    /// Destroys every child of the module slot, then instantiates the chosen prefab there. Unity's
    /// Destroy is deferred to the end of the frame, so removing children while looping over them is
    /// allowed.
    /// </summary>
    private void SpawnModuleByIndex(int modIndex)
    {
        //Removing old ones first

        foreach (Transform t in currentModuleTransform)
        {
            Destroy(t.gameObject);
        }

        currentSpawnedModule = Instantiate(
            activeModules[modIndex],
            currentModuleTransform.position,
            currentModuleTransform.rotation);

        // Removes the "(Clone)" suffix Unity adds, so the label shows the prefab's name.
        currentSpawnedModule.name = currentSpawnedModule.name.Replace("(Clone)", string.Empty);
        currentSpawnedModule.transform.SetParent(currentModuleTransform);
    }

    public void FireWeaponModule()
    {
        weaponModuleController.WeaponFire();
    }
}
