// The arena, under build index 2 and every other match name the code loads.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Arena
{
	/// <summary>
	/// Scenes.Common must run first, since it makes the VehicleList looked up next, and each
	/// Build.Fill must follow the assignments it should keep, because Fill only gives blanks to
	/// fields that are still null.
	/// </summary>
	public static void Create()
	{
		Scenes.Common(false);
		// Common leaves opponentCars as an empty array; the arena swaps in the two opponent
		// prefabs, finding the list by the object name Common gave it.
		Engine.Find("VehicleList").GetComponent<VehicleList>().opponentCars = Cars.Opponents();
		GameObject managers = Build.Make("GameManagers");
		managers.AddComponent<GameManager>();
		managers.AddComponent<TimeManager>();
		GameObject gpgs = Build.Make("GPGSActions");
		gpgs.AddComponent<GPGSActions>();
		gpgs.AddComponent<MP_GameManager>();
		SceneVehicleSpawner spawner = Build.Add<SceneVehicleSpawner>("SceneVehicleSpawner", null, 0, 0, -10);
		// Make places children by local position, so the starting point lands at world (0, 0.5,
		// -10).
		spawner.startingPosition = Build.Make("StartingPosition", spawner.transform, 0, 0.5f, 0).transform;

		MenuHandlerGameplay menu = Build.Add<MenuHandlerGameplay>("MenuHandlerGameplay");
		menu.gameplayCanvas = Build.Label("gameplayCanvas", menu.transform);
		Transform hud = menu.gameplayCanvas.transform;
		menu.reloadLabel = Build.Add<Slider>("reloadLabel", hud);
		menu.gameoverCanvas = GameOver(menu.transform);
		// The seven named fields stay as they are; every other unset engine-typed field gets a
		// blank child, including the four objects the next loop hides, which Label creates active.
		Build.Fill(menu, "totalEnergyBar", "totalHPBar", "totalPointsLabel", "coinsNumberLabel", "ringsNumberLabel", "overSpeedBar", "lostPointsLabel");
		// Must follow Fill: before it these fields are null and SetActive would throw.
		foreach (GameObject hidden in new[] { menu.gamewinCanvas, menu.loadingCanvas, menu.exitMenu, menu.optionsMenu })
			hidden.SetActive(false);

		GameObject simulator = Build.Make("SimulatorManager");
		simulator.AddComponent<SimulatorManager>();
		simulator.AddComponent<ArenaEndlessManager>();
		// Everything assigned below is set before this block's Fill, which then keeps it and only
		// blanks the remaining engine-typed fields, leaving dmgCounterLabel as it is.
		VoxelArenaManager vam = simulator.AddComponent<VoxelArenaManager>();
		vam.playerSlider = Build.Add<Slider>("playerSlider", hud);
		vam.ammoSlider = Build.Add<Slider>("ammoSlider", hud);
		vam.oppCounterLabel = Build.Add<Text>("oppCounterLabel", hud);
		vam.scoreLabel = Build.Add<Text>("scoreLabel", hud);
		vam.redTextLabel = Build.Label("redTextLabel", hud, false);
		vam.greenTextLabel = Build.Label("greenTextLabel", hud, false);
		vam.minimap = Build.Add<MiniMap>("MiniMap", hud);
		vam.spawnPositionsParent = Points("SpawnPosition", 4, 20);
		vam.inactivePosition = Build.Make("InactivePosition", null, 0, -50, 0).transform;
		// As many cars as the most opponents the settings allow (Hard's 7; the opponent count goes to 9).
		vam.maxPoolSize = 9;
		vam.spawnDelay = 5;
		Build.Fill(vam, "dmgCounterLabel");

		PowerUpManagerVoxel pickups = simulator.AddComponent<PowerUpManagerVoxel>();
		pickups.spawnDelay = 5;
		pickups.useCoins = true;
		pickups.powerPositions = Points("PowerUpPosition", 3, 8);
		// Each pickup list holds one prefab, built by Pickup with a lambda that sets that kind's
		// values.
		pickups.powerUps = new[] { Pickup("BoostPickup", p => p.giveBoost = true) };
		pickups.healthPositions = Points("HealthPosition", 2, 12);
		pickups.healths = new[] { Pickup("HealthPickup", p => p.giveHealth = true) };
		pickups.bombSpawnPositions = Points("BombPosition", 3, 16);
		pickups.bombs = new[] { Pickup("BombPickup", p => { p.explode = true; p.radius = 10; p.power = 20; }) };
		// Ring radii are 4 for coins, 8 for boosts, 12 for health and 16 for bombs, so no two
		// kinds share a ring.
		pickups.coinSpawnPositions = Points("CoinPosition", 3, 4);
		pickups.coins = new[] { Pickup("CoinPickup", p => { p.isCoin = true; p.coinValue = 50; }) };
		Build.Fill(pickups, "powerUpLabel");

		// An opponent without voxels: its damage manager counts parts that its collisions took off.
		DamageManager truck = Build.Label("Truck", null).AddComponent<DamageManager>();
		truck.transform.position = new Vector3(15, 0, 15);
		truck.totalParts = 4;
		truck.maxDamage = 100;
		// Unlike the voxel opponents, whose bar and slider sit on an HPCanvas child, this bar
		// keeps its slider on its own object.
		HealthBar_AI truckBar = Build.Add<HealthBar_AI>("TruckHP", truck.transform);
		truckBar.isVoxel = false;
		truckBar.aislider = truckBar.gameObject.AddComponent<Slider>();

		Build.Add<VoxelModuleManager>("ModuleManager");
		Build.Add<NitroUp>("NitroButton", hud).mainCamera = CameraRig();
		Build.Add<TankLockTarget>("LockButton", hud);
		// Fill returns its argument, so the component is made and filled in one line; Fill's blank
		// bgImg and textLabel start active, hence the next two lines.
		SloMoCamUI slowMotion = Build.Fill(Build.Add<SloMoCamUI>("SloMoCam", hud));
		slowMotion.bgImg.SetActive(false);
		slowMotion.textLabel.SetActive(false);
		slowMotion.enabled = false;
		Checkpoints();
		Target();
		GameObject floor = Build.Make("Floor", null, 0, -2, 0);
		floor.tag = "MapFloor";
		floor.AddComponent<Collider>();
	}

	// The player's camera: a perspective and an orthographic camera, and the views CameraSwitch steps through.
	static Camera CameraRig()
	{
		// The first two settings follow the Player tag and the Chasis tag that Cars gives each
		// player's chassis; the third switches to the orthographic camera, 30 up and 30 back.
		CameraSwitch rig = Build.Add<CameraSwitch>("CameraRig");
		rig.gameObject.AddComponent<EVP.VehicleCameraController>();
		rig.persCamera = Build.Make("PerspectiveCamera", rig.transform);
		rig.orthCamera = Build.Make("OrthographicCamera", rig.transform);
		rig.orthCamera.AddComponent<Camera>();
		rig.camSettings = new[] {
			new CamSwitchSettings { camDistance = 12, camHeight = 6, viewHeightRatio = 0.5f, targetTag = "Player" },
			new CamSwitchSettings { camDistance = 8, camHeight = 3, viewHeightRatio = 0.7f, targetTag = "Chasis" },
			new CamSwitchSettings { camDistance = 30, camHeight = 30, viewHeightRatio = 1, camMode = CamSwitchSettings.CamMode.Orthographic, targetTag = "Player" }
		};
		// Only the orthographic object got its Camera above; the perspective one gets it here so
		// it can be returned.
		return rig.persCamera.AddComponent<Camera>();
	}

	static void Checkpoints()
	{
		CheckpointManager manager = Build.Add<CheckpointManager>("CheckpointManager");
		manager.LevelCheckpoints = Points("Checkpoint", 3, 30);
		// Enumerating a Transform yields its direct children, the three points Points made, and
		// each gets a marker, a collider and the Checkpoint tag.
		foreach (Transform checkpoint in manager.LevelCheckpoints)
		{
			Build.Add<MeshRenderer>("Marker", checkpoint);
			checkpoint.gameObject.AddComponent<Collider>();
			checkpoint.tag = "Checkpoint";
		}
		Build.Fill(manager);
	}

	// A target to shoot at: its volume's frame is blown out around each hit by the root's exploder.
	static void Target()
	{
		GameObject target = Build.Label("Target", null);
		target.transform.position = new Vector3(-15, 0, 15);
		PicaVoxel.Exploder exploder = Build.Add<PicaVoxel.Exploder>("Exploder", target.transform);
		exploder.ExplosionRadius = 0.3f;
		exploder.ValueFilter = 128;
		exploder.ignoreDM = true;
		// One part, so its frame sits centred in TargetBody; TargetVoxelHandler takes the hits in
		// place of the cars' HitDetection.
		Cars.Voxels<TargetVoxelHandler>(target.transform, "TargetBody", 6, "TargetFrame");
	}

	// A parent at the arena's centre with its points on a circle around it.
	static Transform Points(string name, int count, float radius)
	{
		Transform parent = Build.Make(name + "s").transform;
		for (int i = 0; i < count; i++)
		{
			// Points are spaced evenly by angle in the x–z plane: Points("CoinPosition", 3, 4)
			// puts CoinPosition0 at (4, 0, 0), CoinPosition1 near (-2, 0, 3.46) and CoinPosition2
			// near (-2, 0, -3.46). A count of zero or less leaves the parent empty.
			double angle = 2 * Math.PI * i / count;
			Build.Make(name + i, parent, (float)(radius * Math.Cos(angle)), 0, (float)(radius * Math.Sin(angle)));
		}
		return parent;
	}

	static GameObject Pickup(string name, Action<PowerUpVoxel> configure)
	{
		GameObject pickup = Build.Label(name, null);
		pickup.AddComponent<Collider>();
		pickup.AddComponent<MeshRenderer>();
		PowerUpVoxel power = pickup.AddComponent<PowerUpVoxel>();
		power.explodeParticle = Build.Label("Blast", pickup.transform, false);
		// configure runs before MakePrefab, so the kind's values are already on the PowerUpVoxel
		// when it becomes a prefab.
		configure(power);
		Engine.MakePrefab(pickup);
		return pickup;
	}

	// The game-over canvas: the round's high score, the staged results and the score box.
	static GameObject GameOver(Transform menu)
	{
		GameObject canvas = Build.Label("gameoverCanvas", menu, false);
		HighScoreInfo info = Build.Add<Text>("HighScore", canvas.transform).gameObject.AddComponent<HighScoreInfo>();
		info.highScoreAlert = Build.Label("HighScoreAlert", info.transform, false).GetComponent<Text>();
		EndGameHelper results = Build.Add<EndGameHelper>("Results", canvas.transform);
		// Each of the three result steps holds one hidden label; both buttons also start hidden.
		results.stepOne = new[] { Build.Label("RoundCash", results.transform, false) };
		results.stepTwo = new[] { Build.Label("OpponentsCrushed", results.transform, false) };
		results.stepThree = new[] { Build.Label("BestRound", results.transform, false) };
		results.buttons = new[] { Build.Label("RestartButton", results.transform, false), Build.Label("MenuButton", results.transform, false) };
		MagicBox box = Build.Add<MagicBox>("MagicBox", canvas.transform);
		box.platform = Build.Make("Platform", box.transform);
		box.platform.AddComponent<Animator>();
		box.winLabel = Build.Label("winLabel", box.transform, false);
		Build.Add<Text>("Total", box.winLabel.transform).gameObject.AddComponent<DisplayTotal>();
		box.looseLabel = Build.Label("looseLabel", box.transform);
		return canvas;
	}
}
