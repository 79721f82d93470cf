// The car prefabs that VehicleList holds: the player's cars (0, the tank, fires a gun; 1, the buggy,
// a laser) and the opponents, with the parts their scripts look up.
using System.Linq;
using EVP;
using PicaVoxel;
using UnityEngine;

public static class Cars
{
	/// <summary>
	/// Each player car gets one mount and one camera view per entry, tagged with the entry plus
	/// Module or CamTarget, such as AmmoModule and AmmoCamTarget.
	/// </summary>
	static readonly string[] ModuleTypes = { "Ammo", "Armor", "Engine", "Special", "Weapon" };

	/// <summary>The garage's cars also carry the TuningController that registers with its TuningHandler.</summary>
	public static GameObject[] PlayerCars(bool garage)
	{
		GameObject bullet = Build.Make("Bullet");
		bullet.AddComponent<csGunBullet>();
		bullet.AddComponent<Rigidbody>();
		Engine.MakePrefab(bullet);
		// Only the tank gets the bullet prefab; the buggy passes null with a laser name, and
		// Turret picks the gun or the laser from that.
		return new[] { Player("Tank", 8, bullet, null, garage), Player("Buggy", 6, null, "Laser", garage) };
	}

	static GameObject Player(string name, int size, GameObject bullet, string laser, bool garage)
	{
		GameObject car = Build.Label(name, null);
		car.AddComponent<Rigidbody>();
		if (garage)
			Build.Fill(car.AddComponent<TuningController>());
		car.AddComponent<VoxelVehicleModules>();

		// A single part named Frame, which FindChild finds below; the tank's size 8 gives
		// Frame.Fill the values 8, 6, 8 and 100.
		Volume body = Voxels<HitDetection>(car.transform, "Body", size, "Frame");
		body.tag = "PicaVoxelVolume";
		body.transform.FindChild("Frame").gameObject.layer = LayerMask.NameToLayer("PlayerBody");
		GameObject chassis = Build.Make("Chassis", car.transform);
		chassis.tag = "Chasis";
		chassis.layer = LayerMask.NameToLayer("PlayerBody");
		chassis.AddComponent<Collider>();
		chassis.AddComponent<MeshRenderer>().materials = new[] { Paint(), new Material { name = "Glass", shader = new Shader { name = "Standard" } } };
		Build.Make("BosstDummy", car.transform, 0, 1, 0);
		Build.Make("CoM", car.transform, 0, 0.5f, 0);

		VoxelDamageManager damage = car.AddComponent<VoxelDamageManager>();
		damage.isPlayer = true;
		damage.totalHP = 150;
		damage.voxelVolume = body;
		car.AddComponent<VoxelCharacterParts>().ignoreDamageManager = false;

		Turret_CS turret = Turret(car.transform, "Turret", "Gun", bullet, laser);
		turret.tag = "Turret";
		turret.isPlayer = true;
		// Pooling is on only for the car with a bullet, the tank.
		car.AddComponent<VehicleWeaponModule>().isPooling = bullet != null;
		Build.Fill(car.GetComponent<VehicleWeaponModule>());
		TankUpgrades upgrades = car.AddComponent<TankUpgrades>();
		upgrades.turret = turret;
		// The TankShellFire found here is the one Turret put on the TurretUpper object.
		upgrades.tsf = turret.GetComponentInChildren<TankShellFire>();

		VehicleController vehicle = car.AddComponent<VehicleController>();
		// Wheel i sits at x = i % 2 − 0.5 and z = i / 2 − 0.5 with integer division, so wheels 0
		// to 3 land at (−0.5, −0.5), (0.5, −0.5), (−0.5, 0.5) and (0.5, 0.5) in x and z.
		vehicle.wheels = Enumerable.Range(0, 4).Select(i => new Wheel { wheelTransform = Build.Make("Wheel" + i, car.transform, i % 2 - 0.5f, 0, i / 2 - 0.5f).transform }).ToArray();
		foreach (Wheel wheel in vehicle.wheels)
			wheel.wheelTransform.gameObject.AddComponent<MeshRenderer>();

		foreach (string type in ModuleTypes)
		{
			Build.Make(type + "Mount", car.transform).tag = type + "Module";
			Build.Make(type + "View", car.transform, 0, 2, -3).tag = type + "CamTarget";
		}
		// The spoiler slot costs 300 with its first part off; the rims cost 200 with their first
		// part on.
		Parts(car.transform, "Spoiler", 300, false, "SpoilerLow", "SpoilerHigh");
		Parts(car.transform, "Rims", 200, true, "RimsSport", "RimsChrome");

		car.AddComponent<PlayerHandler>().boostParticles = Build.Label("BoostParticles", car.transform, false);
		BlobFollow blob = car.AddComponent<BlobFollow>();
		blob.isPlayer = true;
		blob.blob = Build.Make("Blob", car.transform);
		LightsSiren siren = car.AddComponent<LightsSiren>();
		// The tank, having no laser, starts with its siren on; the buggy starts with its flash
		// lights on instead.
		siren.sirenOn = laser == null;
		siren.flashLightsOn = laser != null;
		siren.lightGroup1 = new[] { Build.Add<Light>("SirenRed", car.transform) };
		siren.lightGroup2 = new[] { Build.Add<Light>("SirenBlue", car.transform) };
		siren.headLights = new[] { Build.Add<Light>("HeadLight", car.transform) };
		SmartCollider collider = Build.Add<SmartCollider>("FrontCollider", car.transform);
		collider.gameObject.AddComponent<MeshCollider>();
		collider.isFront = true;
		collider.chunkContainer = Build.Make("Chunks", car.transform);
		foreach (string chunk in new[] { "ChunkRear", "ChunkFront" })
			Build.Add<MeshFilter>(chunk, collider.chunkContainer.transform).sharedMesh = new Mesh { name = chunk + "Mesh" };

		// Made a prefab last, once every child and component is on the car.
		Engine.MakePrefab(car);
		return car;
	}

