/*
 * Applies the saved upgrade values to a tank when it spawns. Start sets the forward top speed
 * right away from the "TankSpeedValue_" key of the saved CarIndex, then starts a coroutine that
 * waits 0.1 s and sets shell force and turret turn rate. A missing or zero value leaves the
 * component's own setting unchanged.
 */
using UnityEngine;
using System.Collections;

public class TankUpgrades : MonoBehaviour {
	public EVP.VehicleController vc;
	public Turret_CS turret;
	public TankShellFire tsf;

	// Use this for initialization
	void Start () {
		vc = GetComponent<EVP.VehicleController>();
		// Unlike the coroutine this reads without HasKey, but GetInt also gives 0 when the key is
		// missing.
		int carIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"CarIndex");
		float currentSpeedUpgradeValue = 0f;

		// Speed, like force and aim below, is read for the saved CarIndex.
		if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix()+"TankSpeedValue_"+(carIndex).ToString())) {
			currentSpeedUpgradeValue = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix()+"TankSpeedValue_"+(carIndex).ToString());
		}

		Debug.Log("currentSpeedUpgradeValue="+currentSpeedUpgradeValue);

		// A stored 0 is treated the same as no stored value.
		if (currentSpeedUpgradeValue != 0) {
			vc.maxSpeedForward = currentSpeedUpgradeValue;
		}

		StartCoroutine(ApplyUpgradeValues());
	}

	IEnumerator ApplyUpgradeValues () {
		yield return new WaitForSeconds(0.1f);

		int carIndex = 0;
		float currentForceUpgradeValue = 0f;
		float currentAimUpgradeValue = 0f;

		//carIndex
		if(PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix()+"CarIndex")) {
			carIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"CarIndex");
		}

		//force
		if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix()+"ShootForceValue_"+(carIndex).ToString())) {
			currentForceUpgradeValue = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix()+"ShootForceValue_"+(carIndex).ToString());
		}

		//aim speed
		if (PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix()+"AimSpeedValue_"+(carIndex).ToString())) {
			currentAimUpgradeValue = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix()+"AimSpeedValue_"+(carIndex).ToString());
		}

		// Both values must be non-zero; if only one of them was saved, neither is applied.
		if (currentForceUpgradeValue != 0f && currentAimUpgradeValue != 0f) {
			tsf.shellForce = currentForceUpgradeValue;
			turret.turretDegreesPerSecond = currentAimUpgradeValue;
		}
	}
	
}
