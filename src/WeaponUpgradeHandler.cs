/*
 * Runs a per-car weapon upgrade screen for four stats: aim speed, damage, ammo and range. PullData
 * loads the selected car and cash from MenuHandlerMainMenu and the four upgrade levels from
 * PlayerPrefs, then draws sliders, price labels, buy buttons and a random hint. Each upgrade
 * button checks cash and the level cap, raises the level, charges the shared coin total, saves
 * both and redraws. A stat's value is its car's starting value plus level times the stat's factor,
 * and SaveDataForSelectedVehicle writes those final values for the car.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUpgradeHandler : MonoBehaviour
{
    #region Settings
    [Header("References")]
    public Slider aimSpeedSlider;
    public Slider damageSlider;
    public Slider ammoSlider;
    public Slider rangeSlider;

    public Text aimSpeedPriceLabel;
    public Text damagePriceLabel;
    public Text ammoPriceLabel;
    public Text rangePriceLabel;

    public Image aimBuyImage;
    public Image damageBuyImage;
    public Image ammoBuyImage;
    public Image rangeBuyImage;

    Color upgColor;
    /// <summary>
    /// Working copy of upgButton's colors, taken in Start; SetIcons edits it and assigns it to each
    /// buy button, so Start has to run before SetIcons, and edits carry over from one button to the
    /// next.
    /// </summary>
    ColorBlock upgColors;

    public Button upgButton;
    public Color upgOnColor;
    public Color upgOffColor;
    #region HINTS
    public Text hintLabel;
    #endregion

    [Header("Debug")]
    public int selectedCarIndex;
    public int playerCash;

    /// <summary>
    /// Levels for the selected car, raised one at a time by the upgrade methods, which stop at
    /// maxUpgrades.
    /// </summary>
    public int currentAimUpgradeIndex;
    public int currentDamageUpgradeIndex;
    public int currentAmmoUpgradeIndex;
    public int currentRangeUpgradeIndex;

    [Header("Max Values")]
    #region Max Values
    public float maxAimSpeed;
    public float maxDamage;
    public int maxAmmo;
    public float maxRange;
    /// <summary>
    /// Level cap shared by all four stats; SetIcons and the upgrade methods both test against it.
    /// </summary>
    public int maxUpgrades;
    #endregion

    [Header("Starting Values")]
    #region Starting Values
    public float[] startingAimSpeeds;
    public float[] startingDamages;
    public int[] startingAmmos;
    public float[] startingRanges;
    #endregion

    [Header("Upgrade Factors")]
    #region Upg Factors
    public float aimSpeedUpgFactor;
    public float damageUpgFactor;
    public int ammoUpgFactor;
    public float rangeUpgFactor;
    #endregion

    [Header("Price Settings")]
    #region prices
    public int[] priceAimSpeed;
    public int[] priceDamage;
    public int[] priceAmmo;
    public int[] priceRange;
    #endregion

    #region Hints
    [Header("Hints")]
    public string[] hints;
    #endregion
    #endregion

    #region Init

    void Start()
    {
        // ColorBlock is a struct, so this is a copy; changes reach a button only when assigned
        // back to its colors.
        upgColors = upgButton.colors;
    }
    #endregion


    #region Public Methods

    /// <summary>
    /// Has to run, with the car already chosen in MenuHandlerMainMenu, before the upgrade methods,
    /// which rely on the car index and cash loaded here.
    /// </summary>
    public void PullData()
    {
        selectedCarIndex = GetSelectedCarIndex();
        playerCash = MenuHandlerMainMenu.Instance.playerCoins;
        // Keys join the VehicleList prefix, the stat name and the car index, as in prefix +
        // AimSpeedIndex_2 for car 2; PlayerPrefs.GetInt returns 0 for a missing key, so a new car
        // starts at level 0.
        currentAimUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "AimSpeedIndex_" + selectedCarIndex.ToString());
        currentDamageUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "DamageIndex_" + selectedCarIndex.ToString());
        currentAmmoUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "AmmoIndex_" + selectedCarIndex.ToString());
        currentRangeUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "RangeIndex_" + selectedCarIndex.ToString());


        // SetSliderValues also refreshes the buy buttons, which need the cash and levels loaded
        // above.
        SetSliderValues();
        SetNextUpgradePrices();
        SetHint();
    }

    public void BackToShowRoom()
    {
        // Clears only the in-memory levels; the saved levels stay in PlayerPrefs and PullData
        // loads them back.
        currentAimUpgradeIndex = 0;
        currentDamageUpgradeIndex = 0;
        currentAmmoUpgradeIndex = 0;
        currentRangeUpgradeIndex = 0;
    }

    public void SetSliderValues()
    {
        aimSpeedSlider.wholeNumbers = true;
        aimSpeedSlider.maxValue = maxAimSpeed;
        // Starting value plus factor times level; with wholeNumbers on, the slider rounds a
        // fractional result and clamps it to maxValue.
        aimSpeedSlider.value = startingAimSpeeds[selectedCarIndex] +
        aimSpeedUpgFactor * currentAimUpgradeIndex;

        damageSlider.wholeNumbers = true;
        damageSlider.maxValue = maxDamage;
        damageSlider.value = startingDamages[selectedCarIndex] +
        damageUpgFactor * currentDamageUpgradeIndex;

        ammoSlider.wholeNumbers = true;
        ammoSlider.maxValue = maxAmmo;
        ammoSlider.value = startingAmmos[selectedCarIndex] +
        ammoUpgFactor * currentAmmoUpgradeIndex;

        rangeSlider.wholeNumbers = true;
        rangeSlider.maxValue = maxRange;
        rangeSlider.value = startingRanges[selectedCarIndex] +
        rangeUpgFactor * currentRangeUpgradeIndex;

		// Refreshing here means every slider update, including the one after a purchase, also
		// updates which upgrades can be bought.
		SetIcons ();
    }

    /// <summary>
    /// Puts each stat's buy button in one of three states: buyable (interactable, normal color
    /// upgOnColor, icon shown), maxed (not interactable, icon hidden, Text child shown) or
    /// unaffordable (not interactable, icon shown, disabled color upgOffColor); each buy image
    /// needs children named Image and Text.
    /// </summary>
    public void SetIcons()
    {
		if (currentAimUpgradeIndex < maxUpgrades && playerCash >= priceAimSpeed[selectedCarIndex])
		{
			aimBuyImage.GetComponent<Button>().interactable = true;
			upgColors.normalColor = upgOnColor;
			aimBuyImage.GetComponent<Button>().colors = upgColors;

			aimBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = true;
			aimBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = false;
		}
		else if (currentAimUpgradeIndex >= maxUpgrades)
		{
			// The cap is tested before cash, so a capped stat shows its Text child whatever the
			// player holds.
			aimBuyImage.GetComponent<Button>().interactable = false;
			aimBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = false;
			aimBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = true;
		}
		else if (playerCash <= priceAimSpeed[selectedCarIndex])
		{
			// Reached when the level is below the cap and cash is below the price, since equal
			// cash already passes the first test; 150 cash against a 200 price lands here.
			aimBuyImage.GetComponent<Button>().interactable = false;
			aimBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = true;
			aimBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = false;
			upgColors.disabledColor = upgOffColor;
			aimBuyImage.GetComponent<Button>().colors = upgColors;
		}


		if (currentDamageUpgradeIndex < maxUpgrades && playerCash >= priceDamage[selectedCarIndex])
		{
			// upgColors is shared, so a disabled color set for an earlier stat is still in the
			// block assigned here.
			upgColors.normalColor = upgOnColor;
			damageBuyImage.GetComponent<Button>().colors = upgColors;
			damageBuyImage.GetComponent<Button>().interactable = true;
			damageBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = true;
			damageBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = false;
		}
		else if (currentDamageUpgradeIndex >= maxUpgrades)
		{
			damageBuyImage.GetComponent<Button>().interactable = false;
			damageBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = false;
			damageBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = true;
		}
		else if (playerCash <= priceDamage[selectedCarIndex])
		{
			damageBuyImage.GetComponent<Button>().interactable = false;
			damageBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = true;
			damageBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = false;
			upgColors.disabledColor = upgOffColor;
			damageBuyImage.GetComponent<Button>().colors = upgColors;
		}

		if (currentAmmoUpgradeIndex < maxUpgrades && playerCash >= priceAmmo[selectedCarIndex])
		{
			upgColors.normalColor = upgOnColor;
			ammoBuyImage.GetComponent<Button>().colors = upgColors;
			ammoBuyImage.GetComponent<Button>().interactable = true;
			ammoBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = true;
			ammoBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = false;
		}
		else if (currentAmmoUpgradeIndex >= maxUpgrades)
		{
			ammoBuyImage.GetComponent<Button>().interactable = false;
			ammoBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = false;
			ammoBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = true;
		}
		else if (playerCash <= priceAmmo[selectedCarIndex])
		{
			ammoBuyImage.GetComponent<Button>().interactable = false;
			ammoBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = true;
			ammoBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = false;
			upgColors.disabledColor = upgOffColor;
			ammoBuyImage.GetComponent<Button>().colors = upgColors;
		}

		if (currentRangeUpgradeIndex < maxUpgrades && playerCash >= priceRange[selectedCarIndex])
		{
			upgColors.normalColor = upgOnColor;
			rangeBuyImage.GetComponent<Button>().colors = upgColors;
			rangeBuyImage.GetComponent<Button>().interactable = true;
			rangeBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = true;
			rangeBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = false;
		}
		else if (currentRangeUpgradeIndex >= maxUpgrades)
		{
			rangeBuyImage.GetComponent<Button>().interactable = false;
			rangeBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = false;
			rangeBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = true;
		}
		else if (playerCash <= priceRange[selectedCarIndex])
		{
			rangeBuyImage.GetComponent<Button>().interactable = false;
			rangeBuyImage.transform.FindChild("Image").GetComponent<Image>().enabled = true;
			rangeBuyImage.transform.FindChild("Text").GetComponent<Text>().enabled = false;
			upgColors.disabledColor = upgOffColor;
			rangeBuyImage.GetComponent<Button>().colors = upgColors;
		}
	}

    public void SetNextUpgradePrices()
    {
        // Prices depend only on the car, not the level, so purchases leave these labels as they
        // are.
        aimSpeedPriceLabel.text = "$" + priceAimSpeed[selectedCarIndex];
        damagePriceLabel.text = "$" + priceDamage[selectedCarIndex];
        ammoPriceLabel.text = "$" + priceAmmo[selectedCarIndex];
        rangePriceLabel.text = "$" + priceRange[selectedCarIndex];
    }

    public void SetHint()
    {
        //Set random index between 0 and hints.Length for current label text
        int _i = Random.Range(0, hints.Length);
        // Random.Range(0, 0) returns 0, so an empty hints array makes this index out of range.
        hintLabel.text = "Hint: " + hints[_i];
    }

    public int GetSelectedCarIndex()
    {
        // Read fresh from the main menu handler on each PullData.
        return MenuHandlerMainMenu.Instance.activeCarIndex;
    }

    #region Button Methods
    public void UpgradeAimSpeed()
    {
        // These checks match the buyable state in SetIcons, so a call while the button is disabled
        // still does nothing.
        if (playerCash >= priceAimSpeed[selectedCarIndex] &&
            currentAimUpgradeIndex < maxUpgrades)
        {
            //Level up
            currentAimUpgradeIndex++;

            Debug.Log(VehicleList.Instance.getPrefsPrefix() + "AimSpeedIndex_" + selectedCarIndex.ToString() + ", upgIndex: " + currentAimUpgradeIndex);
            // The new level goes into PlayerPrefs at once, apart from SaveDataForSelectedVehicle.
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "AimSpeedIndex_" + selectedCarIndex.ToString(), currentAimUpgradeIndex);

            //Update Cash
            MenuHandlerMainMenu.Instance.playerCoins -= priceAimSpeed[selectedCarIndex];
            // Coins come off the shared menu total first and are then copied back, so both hold
            // the same amount: 500 coins and a 200 price leave 300.
            playerCash = MenuHandlerMainMenu.Instance.playerCoins;
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);

            // Redraws the sliders and, through SetIcons, the buttons for the new level and cash.
            SetSliderValues();
        }

    }

    public void UpgradeDamage()
    {
        // Same flow as UpgradeAimSpeed, with the damage level, price and key.
        if (playerCash >= priceDamage[selectedCarIndex] &&
            currentDamageUpgradeIndex < maxUpgrades)
        {
            //Level up
            currentDamageUpgradeIndex++;

            Debug.Log(VehicleList.Instance.getPrefsPrefix() + "DamageIndex_" + selectedCarIndex.ToString() + ", upgIndex: " + currentDamageUpgradeIndex);
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "DamageIndex_" + selectedCarIndex.ToString(), currentDamageUpgradeIndex);

            //Update Cash
            MenuHandlerMainMenu.Instance.playerCoins -= priceDamage[selectedCarIndex];
            playerCash = MenuHandlerMainMenu.Instance.playerCoins;
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);

            SetSliderValues();
        }

    }

    public void UpgradeAmmo()
    {
        if (playerCash >= priceAmmo[selectedCarIndex] &&
            currentAmmoUpgradeIndex < maxUpgrades)
        {
            //Level up
            currentAmmoUpgradeIndex++;

            Debug.Log(VehicleList.Instance.getPrefsPrefix() + "AmmoIndex_" + selectedCarIndex.ToString() + ", upgIndex: " + currentAmmoUpgradeIndex);
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "AmmoIndex_" + selectedCarIndex.ToString(), currentAmmoUpgradeIndex);

            //Update Cash
            MenuHandlerMainMenu.Instance.playerCoins -= priceAmmo[selectedCarIndex];
            playerCash = MenuHandlerMainMenu.Instance.playerCoins;
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);

            SetSliderValues();
        }

    }

    public void UpgradeRange()
    {
        if (playerCash >= priceRange[selectedCarIndex] &&
            currentRangeUpgradeIndex < maxUpgrades)
        {
            //Level up
            currentRangeUpgradeIndex++;

            Debug.Log(VehicleList.Instance.getPrefsPrefix() + "RangeIndex_" + selectedCarIndex.ToString() + ", upgIndex: " + currentRangeUpgradeIndex);
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "RangeIndex_" + selectedCarIndex.ToString(), currentRangeUpgradeIndex);

            //Update Cash
            MenuHandlerMainMenu.Instance.playerCoins -= priceRange[selectedCarIndex];
            playerCash = MenuHandlerMainMenu.Instance.playerCoins;
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);

            SetSliderValues();
        }

    }
    #endregion

    /// <summary>
    /// Writes the final stat values for the selected car under prefix + StatValue_ + index keys,
    /// worked out as the sliders do but with no slider clamping or rounding.
    /// </summary>
    public void SaveDataForSelectedVehicle()
    {
        float _aimSpeed = startingAimSpeeds[selectedCarIndex] +
            aimSpeedUpgFactor * currentAimUpgradeIndex;
        PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix() + "AimSpeedValue_" + selectedCarIndex.ToString(), _aimSpeed);

        float _damage = startingDamages[selectedCarIndex] +
            damageUpgFactor * currentDamageUpgradeIndex;
        PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix() + "DamageValue_" + selectedCarIndex.ToString(), _damage);

        int _ammo = startingAmmos[selectedCarIndex] +
            ammoUpgFactor * currentAmmoUpgradeIndex;
        // Ammo is an int here but is stored with SetFloat, so it has to be read back with
        // GetFloat.
        PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix() + "AmmoValue_" + selectedCarIndex.ToString(), _ammo);

        float _range = startingRanges[selectedCarIndex] +
            rangeUpgFactor * currentRangeUpgradeIndex;
        PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix() + "RangeValue_" + selectedCarIndex.ToString(), _range);

        Debug.Log("Setting " + _aimSpeed + " aim speed, " + _damage + " damage, " + _ammo + " ammo, " + _range + " range FINAL values...");
    }
    #endregion
}
