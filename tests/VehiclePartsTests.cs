/*
 * Plays arena matches with garage weapon prefs saved for the chosen car, then steps the engine and
 * checks turrets, guns, the laser, voxel damage, checkpoints, the camera, lights, the slow-motion
 * banner, the shadow blob and nitro. Each test starts its own match through Match, which wipes
 * prefs before writing them, so no saved state carries from one test to the next. The static
 * properties look up the singletons on every access, so after a new Match they return that match's
 * objects. Dispose runs after each test and releases the fire axis, which is static input state.
 */
using System;
using System.Linq;
using PicaVoxel;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class VehiclePartsTests : IDisposable
{
	/// <summary>
	/// Re-read on each use because every Match loads a fresh scene with new objects.
	/// </summary>
	static VoxelArenaManager Vam { get { return ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager>(); } }
	static GameObject Player { get { return ALRORIOSingleton<GameManager>.I.playerObject; } }
	static Turret_CS PlayerTurret { get { return Player.GetComponentInChildren<Turret_CS>(); } }

	public void Dispose()
	{
		// FireButton and Laser tests set this axis to 1; without the reset a later test would
		// start with the weapon held down.
		CrossPlatformInputManager.SetAxis("FireVoxelWeapon", 0);
	}

	// A match with the garage's weapon values saved for the car.
	static void Match(int car, float ammo, Action savedPrefs = null)
	{
		// The garage values are written first and the optional callback runs last, so a test can
		// override or delete any of them, as SavedTankValues does with AimSpeedValue_0.
		ArenaTests.Match(() => {
			PlayerPrefs.SetInt(Play.Key("CarIndex"), car);
			PlayerPrefs.SetFloat(Play.Key("AimSpeedValue_" + car), 90);
			PlayerPrefs.SetFloat(Play.Key("DamageValue_" + car), 150);
			PlayerPrefs.SetFloat(Play.Key("AmmoValue_" + car), ammo);
			PlayerPrefs.SetFloat(Play.Key("RangeValue_" + car), 40);
			savedPrefs?.Invoke();
		});
	}

	/// <summary>
	/// Horizontal angle in degrees between the turret's forward and the direction to the target,
	/// with height ignored on both. For example, forward (0,0,1) and target offset (1,0,1) give a
	/// dot of about 0.707, which is 45 degrees. Min clamps a dot that rounding pushes just above 1,
	/// where Acos would return NaN.
	/// </summary>
	static float YawError(Transform turret, Transform target)
	{
		Vector3 to = target.position - turret.position;
		to.y = 0;
		Vector3 forward = turret.forward;
		forward.y = 0;
		return (float)(Math.Acos(Math.Min(1, Vector3.Dot(forward.normalized, to.normalized))) * 180 / Math.PI);
	}

	[Fact]
	public void PlayerTurretFollowsTheNearestOpponentAndTheLockHoldsUntilItDies()
	{
		Match(0, 100);
		Play.Seconds(5.6f);
		// Single fails the test unless exactly one opponent is active by this point.
		Transform opponent = Vam.activeAiTransforms.Single();
		Assert.Same(opponent, PlayerTurret.target);
		Play.Seconds(2);
		// Two more seconds of play must turn the turret to within 2 degrees of the opponent.
		Assert.True(YawError(PlayerTurret.transform, opponent) < 2f);

		TankLockTarget lockButton = Play.Get<TankLockTarget>("LockButton");
		// Locking must stop seeking. Once the locked target is marked dead, a single frame must
		// clear the target, release the lock and let the turret seek again.
		lockButton.LockToggleOnClick();
		Assert.False(PlayerTurret.canSeek);
		opponent.GetComponent<VoxelDamageManager>().isDead = true;
		Engine.Step();
		Assert.Null(PlayerTurret.target);
		Assert.False(lockButton.isLocked);
		Assert.True(PlayerTurret.canSeek);
	}

	[Fact]
	public void NearestLivingOpponentIsChosenAndADeadOneSkipped()
	{
		Match(0, 100);
		// The wait is long enough for a second opponent, so indices 0 and 1 both exist. One is put
		// 30 units ahead and the other 5 units to the side.
		Play.Seconds(10.6f);
		Transform far = Vam.activeAiTransforms[0], near = Vam.activeAiTransforms[1];
		far.position = Player.transform.position + new Vector3(0, 0, 30);
		near.position = Player.transform.position + new Vector3(5, 0, 0);
		Play.Seconds(0.5f);
		Assert.Same(near, PlayerTurret.target);
		// Killing the near one must move the target to the far one within half a second.
		near.GetComponent<VoxelDamageManager>().isDead = true;
		Play.Seconds(0.5f);
		Assert.Same(far, PlayerTurret.target);

		// The dead one first in the list and nearest: the living one further off is still chosen.
		near.position = Player.transform.position + new Vector3(0, 0, 30);
		near.GetComponent<VoxelDamageManager>().isDead = false;
		far.position = Player.transform.position + new Vector3(5, 0, 0);
		far.GetComponent<VoxelDamageManager>().isDead = true;
		Play.Seconds(0.5f);
		Assert.Same(near, PlayerTurret.target);
	}

	[Fact]
	public void LockIsReleasedOnceTheTargetIsOutOfRange()
	{
		Match(0, 100);
		Play.Seconds(5.6f);
		TankLockTarget lockButton = Play.Get<TankLockTarget>("LockButton");
		lockButton.LockToggleOnClick();
		Transform opponent = PlayerTurret.target;
		// The saved range is 40, matching the maxTargetingDistance checked in FireButton. At 20
		// units the lock holds, and at 45 units, past that range, it must be released.
		opponent.position = Player.transform.position + new Vector3(0, 0, 20);
		Play.Seconds(0.5f);
		Assert.Same(opponent, PlayerTurret.target);
		Assert.True(lockButton.isLocked);
		opponent.position = Player.transform.position + new Vector3(0, 0, 45);
		Play.Seconds(0.5f);
		Assert.False(lockButton.isLocked);
		Assert.True(PlayerTurret.canSeek);
		Assert.Null(PlayerTurret.target);
	}

	// The first opponent, turned to face the player, and its turret and gun.
	static Turret_CS FacingOpponent()
	{
		// Expects a match already started with exactly one opponent. Rotating it toward the player
		// points its turret roughly at the player from the start.
		Play.Seconds(5.1f);
		Transform opponent = Vam.activeAiTransforms.Single();
		opponent.rotation = Quaternion.LookRotation(Player.transform.position - opponent.position);
		return opponent.GetComponentInChildren<Turret_CS>();
	}

	[Fact]
	public void OpponentTurretAimsAtThePlayerFiresAndCoolsDown()
	{
		Match(0, 100);
		Turret_CS turret = FacingOpponent();
		csGun gun = turret.GetComponentInChildren<csGun>();
		Play.Seconds(3.2f);
		// The opponent aims at the player's CoM child, not at the root.
		Assert.Equal("CoM", turret.target.name);
		Assert.Same(Player.transform, turret.target.root);
		Assert.Equal(1, gun.BulletAmmo);
		Play.Seconds(1);
		Assert.True(turret.isCooling);
		// Counts frames until cooling ends. The 250 cap turns a turret that never cools into a
		// failed range check rather than an endless loop.
		int frames = 0;
		for (; turret.isCooling && frames < 250; frames++)
			Engine.Step();
		Assert.InRange(frames, 1, 249);
	}

	[Fact]
	public void OpponentHoldsFireWhenTheFloorOrAnotherOpponentIsInTheWay()
	{
		Match(0, 100);
		Turret_CS turret = FacingOpponent();
		csGun gun = turret.GetComponentInChildren<csGun>();
		Transform muzzle = turret.transform.FindChild("Turret");
		GameObject floor = GameObject.FindGameObjectWithTag("MapFloor");
		Transform between = floor.transform;
		// The lambda captures the variable between, not its value. It puts that object at the
		// midpoint between the muzzle and the player's CoM, right on the line of fire.
		Action block = () => between.position = (muzzle.position + Player.transform.FindChild("CoM").position) / 2;
		block();
		Play.Seconds(3.5f);
		Assert.Equal(0, gun.BulletAmmo);

		Play.Seconds(5);
		// The floor is moved 30 units down, out of the line of fire.
		between.position = new Vector3(0, -30, 0);
		// Reassigning between makes the same block lambda move another opponent in place of the
		// floor.
		between = Vam.activeAiTransforms.First(t => t != turret.transform.root);
		block();
		Play.Seconds(0.5f);
		Assert.Equal(0, gun.BulletAmmo);
		between.position = new Vector3(0, -30, 0);
		Play.Seconds(0.5f);
		// With nothing in the way, the gun must fire within half a second.
		Assert.True(gun.BulletAmmo > 0);
	}

	[Fact]
	public void FireButtonShootsTheUpgradedGunAndReloads()
	{
		Match(0, 100);
		Play.Seconds(0.2f);
		VehicleWeaponModule weapon = Player.GetComponent<VehicleWeaponModule>();
		csGun gun = weapon.gun;
		// The saved aim speed of 90 and range of 40 appear unchanged. The test expects saved
		// damage 150 to give a hit force of 15, and saved ammo 100 to give 10 rounds and a pool of
		// 20 bullets.
		Assert.Equal(90f, PlayerTurret.turretDegreesPerSecond);
		Assert.Equal(40f, PlayerTurret.maxTargetingDistance);
		Assert.Equal(15f, gun.Bullet.GetComponent<csGunBullet>().RigidBodyHitForce);
		Assert.Equal(10, weapon.maxAmmo);
		Assert.Equal(20, gun.pooledBullets.Length);
		Assert.True(gun.isPooling);

		// Holding fire for 10 frames must empty all 10 rounds. At least 10 pooled bullets must
		// then have no parent, and reloading must start with the slider shown.
		CrossPlatformInputManager.SetAxis("FireVoxelWeapon", 1);
		Engine.Step(10);
		CrossPlatformInputManager.SetAxis("FireVoxelWeapon", 0);
		Engine.Step();
		Assert.True(weapon.isReloading);
		Assert.Equal(0, weapon.currentAmmo);
		Assert.True(Play.Get<Slider>("reloadLabel").gameObject.activeSelf);
		Assert.True(gun.pooledBullets.Count(b => b.parent == null) >= 10);
		// Within two seconds the magazine is back to maxAmmo and the reload slider is hidden.
		Play.Seconds(2);
		Assert.False(weapon.isReloading);
		Assert.Equal(10, weapon.currentAmmo);
		Assert.False(Play.Get<Slider>("reloadLabel").gameObject.activeSelf);

		Play.Get<VoxelModuleManager>("ModuleManager").FireWeaponModule();
		Assert.Equal(1, gun.BulletAmmo);
	}

	[Fact]
	public void LaserDrainsItsCountAndReloads()
	{
		// With car 1 the saved ammo of 3 is used as the count itself, where car 0 turns 100 into
		// 10. The laser length takes the saved range of 40.
		Match(1, 3);
		Play.Seconds(0.2f);
		VehicleWeaponModule weapon = Player.GetComponent<VehicleWeaponModule>();
		Assert.Equal(3, weapon.maxAmmo);
		Assert.Equal(40f, weapon.laser.ContinueLaser[0].MaxLength);
		Assert.Equal(15f, weapon.laser.ContinueLaser[0].RigidBodyHitForce);

		CrossPlatformInputManager.SetAxis("FireVoxelWeapon", 1);
		// The first firing frame already takes one from the count.
		Engine.Step();
		Assert.True(weapon.laser.firing);
		Assert.Equal(2, weapon.currentAmmo);
		Play.Seconds(1.1f);
		Assert.Equal(0, weapon.currentAmmo);
		// The frame after the count reaches zero stops the laser and starts the reload. The axis
		// is released before the 5-second wait so the refill can be checked.
		Engine.Step();
		Assert.False(weapon.laser.firing);
		Assert.True(weapon.isReloading);
		CrossPlatformInputManager.SetAxis("FireVoxelWeapon", 0);
		Play.Seconds(5);
		Assert.Equal(3, weapon.currentAmmo);
	}

	[Fact]
	public void SavedTankValuesApplyOnlyWithBothForceAndAim()
	{
		// Each Match reloads the scene from wiped prefs, so the three matches here are
		// independent. The first shows that saved tank speed and shoot force are applied when the
		// aim value is present.
		Match(0, 100, () => {
			PlayerPrefs.SetFloat(Play.Key("TankSpeedValue_0"), 35);
			PlayerPrefs.SetFloat(Play.Key("ShootForceValue_0"), 1200);
		});
		Play.Seconds(0.2f);
		Assert.Equal(35f, Player.GetComponent<EVP.VehicleController>().maxSpeedForward);
		Assert.Equal(1200f, Player.GetComponentInChildren<TankShellFire>().shellForce);

		// Shoot force is saved but the aim value is deleted, so the shell force must stay 0.
		Match(0, 100, () => {
			PlayerPrefs.SetFloat(Play.Key("ShootForceValue_0"), 1200);
			PlayerPrefs.DeleteKey(Play.Key("AimSpeedValue_0"));
		});
		Play.Seconds(0.2f);
		Assert.Equal(0f, Player.GetComponentInChildren<TankShellFire>().shellForce);

		// Car 1 must read TankSpeedValue_1 and ignore the value saved for car 0.
		Match(1, 100, () => {
			PlayerPrefs.SetFloat(Play.Key("TankSpeedValue_0"), 35);
			PlayerPrefs.SetFloat(Play.Key("TankSpeedValue_1"), 40);
		});
		Assert.Equal(40f, Player.GetComponent<EVP.VehicleController>().maxSpeedForward);
	}

	[Fact]
	public void HitsBlowVoxelsOutOfThePlayerAndTheTarget()
	{
		Match(0, 100);
		Play.Seconds(0.6f);
		// A collision between the player's frame and the arena manager's object must destroy
		// chunks of the player.
		Engine.Collide(Player.transform.FindChild("Body").FindChild("Frame").gameObject, Vam.gameObject);
		Assert.True(Player.GetComponent<VoxelDamageManager>().destroyedChunks > 0);

		Frame target = Play.Get<Frame>("TargetFrame");
		// Voxel contents are compared as hex text of the compressed frame bytes, taken before and
		// after the hit.
		string before = BitConverter.ToString(target.ToCompressedByteArray());
		Engine.Collide(target.gameObject, Player);
		Assert.NotEqual(before, BitConverter.ToString(target.ToCompressedByteArray()));
		Assert.Equal(target.transform.position, Engine.Find("Exploder").transform.position);
	}

	[Fact]
	public void ExploderTakesOnlyVoxelsWithinItsRadiusAndUnderTheFilter()
	{
		Match(0, 100);
		Play.Seconds(0.6f);
		VoxelCharacterParts parts = Player.GetComponent<VoxelCharacterParts>();
		VoxelDamageManager damage = Player.GetComponent<VoxelDamageManager>();
		Transform frame = Player.transform.FindChild("Body").FindChild("Frame");
		// An explosion 1.5 units from the frame destroys nothing, and one 0.35 units away destroys
		// some. That count is kept as edge.
		parts.ExplodeAtPosition(frame.position + new Vector3(0, 0, 1.5f));
		Assert.Equal(0, damage.destroyedChunks);
		parts.ExplodeAtPosition(frame.position + new Vector3(0, 0, 0.35f));
		int edge = damage.destroyedChunks;
		Assert.True(edge > 0);

		// After Fill, an explosion at the frame's centre must not add to the destroyed count.
		frame.GetComponent<Frame>().Fill(8, 6, 8, 200);
		parts.ExplodeAtPosition(frame.position);
		Assert.Equal(edge, damage.destroyedChunks);
	}

	[Fact]
	public void CheckpointsStartAtTheSpawnHiddenAndTheCarPassingThemCountsUpToTheLast()
	{
		Match(0, 100);
		CheckpointManager checkpoints = Play.Get<CheckpointManager>("CheckpointManager");
		// Checkpoint 0 is the spawn's starting position, and only the other checkpoints must have
		// hidden meshes.
		Assert.Same(SceneVehicleSpawner.Instance.startingPosition, checkpoints.checkpoints[0]);
		Assert.Equal(3, checkpoints.totalCheckPoints);
		Assert.All(checkpoints.checkpoints.Skip(1), c => Assert.False(c.GetComponentInChildren<MeshRenderer>().enabled));
		// Triggers checkpoints 1, 2, 3, 1 and 2 in that order (1 + i % 3 for i from 0 to 4).
		// Passing earlier ones again must leave the last passed index at 3.
		for (int i = 0; i < 5; i++)
			Engine.Trigger(checkpoints.checkpoints[1 + i % 3].gameObject, GameObject.FindGameObjectWithTag("Chasis"));
		Assert.Equal(3, checkpoints.lastSpotPassedIndex);
	}

	[Fact]
	public void CameraTakesTheSecondViewAndNextCameraWraps()
	{
		Match(0, 100);
		CameraSwitch rig = Play.Get<CameraSwitch>("CameraRig");
		EVP.VehicleCameraController follow = rig.GetComponent<EVP.VehicleCameraController>();
		Play.Seconds(0.6f);
		Assert.Equal(8f, follow.smoothFollowSettings.distance);
		Assert.Equal("Chassis", follow.target.name);
		Assert.True(rig.persCamera.activeSelf);

		// The first switch turns on the orthographic camera at height 30. The second wraps the
		// index back to 0 and follows the player's root rather than Chassis.
		rig.NextCamera();
		Assert.True(rig.orthCamera.activeSelf);
		Assert.False(rig.persCamera.activeSelf);
		Assert.Equal(30f, follow.smoothFollowSettings.height);
		rig.NextCamera();
		Assert.Equal(0, rig.camSettingIndex);
		Assert.Same(Player.transform, follow.target);
	}

	[Fact]
	public void SirenAndFlashLightsFollowTheClock()
	{
		Match(0, 100);
		Light red = Player.transform.FindChild("SirenRed").GetComponent<Light>();
		Light head = Player.transform.FindChild("HeadLight").GetComponent<Light>();
		bool sawOn = false, sawOff = false;
		for (int i = 0; i < 250; i++)
		{
			Engine.Step();
			// Each frame the expected siren state is worked out from the clock. It is on when the
			// whole second is even and the twentieth-of-a-second tick is a multiple of 3; for
			// example, t = 0.15 gives second 0 and tick 3, so it is on. Off frames must be near
			// zero or at most 80% of 3, which is 2.4.
			float t = Time.time;
			bool on = (int)t % 2 == 0 && (int)(t * 20) % 3 == 0;
			if (on)
				Assert.Equal(3f, red.intensity, 3);
			else if (red.intensity > 0.001f)
				Assert.True(red.intensity < 3f * 0.8f + 0.001f);
			sawOn |= on;
			sawOff |= !on;
			// The headlight must be at full intensity in the first tenth of every 4-second span.
			if ((int)(t * 10) % 40 == 0)
				Assert.Equal(3f, head.intensity, 3);
		}
		// Checks that 250 frames covered both on and off states, so the checks above were all
		// exercised.
		Assert.True(sawOn && sawOff);

		// A new match with car 1 rebuilds the player, so the light is looked up again. Full flash
		// is expected on every 20th tick, once a second, and less than full on odd ticks.
		Match(1, 3);
		Light flash = Player.transform.FindChild("SirenRed").GetComponent<Light>();
		for (int i = 0; i < 60; i++)
		{
			Engine.Step();
			int tick = (int)(Time.time * 20);
			if (tick % 20 == 0)
				Assert.Equal(3f, flash.intensity, 3);
			if (tick % 2 == 1)
				Assert.True(flash.intensity < 3f);
		}
	}

	[Fact]
	public void SlowMotionBannerBlinksWhileEnabled()
	{
		Match(0, 100);
		SloMoCamUI banner = Play.Get<SloMoCamUI>("SloMoCam");
		// Enabling shows both parts of the banner at once. After 0.32 s the background is off, and
		// 0.3 s later the text is back on.
		banner.enabled = true;
		Assert.True(banner.bgImg.activeSelf && banner.textLabel.activeSelf);
		Play.Seconds(0.32f);
		Assert.False(banner.bgImg.activeSelf);
		Play.Seconds(0.3f);
		Assert.True(banner.textLabel.activeSelf);
		// Once disabled, both parts must stay hidden.
		banner.enabled = false;
		Play.Seconds(0.7f);
		Assert.False(banner.bgImg.activeSelf || banner.textLabel.activeSelf);
	}

	[Fact]
	public void ShadowBlobFollowsThePlayerAndTheColliderTakesTheFrontMesh()
	{
		Match(0, 100);
		Player.transform.position = new Vector3(4, 0, 7);
		Play.Seconds(1.1f);
		BlobFollow blob = Player.GetComponent<BlobFollow>();
		Assert.Null(blob.blob.transform.parent);
		// The blob is unparented and placed 3 above the player's x and z: a player at (4,0,7)
		// gives (4,3,7).
		Assert.Equal(new Vector3(4, 3, 7), blob.blob.transform.position);

		SmartCollider collider = Player.GetComponentInChildren<SmartCollider>();
		Assert.Equal("ChunkFront", collider.activeChunk.name);
		// The collider must share the front chunk's mesh object itself, not a copy.
		Assert.Same(collider.activeChunk.GetComponent<MeshFilter>().sharedMesh, collider.GetComponent<MeshCollider>().sharedMesh);
	}

	[Fact]
	public void NitroSpendsTheBoostAsAPushOnlyInAMatch()
	{
		Match(0, 100);
		PlayerHandler handler = Player.GetComponent<PlayerHandler>();
		NitroUp nitro = Play.Get<NitroUp>("NitroButton");
		// Boosting straight after the start must leave the body at rest.
		nitro.DoSuperBoost();
		Assert.Equal(Vector3.zero, Player.GetComponent<Rigidbody>().velocity);

		handler.currentBoost = 50;
		// Outside a match the 50 boost is kept. In a match it is spent in full as a forward speed
		// of 50, with particles that go off within a second.
		ALRORIOSingleton<GameManager>.I.inGame = false;
		nitro.DoSuperBoost();
		Assert.Equal(50f, handler.currentBoost);
		ALRORIOSingleton<GameManager>.I.inGame = true;
		nitro.DoSuperBoost();
		Assert.Equal(0f, handler.currentBoost);
		Assert.Equal(50f, Vector3.Dot(Player.GetComponent<Rigidbody>().velocity, Player.transform.forward), 3);
		Assert.True(handler.boostParticles.activeSelf);
		Play.Seconds(1);
		Assert.False(handler.boostParticles.activeSelf);
	}
}
