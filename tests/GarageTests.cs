/*
 * Checks the garage rooms of the main menu: weapon and tank upgrades, match settings, tuning
 * parts, paint and modules. Each test loads "MainMenu" through Play.Scene with the prefs it needs
 * and opens a room through MenuHandlerMainMenu. It then calls the room's handler directly and
 * reads PlayerPrefs and UI widgets back. OpenWeapons and ShowTunedCar wrap the common set-up, and
 * Part finds a tuning part on the car shown in the showroom.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
	static MenuHandlerMainMenu Menu { get { return MenuHandlerMainMenu.Instance; } }

	static WeaponUpgradeHandler OpenWeapons(int coins, System.Action savedPrefs = null)
	{
		Play.Scene("MainMenu", () => {
			PlayerPrefs.SetInt(Play.Key("PlayerCoins"), coins);
			savedPrefs?.Invoke();
		});
		Menu.WeaponMenu();
		Engine.Step();
		WeaponUpgradeHandler w = Menu.weaponRoom.GetComponent<WeaponUpgradeHandler>();
		// PullData runs once the room is open and a frame has passed, and the sliders and labels
		// asserted later reflect it.
		w.PullData();
		return w;
	}

	/// <summary>
	/// A maxed icon has its "Text" child enabled, while an unaffordable one keeps it disabled; both
	/// have non-interactable buttons, so this is how the tests tell them apart.
	/// </summary>
	static bool Maxed(Image buy) { return buy.transform.FindChild("Text").GetComponent<Text>().enabled; }

	[Fact]
	public void WeaponUpgradeSpendsCashAndSavesLevelAndValues()
	{
		WeaponUpgradeHandler w = OpenWeapons(1000);
		Assert.Equal(45f, w.aimSpeedSlider.value);
		Assert.Equal("$800", w.damagePriceLabel.text);
		Assert.StartsWith("Hint: ", w.hintLabel.text);

		// The aim step costs 500 (1000 to 500) and raises the slider by 10 to 55. The 500 left
		// still allows an aim step but not the $800 damage one.
		w.UpgradeAimSpeed();
		Assert.Equal(1, PlayerPrefs.GetInt(Play.Key("AimSpeedIndex_0")));
		Assert.Equal(500, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Assert.Equal(500, Menu.playerCoins);
		Assert.Equal(55f, w.aimSpeedSlider.value);
		Assert.True(w.aimBuyImage.GetComponent<Button>().interactable);
		Assert.False(w.damageBuyImage.GetComponent<Button>().interactable);

		w.SaveDataForSelectedVehicle();
		// Ammo, never upgraded, is saved at 100.
		Assert.Equal(55f, PlayerPrefs.GetFloat(Play.Key("AimSpeedValue_0")));
		Assert.Equal(100f, PlayerPrefs.GetFloat(Play.Key("AmmoValue_0")));
		// BackToShowRoom clears the index to 0, and PullData restores 1 from AimSpeedIndex_0,
		// which shows the upgrade was saved.
		w.BackToShowRoom();
		Assert.Equal(0, w.currentAimUpgradeIndex);
		w.PullData();
		Assert.Equal(1, w.currentAimUpgradeIndex);
	}

	[Fact]
	public void UpgradeIsRefusedWithoutCashOrAtTheLastLevel()
	{
		// 400 coins are below the 500 aim cost and range index 5 is the last level, so both calls
		// are refused: indexes, coins and the 65 range value stay unchanged.
		WeaponUpgradeHandler w = OpenWeapons(400, () => PlayerPrefs.SetInt(Play.Key("RangeIndex_0"), 5));
		w.UpgradeAimSpeed();
		w.UpgradeRange();
		Assert.Equal(0, w.currentAimUpgradeIndex);
		Assert.Equal(5, w.currentRangeUpgradeIndex);
		Assert.Equal(400, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Assert.Equal(65f, w.rangeSlider.value);
	}

	[Fact]
	public void BuyIconsShowBuyableMaxedAndUnaffordable()
	{
		// With 600 coins and aim at its last level, three states show up: aim maxed, range
		// affordable in upgOnColor, and damage at $800 unaffordable but not maxed, in upgOffColor.
		WeaponUpgradeHandler w = OpenWeapons(600, () => PlayerPrefs.SetInt(Play.Key("AimSpeedIndex_0"), 5));

		Assert.False(w.aimBuyImage.GetComponent<Button>().interactable);
		Assert.True(Maxed(w.aimBuyImage));
		Assert.True(w.rangeBuyImage.GetComponent<Button>().interactable);
		Assert.False(Maxed(w.rangeBuyImage));
		Assert.Equal(w.upgOnColor, w.rangeBuyImage.GetComponent<Button>().colors.normalColor);
		Assert.False(w.damageBuyImage.GetComponent<Button>().interactable);
		Assert.False(Maxed(w.damageBuyImage));
		Assert.Equal(w.upgOffColor, w.damageBuyImage.GetComponent<Button>().colors.disabledColor);
	}

	[Fact]
	public void TankUpgradesSpendCashAndSaveTheTankValues()
	{
		Play.Scene("MainMenu", () => {
			PlayerPrefs.SetInt(Play.Key("PlayerCoins"), 2000);
			PlayerPrefs.SetInt(Play.Key("AimIndex_0"), 4);
		});
		Menu.TankMenu();
		TankUpgradeHandler t = Menu.tankRoom.GetComponent<TankUpgradeHandler>();
		t.PullData();
		Assert.Equal("$700", t.speedPriceLabel.text);
		// An aim index of 4 already shows as maxed for the tank.
		Assert.Equal(t.maxOutImage, t.aimBuyImage.sprite);

		t.UpgradeTopSpeed();
		t.UpgradeShootForce();
		t.UpgradeAimSpeed();
		// The three calls spend 1600 of 2000. The speed icon then turns to noBuyImage with its
		// button disabled, because the 400 left does not cover the next speed step.
		Assert.Equal(400, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Assert.Equal(1, PlayerPrefs.GetInt(Play.Key("TankSpeedIndex_0")));
		Assert.Equal(35f, t.speedSlider.value);
		Assert.Equal(1200f, t.forceSlider.value);
		Assert.Equal(t.noBuyImage, t.speedBuyImage.sprite);
		Assert.False(t.speedBuyImage.GetComponent<Button>().enabled);

		t.SaveDataForTank();
		Assert.Equal(35f, PlayerPrefs.GetFloat(Play.Key("TankSpeedValue_0")));
		Assert.Equal(1200f, PlayerPrefs.GetFloat(Play.Key("ShootForceValue_0")));
		// 75.5 is the aim value saved for the maxed index 4.
		Assert.Equal(75.5f, PlayerPrefs.GetFloat(Play.Key("AimSpeedValue_0")));
	}

	[Fact]
	public void MatchSettingsStartFromTheInspectorAndSaveEachChange()
	{
		Play.Scene("MainMenu", () => PlayerPrefs.SetInt(Play.Key("_maxOpponentsTank"), 12));
		CrashSettingsManager c = Play.Get<CrashSettingsManager>("CrashSettings");
		// With no difficulty values given, the inspector's "5,1,1,1" is expected in prefs after
		// load, while the saved tank count of 12 is read in.
		Assert.Equal("5,1,1,1", PlayerPrefs.GetString(Play.Key("_difficultyLevelValues")));
		Assert.Equal(12, c.opponentCount);

		// The values are saved after the switch to de-DE, and "1.5" and "0.8" must still be
		// written with a point, not a comma; 0.8 also shows as "Cash: 80%".
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		c.SetDifficulty(true);
		c.SetOpponentCountCar(true);
		c.SetDelayValueSurvival(false);
		Engine.Step();
		Assert.Equal("7,1.5,0.5,0.8", PlayerPrefs.GetString(Play.Key("_difficultyLevelValues")));
		Assert.Equal("Hard", c.difficultyLabel.text);
		Assert.Equal("Wave size: 7, Cash: 80%", c.difficultyDesc.text);
		Assert.Equal(4, PlayerPrefs.GetInt(Play.Key("_maxOpponentsCar")));
		Assert.Equal("6", c.spawnDelayLabelSurvival.text);
	}

	[Fact]
	public void MatchSettingsHoldAtBothEnds()
	{
		Play.Scene("MainMenu");
		CrashSettingsManager c = Play.Get<CrashSettingsManager>("CrashSettings");
		// Four raises run past the end: difficulty stops at index 2, the car delay at 10, and the
		// tank opponent count, lowered by SetOpponentCount, at 2.
		for (int i = 0; i < 4; i++)
		{
			c.SetDifficulty(true);
			c.SetOpponentCount(false);
			c.SetDelayValueCar(true);
		}
		Assert.Equal(2, c.currentDifficultyLevelIndex);
		Assert.Equal(2, PlayerPrefs.GetInt(Play.Key("_maxOpponentsTank")));
		Assert.Equal(10, PlayerPrefs.GetInt(Play.Key("_spawnDelayCar")));
		// Four lowers stop difficulty at 0 and the tank delay, set by SetDelayValue, at 5.
		for (int i = 0; i < 4; i++)
		{
			c.SetDifficulty(false);
			c.SetDelayValue(false);
		}
		Assert.Equal(0, PlayerPrefs.GetInt(Play.Key("_difficultyLevel")));
		Assert.Equal(5, PlayerPrefs.GetInt(Play.Key("_spawnDelayTank")));
	}

	static TuningHandler ShowTunedCar(System.Action savedPrefs = null)
	{
		Play.Scene("MainMenu", () => {
			PlayerPrefs.SetInt(Play.Key("PlayerCoins"), 1000);
			PlayerPrefs.SetInt(Play.Key("CarIndex"), 1);
			savedPrefs?.Invoke();
		});
		Menu.ShowroomMenu();
		// Two frames pass after the showroom opens and before tuning; the handler is taken from
		// BMBSingleton, not from the menu.
		Engine.Step(2);
		Menu.TuningMenu();
		return BMBSingleton<TuningHandler>.I;
	}

	static GameObject Part(string name) { return Showroom.Instance.currentCar.transform.root.GetComponentInChildren<TuningController>().tp.Find(p => p.name == name).gameObject; }

	[Fact]
	public void BoughtPartIsChargedSavedAndShownOnTheNextLoad()
	{
		TuningHandler t = ShowTunedCar();
		Assert.Equal(2, t.tc.partCount);
		// The spoiler starts with no part chosen (999), so there is nothing to buy. Two NextPart
		// steps go 999, 0, 1 and bring up the buy button.
		t.SelectTunePart("Spoiler");
		Assert.Equal("$300", t.priceLabel.text);
		Assert.False(t.buyButton.activeSelf);
		t.NextPart();
		t.NextPart();
		Assert.True(t.buyButton.activeSelf);
		// Index 1 costs $300 of the 1000 and is saved under the key for car 1 and this part.
		t.BuySelectedPart();
		Assert.Equal(700, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Assert.Equal(1, PlayerPrefs.GetInt(Play.Key("_carIndex_1_part_Spoiler")));

		Engine.Load("MainMenu");
		Engine.Step();
		Menu.ShowroomMenu();
		Engine.Step(2);
		// After a reload, the saved index 1 is expected to show SpoilerHigh, not SpoilerLow.
		Assert.True(Part("Spoiler").transform.FindChild("SpoilerHigh").gameObject.activeSelf);
		Assert.False(Part("Spoiler").transform.FindChild("SpoilerLow").gameObject.activeSelf);
	}

	[Fact]
	public void LeavingWithoutBuyingRevertsThePart()
	{
		TuningHandler t = ShowTunedCar();
		// Rims start on index 0 (RimsSport), and NextPart shows RimsChrome. Leaving without buying
		// goes back to 0 and reopens the tuning controls.
		t.SelectTunePart("Rims");
		t.NextPart();
		Assert.True(Part("Rims").transform.FindChild("RimsChrome").gameObject.activeSelf);
		t.BackFromTuningBuy();
		Assert.True(Part("Rims").transform.FindChild("RimsSport").gameObject.activeSelf);
		Assert.False(Part("Rims").transform.FindChild("RimsChrome").gameObject.activeSelf);
		Assert.Equal(0, t.selectedPart.activePartIndex);
		Assert.True(t.tuningControls.activeSelf);

		// With index 1 saved, the revert goes back to 1 (RimsChrome), not to 0.
		t = ShowTunedCar(() => PlayerPrefs.SetInt(Play.Key("_carIndex_1_part_Rims"), 1));
		t.SelectTunePart("Rims");
		t.NextPart();
		t.BackFromTuningBuy();
		Assert.True(Part("Rims").transform.FindChild("RimsChrome").gameObject.activeSelf);
		Assert.False(Part("Rims").transform.FindChild("RimsSport").gameObject.activeSelf);
		Assert.Equal(1, t.selectedPart.activePartIndex);
	}

	[Fact]
	public void NoPartStepsToTheFirstPartBothWays()
	{
		TuningPart spoiler = ShowTunedCar().tc.tp.Find(p => p.name == "Spoiler");
		// From 999, PrevPart lands on 0 rather than on the last index; from 0 it wraps to 1, the
		// last of two.
		Assert.Equal(999, spoiler.activePartIndex);
		spoiler.PrevPart();
		Assert.Equal(0, spoiler.activePartIndex);
		spoiler.PrevPart();
		Assert.Equal(1, spoiler.activePartIndex);
		spoiler.activePartIndex = 999;
		spoiler.NextPart();
		Assert.Equal(0, spoiler.activePartIndex);
	}

	[Fact]
	public void SavedPaintIsAppliedToTheChassisAndParts()
	{
		ShowTunedCar(() => {
			// Colors are saved as "r,g,b" text: red for the chassis of car 1 and blue for its
			// spoiler.
			PlayerPrefs.SetString(Play.Key("current_color_carIndex_1"), "1,0,0");
			PlayerPrefs.SetString(Play.Key("_carIndex_1_current_color_Spoiler"), "0,0,1");
		});
		Material[] chassis = GameObject.FindGameObjectWithTag("Chasis").GetComponent<MeshRenderer>().materials;
		Assert.Equal(Color.red, chassis[0].GetColor("_Color"));
		// Only the first chassis material takes the paint; the second stays white.
		Assert.Equal(new Color(1, 1, 1), chassis[1].GetColor("_Color"));
		// The spoiler color is expected on SpoilerLow even though no spoiler part is chosen.
		Material spoiler = Part("Spoiler").transform.FindChild("SpoilerLow").GetComponent<MeshRenderer>().materials[0];
		Assert.Equal(new Color(0, 0, 1), spoiler.GetColor("_Color"));
	}

	[Fact]
	public void ModuleIsSpawnedOnItsMountAndTheChoiceSaved()
	{
		Play.Scene("MainMenu");
		Menu.ShowroomMenu();
		Engine.Step();
		Menu.CustomizeMenu();
		VoxelModuleManager m = Play.Get<VoxelModuleManager>("ModuleManager");
		m.ActivateModule("Armor");
		Assert.True(m.moduleControls.activeSelf);
		Assert.Equal("ArmorPlates", m.moduleNumLabel.text);

		// After a frame, NextActiveModule puts ArmorSpikes on the mount tagged ArmorModule and
		// saves index 1 both in prefs and on the car's VoxelVehicleModules.
		m.NextActiveModule();
		Engine.Step();
		Transform mount = GameObject.FindGameObjectWithTag("ArmorModule").transform;
		Assert.Equal("ArmorSpikes", mount.FindChild("ArmorSpikes").name);
		Assert.Equal(1, PlayerPrefs.GetInt(Play.Key("_ArmorModule")));
		Assert.Equal(1, Showroom.Instance.currentCar.GetComponent<VoxelVehicleModules>().armorModIndex);
		m.DeactivateModule();
		Assert.False(m.moduleControls.activeSelf);
	}

	[Fact]
	public void ModuleChoiceWrapsBothWays()
	{
		Play.Scene("MainMenu");
		Menu.ShowroomMenu();
		Engine.Step();
		VoxelModuleManager m = Play.Get<VoxelModuleManager>("ModuleManager");
		m.ActivateModule("Armor");
		// PrevActiveModule wraps from 0 to 2, so Armor has three choices, and NextActiveModule
		// wraps from 2 back to 0.
		m.PrevActiveModule();
		Assert.Equal(2, m.currentModuleIndex);
		m.NextActiveModule();
		Assert.Equal(0, m.currentModuleIndex);
		Engine.Step();
		// After two switches the mount holds one child, so the earlier module is removed rather
		// than stacked.
		Assert.Equal(1, GameObject.FindGameObjectWithTag("ArmorModule").transform.childCount);
	}
}