	/// <summary>
	/// The opponents: voxel cars whose body has a front and a rear part to hit, with an AI driver,
	/// a health bar and a turret that fires at the player.
	/// </summary>
	public static GameObject[] Opponents()
	{
		GameObject shell = Build.Make("Shell");
		shell.AddComponent<csGuidedMissile>();
		shell.AddComponent<Rigidbody>();
		Engine.MakePrefab(shell);
		// Both opponents share the one guided-missile shell prefab.
		return new[] { Opponent("Raider", shell), Opponent("Brute", shell) };
	}

	static GameObject Opponent(string name, GameObject shell)
	{
		GameObject car = Build.Label(name, null);
		car.tag = "OtherPlayerCar";
		car.AddComponent<Rigidbody>();
		car.AddComponent<SAICSmartAICar>();
		// Two parts, so the frames sit 1.2 apart along z, Front at 0.6 and Rear at −0.6, each
		// filled with 6, 4, 6 and 100.
		Volume body = Voxels<HitDetection>(car.transform, "Body", 6, "Front", "Rear");
		VoxelDamageManager damage = car.AddComponent<VoxelDamageManager>();
		damage.totalHP = 200;
		damage.voxelVolume = body;
		damage.hpCanvas = Build.Make("HPCanvas", car.transform, 0, 2, 0);
		HealthBar_AI bar = damage.hpCanvas.AddComponent<HealthBar_AI>();
		bar.vdm = damage;
		bar.aislider = damage.hpCanvas.AddComponent<UnityEngine.UI.Slider>();
		// Fill runs after hpCanvas and voxelVolume are set, so it keeps them; it then makes the
		// particle fields active blank labels, which the loop below must hide after it.
		Build.Fill(damage);
		foreach (GameObject effect in new[] { damage.explosionParticle, damage.fireParticle, damage.smokeParticle })
			effect.SetActive(false);
		car.AddComponent<VoxelCharacterParts>().ignoreDamageManager = false;
		// The shell goes to the opponent's csGun, so opponents fire shells rather than a laser.
		Turret(car.transform, "AITurret", "Turret", shell, null).isPlayer = false;
		Build.Make("CoM", car.transform, 0, 0.5f, 0);
		Engine.MakePrefab(car);
		return car;
	}

	/// <summary>
	/// A Volume whose child Frames, one a named part, each hold a block of voxels centred on the part
	/// and are hit through the Hit component.
	/// </summary>
	public static Volume Voxels<Hit>(Transform car, string name, int size, params string[] parts) where Hit : Component
	{
		Volume volume = Build.Add<Volume>(name, car, 0, 0.5f, 0);
		for (int i = 0; i < parts.Length; i++)
		{
			// A lone part is centred; otherwise part i sits at z = 0.6 − 1.2·i, so a third part
			// would land at −1.8. An empty parts list leaves the Volume without frames.
			GameObject frame = Build.Make(parts[i], volume.transform, 0, 0, parts.Length == 1 ? 0 : 0.6f - 1.2f * i);
			frame.AddComponent<Frame>().Fill(size, size - 2, size, 100);
			frame.AddComponent<Collider>();
			frame.AddComponent<Hit>();
		}
		return volume;
	}

	/// <summary>A turret whose gun carries, under "TurretUpper", a gun firing the bullet or a laser.</summary>
	static Turret_CS Turret(Transform car, string name, string gunName, GameObject bullet, string laser)
	{
		Turret_CS turret = Build.Add<Turret_CS>(name, car, 0, 1.5f, 0);
		turret.isLaser = laser != null;
		turret.gun = Build.Make(gunName, turret.transform, 0, 0.3f, 0).transform;
		GameObject upper = Build.Make("TurretUpper", turret.gun, 0, 0, 1);
		upper.tag = "TurretUpper";
		upper.AddComponent<TankShellFire>();
		// Callers must give a bullet whenever laser is null, as every caller here does; the
		// bullet's transform becomes the gun's Bullet.
		if (laser == null)
			upper.AddComponent<csGun>().Bullet = bullet.transform;
		else
			upper.AddComponent<csLaserFireController>().ContinueLaser = new[] { Build.Add<csLaser_ContinueFiring>(laser, upper.transform) };
		return turret;
	}

	static void Parts(Transform car, string slot, int price, bool firstPartEnabled, params string[] parts)
	{
		TuningPart part = Build.Add<TuningPart>(slot, car);
		part.partChangePrice = price;
		part.firstPartEnabled = firstPartEnabled;
		// Each named part becomes a child of the slot, with a renderer holding its own paint
		// material.
		foreach (string p in parts)
			Build.Add<MeshRenderer>(p, part.transform).materials = new[] { Paint() };
	}

	static Material Paint()
	{
		// A fresh material per call, so no two renderers share one instance.
		return new Material { name = "CarPaint", shader = new Shader { name = "dorveTia/Car Paint" } };
	}
}
