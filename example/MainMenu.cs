// Scene 0: the main menu and the garage.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class MainMenu
{
	// The menus that show when the game starts; every other menu starts hidden.
	static readonly string[] Shown = { "backgroundMenu", "entranceMenu", "logoTitle", "crossPromo" };

	public static void Create()
	{
		// Passing true gives every player car a TuningController for the garage; the returned
		// music source goes to the menu handler.
		AudioSource music = Scenes.Common(true);

		MenuHandlerMainMenu menu = Build.Add<MenuHandlerMainMenu>("MenuHandler");
		menu.musicSource = music;
		menu.soundOnColor = new Color(0, 1, 0);
		menu.soundOffColor = Color.red;
		// Fill gives each unset GameObject field of the handler an active blank label; the loop
		// below then hides all of them except the four in Shown.
		Build.Fill(menu);
		foreach (FieldInfo f in typeof(MenuHandlerMainMenu).GetFields().Where(f => f.FieldType == typeof(GameObject) && !Shown.Contains(f.Name)))
			((GameObject)f.GetValue(menu)).SetActive(false);

		// These menu fields, and the room fields passed below, were made by the Fill above, so
		// this must stay after it. Play leads from the entrance to the game-type menu; the garage
		// leads to vehicle selection with the showroom shown.
		SignIn("PlayButton", menu.entranceMenu, menu.gameTypeMenu, false);
		SignIn("GarageButton", menu.entranceMenu, menu.selectVehicleMenu, true);
		GameObject gpgs = Build.Make("GPGSActions");
		gpgs.AddComponent<GPGSActions>();
		gpgs.AddComponent<MP_GameManager>();
		Build.Add<MenuLevelManager>("MenuLevelManager").unlockedLevelCount = 3;
		// Three hidden level labels at the root, one per name, in the order given.
		Build.Add<MPLevelManager>("MPLevelManager").mpLevels = new[] { "Desert", "City", "Canyon" }
			.Select(level => Build.Label(level, null, false)).ToArray();
		Build.Add<Showroom>("Showroom");
		ModHandler mods = Build.Add<ModHandler>("ModHandler");
		Build.Label("ModPanel", mods.transform, false);

		WeaponUpgrades(menu.weaponRoom);
		TankUpgrades(menu.tankRoom);
		CrashSettings();
		Tuning(menu.tuningRoom);
		Modules(menu.customizeRoom);
	}

	static void SignIn(string name, GameObject current, GameObject next, bool showShowroom)
	{
		CheckLoggedUI check = Build.Add<CheckLoggedUI>(name);
		check.currentMenu = current;
		check.nextMenu = next;
		check.notLoggedMenu = Build.Label("notLoggedMenu", check.transform, false);
		check.showShowroom = showShowroom;
	}

	// A buy icon and its button; the weapon screen's also holds the buy image and the text shown
	// once the stat is maxed out.
	static Image BuyImage(string name, Transform room, bool maxLabel = true)
	{
		// The weapon screen keeps the MAX image and text under each buy icon; the tank screen
		// passes false and gets only the icon and its button.
		Image image = Build.Add<Image>(name, room);
		image.gameObject.AddComponent<Button>();
		if (maxLabel)
		{
			Build.Add<Image>("Image", image.transform);
			Build.Add<Text>("Text", image.transform).text = "MAX";
		}
		return image;
	}

	static void WeaponUpgrades(GameObject room)
	{
		WeaponUpgradeHandler w = room.AddComponent<WeaponUpgradeHandler>();
		w.aimBuyImage = BuyImage("aimBuyImage", room.transform);
		w.damageBuyImage = BuyImage("damageBuyImage", room.transform);
		w.ammoBuyImage = BuyImage("ammoBuyImage", room.transform);
		w.rangeBuyImage = BuyImage("rangeBuyImage", room.transform);
		w.upgOnColor = new Color(0, 1, 0);
		w.upgOffColor = new Color(0.5f, 0.5f, 0.5f);
		w.maxAimSpeed = 100;
		w.maxDamage = 200;
		w.maxAmmo = 200;
		w.maxRange = 80;
		w.maxUpgrades = 5;
		// Car 0 fires a gun, whose ammo value is a percentage; car 1's laser takes it as a count.
		w.startingAimSpeeds = new[] { 45f, 60f };
		w.startingDamages = new[] { 100f, 80f };
		w.startingAmmos = new[] { 100, 20 };
		w.startingRanges = new[] { 40f, 30f };
		w.aimSpeedUpgFactor = 10;
		w.damageUpgFactor = 20;
		w.ammoUpgFactor = 10;
		w.rangeUpgFactor = 5;
		// Every per-car array in this method has two entries, matching the two cars PlayerCars
		// returns; the three hints are a separate plain list.
		w.priceAimSpeed = new[] { 500, 600 };
		w.priceDamage = new[] { 800, 900 };
		w.priceAmmo = new[] { 400, 450 };
		w.priceRange = new[] { 300, 350 };
		w.hints = new[] { "More damage crushes opponents faster.", "More ammo means fewer reloads.", "Range finds targets sooner." };
		// Fill comes last so every value set above is kept and only unset reference fields get
		// blanks.
		Build.Fill(w);
	}

	static void TankUpgrades(GameObject room)
	{
		TankUpgradeHandler t = room.AddComponent<TankUpgradeHandler>();
		t.speedBuyImage = BuyImage("speedBuyImage", room.transform, false);
		t.forceBuyImage = BuyImage("forceBuyImage", room.transform, false);
		t.aimBuyImage = BuyImage("aimBuyImage", room.transform, false);
		// The tank screen's per-car arrays hold a single entry each, unlike the weapon screen's
		// two.
		t.startingTopSpeeds = new[] { 30f };
		t.startingShootForces = new[] { 1000f };
		t.startingAimSpeeds = new[] { 45.5f };
		t.maxTopSpeed = 60;
		t.maxShootForce = 2000;
		t.maxAimSpeed = 90;
		t.maxUpgrades = 4;
		t.topSpeedUpgFactor = 5;
		t.shootForceUpgFactor = 200;
		t.aimSpeedUpgFactor = 7.5f;
		t.priceTopSpeed = new[] { 700 };
		t.priceShootForce = new[] { 900 };
		t.priceAimSpeed = new[] { 600 };
		Build.Fill(t);
	}

	static void CrashSettings()
	{
		CrashSettingsManager c = Build.Add<CrashSettingsManager>("CrashSettings");
		// Parallel arrays indexed by difficulty: Easy takes 3 opponents, AI and player exploder
		// values of 0.5 and 1.5, and cash ×1.5, while Hard takes 7 opponents, 1.5 and 0.5, and
		// ×0.8. The two exploder rows are mirror images.
		c.difficultyName = new[] { "Easy", "Normal", "Hard" };
		c.difficultyLevel = new[] { 0, 1, 2 };
		c.levelOpponentValues = new[] { 3, 5, 7 };
		c.exploderValuesAI = new[] { 0.5f, 1f, 1.5f };
		c.exploderValuesPlayer = new[] { 1.5f, 1f, 0.5f };
		c.cashModifier = new[] { 1.5f, 1f, 0.8f };
		Build.Fill(c);
	}

	static void Tuning(GameObject room)
	{
		TuningHandler t = Build.Add<TuningHandler>("TuningHandler");
		GameObject camera = Build.Make("TuningCamera", null, 0, 2, -6);
		camera.AddComponent<Camera>();
		t.sf = camera.AddComponent<SmootherFollow>();
		t.oc = camera.AddComponent<OrbitCamera>();
		t.cameraTargets = Build.Make("CameraTargets", t.transform).transform;
		// The two targets carry the same names as the Spoiler and Rims slots that Cars.Parts puts
		// on each car, each with its own distance, drift range and angle.
		CamHelper spoiler = Build.Add<CamHelper>("Spoiler", t.cameraTargets, 0, 1.5f, -1.5f);
		spoiler.distance = 3;
		spoiler.maxDriftRange = 0.5f;
		spoiler.angleX = 30;
		CamHelper rims = Build.Add<CamHelper>("Rims", t.cameraTargets, 1, 0.3f, 1);
		rims.distance = 2;
		rims.maxDriftRange = 0.3f;
		rims.angleY = -90;
		t.tuningControls = Build.Label("tuningControls", room.transform);
		t.buyControls = Build.Label("buyControls", room.transform);
		// The price panel is two levels above the price label.
		GameObject panel = Build.Label("pricePanel", t.buyControls.transform);
		t.priceLabel = Build.Add<Text>("priceLabel", Build.Make("priceTag", panel.transform).transform);
		// The buy button has an Image and a Button but no text.
		t.buyButton = Build.Make("buyButton", t.buyControls.transform);
		t.buyButton.AddComponent<Image>();
		t.buyButton.AddComponent<Button>();
		Build.Fill(t);
	}

	static void Modules(GameObject room)
	{
		VoxelModuleManager m = Build.Add<VoxelModuleManager>("ModuleManager", room.transform);
		// The module camera object carries SmootherFollow but no Camera component of its own.
		m.moduleCamera = Build.Make("ModuleCamera");
		m.moduleCamera.AddComponent<SmootherFollow>();
		m.ammoModules = Prefabs("AmmoCrate", "AmmoBelt");
		m.armorModules = Prefabs("ArmorPlates", "ArmorSpikes", "ArmorCage");
		m.engineModules = Prefabs("EngineV8", "EngineTurbo");
		m.specialModules = Prefabs("SpecialShield", "SpecialMines");
		m.weaponModules = Prefabs("WeaponMinigun", "WeaponRockets");
		// Fill leaves the two current-module fields as they are and makes moduleControls an active
		// blank, which the next line hides.
		Build.Fill(m, "currentSpawnedModule", "currentModuleTransform");
		m.moduleControls.SetActive(false);
	}

	static GameObject[] Prefabs(params string[] names)
	{
		// Each name becomes a root object with a renderer, made a prefab, in the order given.
		return names.Select(name => {
			GameObject module = Build.Make(name);
			module.AddComponent<MeshRenderer>();
			Engine.MakePrefab(module);
			return module;
		}).ToArray();
	}
}
