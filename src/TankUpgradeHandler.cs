/*
 * Runs the upgrade screen for three tank stats: top speed, shell force and aim speed. PullData
 * copies the coin total from MenuHandlerMainMenu and the three bought-upgrade counts from
 * PlayerPrefs, then redraws sliders, buy icons and price labels. Each Upgrade method charges one
 * price, raises one count, stores the count and the remaining coins, and redraws. SaveDataForTank
 * turns the counts into final stat values under the "TankSpeedValue_", "ShootForceValue_" and
 * "AimSpeedValue_" keys that TankUpgrades reads. Every key starts with
 * VehicleList.Instance.getPrefsPrefix() and ends with selectedCarIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankUpgradeHandler : MonoBehaviour {
	[Header("References")]
	public Slider speedSlider;
	public Slider forceSlider;
	public Slider aimSpeedSlider;
	
	public Text speedPriceLabel;
	public Text forcePriceLabel;
	public Text aimPriceLabel;
	
	public Image speedBuyImage;
	public Image forceBuyImage;
	public Image aimBuyImage;
	
	public Sprite maxOutImage;
	public Sprite noBuyImage;
	public Sprite buyImage;
	
	[Header("Starting Values")]
	public float[] startingTopSpeeds;
	public float[] startingShootForces;
	public float[] startingAimSpeeds;
	
	[Header("Debug")]
	public int selectedCarIndex = 0;
	/// <summary>
	/// Local copy of MenuHandlerMainMenu.Instance.playerCoins, used for the affordability checks;
	/// it is refreshed after every purchase.
	/// </summary>
	public int playerCash;
	
	/// <summary>
	/// Counts of upgrades bought per stat; each stat is its starting value plus its factor times
	/// this count, and buying stops once a count reaches maxUpgrades.
	/// </summary>
	public int currentSpeedUpgradeIndex;
	public int currentForceUpgradeIndex;
	public int currentAimSpeedUpgradeIndex;
	
	[Header("Max Values")]
	public float maxTopSpeed;
	public float maxShootForce;
	public float maxAimSpeed;
	public int maxUpgrades;
	
	[Header("Upgrade Factors")]
	public float topSpeedUpgFactor;
	public float shootForceUpgFactor;
	public float aimSpeedUpgFactor;
	
	[Header("Price Settings")]
	public int[] priceTopSpeed;
	public int[] priceShootForce;
	public int[] priceAimSpeed;
	
	public void PullData () {
		selectedCarIndex = 0;
		playerCash = MenuHandlerMainMenu.Instance.playerCoins;

		// GetInt returns 0 for a missing key, so a vehicle with nothing stored starts at zero
		// upgrades.
		currentSpeedUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"TankSpeedIndex_"+selectedCarIndex.ToString());
		currentForceUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"ShootIndex_"+selectedCarIndex.ToString());
		currentAimSpeedUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"AimIndex_"+selectedCarIndex.ToString());

		// Sliders go first because SetSliderValues also refreshes the buy icons against the
		// playerCash value just copied.
		SetSliderValues();
		SetNextUpgradePrices();
		
	}

	public void SetSliderValues () {

		// wholeNumbers rounds the speed and force bars to integers; the aim bar below stays
		// fractional.
		speedSlider.wholeNumbers = true;
		speedSlider.maxValue = maxTopSpeed;
		speedSlider.value = startingTopSpeeds[selectedCarIndex] + topSpeedUpgFactor * currentSpeedUpgradeIndex;

		forceSlider.wholeNumbers = true;
		forceSlider.maxValue = maxShootForce;
		forceSlider.value = startingShootForces[selectedCarIndex] + shootForceUpgFactor * currentForceUpgradeIndex;

		aimSpeedSlider.wholeNumbers = false;
		aimSpeedSlider.maxValue = maxAimSpeed;
		aimSpeedSlider.value = startingAimSpeeds[selectedCarIndex] + aimSpeedUpgFactor * currentAimSpeedUpgradeIndex;

		SetIcons();
	}

	/// <summary>
	/// Each buy button has three states: the max-out sprite once the count reaches maxUpgrades, the
	/// no-buy sprite when cash is below the price, otherwise the buy sprite. Only the enabled flag
	/// of the Button component changes, so the button stays visible.
	/// </summary>
	public void SetIcons () {
		// speed slider control sprites
		if(currentSpeedUpgradeIndex < maxUpgrades) {
			if (playerCash >= priceTopSpeed[selectedCarIndex]) {
				speedBuyImage.sprite = buyImage;
				speedBuyImage.GetComponent<Button>().enabled = true;
			} else {
				speedBuyImage.sprite = noBuyImage;
				speedBuyImage.GetComponent<Button>().enabled = false;
			}
		} else {
			speedBuyImage.sprite = maxOutImage;
			speedBuyImage.GetComponent<Button>().enabled = false;
		}
		// force slider control sprites
		if(currentForceUpgradeIndex < maxUpgrades) {
			if (playerCash >= priceShootForce[selectedCarIndex]) {
				forceBuyImage.sprite = buyImage;
				forceBuyImage.GetComponent<Button>().enabled = true;
			} else {
				forceBuyImage.sprite = noBuyImage;
				forceBuyImage.GetComponent<Button>().enabled = false;
			}
		} else {
			forceBuyImage.sprite = maxOutImage;
			forceBuyImage.GetComponent<Button>().enabled = false;
		}
		// aiming slider control sprites
		if(currentAimSpeedUpgradeIndex < maxUpgrades) {
			if (playerCash >= priceAimSpeed[selectedCarIndex]) {
				aimBuyImage.sprite = buyImage;
				aimBuyImage.GetComponent<Button>().enabled = true;
			} else {
				aimBuyImage.sprite = noBuyImage;
				aimBuyImage.GetComponent<Button>().enabled = false;
			}
		} else {
			aimBuyImage.sprite = maxOutImage;
			aimBuyImage.GetComponent<Button>().enabled = false;
		}
	}

	public void SetNextUpgradePrices () {
		speedPriceLabel.text = "$"+priceTopSpeed[selectedCarIndex];
		forcePriceLabel.text = "$"+priceShootForce[selectedCarIndex];
		aimPriceLabel.text = "$"+priceAimSpeed[selectedCarIndex];
	}

	public void UpgradeTopSpeed () {
		// Repeats the cash and cap tests from SetIcons, so a call that does not come through the
		// button still cannot overspend or pass maxUpgrades.
		if (playerCash >= priceTopSpeed[selectedCarIndex] && currentSpeedUpgradeIndex < maxUpgrades) {
			currentSpeedUpgradeIndex += 1;
			Debug.Log(VehicleList.Instance.getPrefsPrefix()+"TankSpeedIndex_"+selectedCarIndex.ToString()+", upgIndex: "+currentSpeedUpgradeIndex);
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"TankSpeedIndex_"+selectedCarIndex.ToString(), currentSpeedUpgradeIndex);
			// Charges the shared coin total and then copies it back, keeping playerCash and
			// MenuHandlerMainMenu in step before the new total is stored under "PlayerCoins".
			MenuHandlerMainMenu.Instance.playerCoins -= priceTopSpeed[selectedCarIndex];
			playerCash = MenuHandlerMainMenu.Instance.playerCoins;
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"PlayerCoins", playerCash);
			// Redraws sliders and icons against the reduced cash; price labels are not refreshed
			// because the price does not change with the count.
			SetSliderValues();
		}
	}
	
	/// <summary>
	/// Same flow as UpgradeTopSpeed, using the force count, price and "ShootIndex_" key.
	/// </summary>
	public void UpgradeShootForce () {
		if (playerCash >= priceShootForce[selectedCarIndex] && currentForceUpgradeIndex < maxUpgrades) {
			currentForceUpgradeIndex += 1;
			Debug.Log(VehicleList.Instance.getPrefsPrefix()+"ShootIndex_"+selectedCarIndex.ToString()+", upgIndex: "+currentForceUpgradeIndex);
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"ShootIndex_"+selectedCarIndex.ToString(), currentForceUpgradeIndex);
			MenuHandlerMainMenu.Instance.playerCoins -= priceShootForce[selectedCarIndex];
			playerCash = MenuHandlerMainMenu.Instance.playerCoins;
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"PlayerCoins", playerCash);
			SetSliderValues();
		}
	}

	/// <summary>
	/// Same flow as UpgradeTopSpeed, using the aim count, price and "AimIndex_" key.
	/// </summary>
	public void UpgradeAimSpeed () {
		if (playerCash >= priceAimSpeed[selectedCarIndex] && currentAimSpeedUpgradeIndex < maxUpgrades) {
			currentAimSpeedUpgradeIndex += 1;
			Debug.Log(VehicleList.Instance.getPrefsPrefix()+"AimIndex_"+selectedCarIndex.ToString()+", upgIndex: "+currentAimSpeedUpgradeIndex);
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"AimIndex_"+selectedCarIndex.ToString(), currentAimSpeedUpgradeIndex);
			MenuHandlerMainMenu.Instance.playerCoins -= priceAimSpeed[selectedCarIndex];
			playerCash = MenuHandlerMainMenu.Instance.playerCoins;
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"PlayerCoins", playerCash);
			SetSliderValues();
		}
	}

	/// <summary>
	/// The Upgrade methods store only counts, so the final values reach TankUpgrades only after
	/// this runs; e.g. a starting force of 100 with factor 10 and two upgrades saves 120.
	/// </summary>
	public void SaveDataForTank () {
		float finalTopSpeedValue = startingTopSpeeds[selectedCarIndex] + topSpeedUpgFactor * currentSpeedUpgradeIndex;
		PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix()+"TankSpeedValue_"+selectedCarIndex.ToString (), finalTopSpeedValue);
		float finalShootForceValue = startingShootForces[selectedCarIndex] + shootForceUpgFactor * currentForceUpgradeIndex;
		PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix()+"ShootForceValue_"+selectedCarIndex.ToString (), finalShootForceValue);
		float finalAimSpeedValue = startingAimSpeeds[selectedCarIndex] + aimSpeedUpgFactor * currentAimSpeedUpgradeIndex;
		PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix()+"AimSpeedValue_"+selectedCarIndex.ToString (), finalAimSpeedValue);
		Debug.Log("Setting "+finalTopSpeedValue+" top speed, " + finalShootForceValue+ " shoot force, "+finalAimSpeedValue+" aimSpeed FINAL values...");
	}
}
