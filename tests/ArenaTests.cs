/*
 * Plays whole arena matches through the scene harness and checks opponents, pickups, damage,
 * scoring, pay-out, pausing and scene changes. Every test starts with Match, which loads the
 * single-player scene with fixed saved settings that a test can override. The test then advances
 * play with Play.Seconds or Engine.Step before asserting. The static properties look the managers
 * and the player up again on each access, so they still work after a reload replaces those
 * objects. Live and Chassis supply the pickups sitting on spawn points and the object that touches
 * them, which the pickup tests hand to Engine.Trigger.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests
{
	/// <summary>
	/// Nothing is cached here; the restart test reloads the scene, and a cached reference would
	/// then point at destroyed objects.
	/// </summary>
	static VoxelArenaManager Vam { get { return ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager>(); } }
	static PowerUpManagerVoxel Pickups { get { return ALRORIOSingleton<SimulatorManager>.I.GetComponent<PowerUpManagerVoxel>(); } }
	static MenuHandlerGameplay Menu { get { return MenuHandlerGameplay.Instance; } }
	static GameObject Player { get { return ALRORIOSingleton<GameManager>.I.playerObject; } }
	static VoxelDamageManager PlayerDamage { get { return Player.GetComponent<VoxelDamageManager>(); } }

	/// <summary>A match on "Level 2" whose saved difficulty lets at most two opponents out at a time.</summary>
	internal static void Match(Action savedPrefs = null)
	{
		// savedPrefs runs after these defaults, so a test can overwrite any of them. The first
		// test reads the first difficulty value as the opponent cap and the last as the cash
		// modifier, so "2,1,1,1" caps a match at two opponents with a cash modifier of 1.
		Play.Scene("GameSceneSP", () => {
			PlayerPrefs.SetString(Play.Key("SelectedLevelGameObjectName"), "Level 2");
			PlayerPrefs.SetString(Play.Key("_difficultyLevelValues"), "2,1,1,1");
			PlayerPrefs.SetInt(Play.Key("_difficultyLevel"), 1);
			savedPrefs?.Invoke();
		});
	}

	/// <summary>
	/// Spawned pickups are children of their spawn point, so this walks each point's children and
	/// keeps those carrying PowerUpVoxel; an empty array means every point of that kind is free.
	/// </summary>
	static GameObject[] Live(Transform points) { return points.Cast<Transform>().SelectMany(p => p.Cast<Transform>()).Select(t => t.gameObject).Where(g => g.GetComponent<PowerUpVoxel>()).ToArray(); }

	/// <summary>
	/// Found by the tag as written, "Chasis"; the pickup and truck tests pass it as the object
	/// touching the pickup or truck.
	/// </summary>
	static GameObject Chassis { get { return GameObject.FindGameObjectWithTag("Chasis"); } }

	[Fact]
	public void MatchStartsWithTheChosenCarAndTheSavedSettings()
	{
		Match(() => {
			PlayerPrefs.SetInt(Play.Key("CarIndex"), 1);
			PlayerPrefs.SetString(Play.Key("_difficultyLevelValues"), "7,1.5,0.5,0.8");
			PlayerPrefs.SetInt(Play.Key("_difficultyLevel"), 2);
			PlayerPrefs.SetInt(Play.Key("MusicVolume"), 0);
		});
		// de-DE uses a comma as the decimal separator, yet the asserts after Play.Seconds expect 7
		// and 0.8, so reading "7,1.5,0.5,0.8" must not depend on the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");

		Assert.Equal("Buggy(Clone)", Player.name);
		Assert.Equal("Player", Player.tag);
		Assert.Equal(SceneVehicleSpawner.Instance.startingPosition.position, Player.transform.position);
		Assert.True(ALRORIOSingleton<GameManager>.I.inGame);
		Assert.Equal("Level 2", ALRORIOSingleton<SimulatorManager>.I.currentLevelName);
		Assert.False(Menu.musicSource.enabled);
		Assert.True(Menu.soundsOn);
		Assert.Equal(9, Vam.allAiTransforms.Length);
		Assert.All(Vam.allAiTransforms, t => Assert.False(t.gameObject.activeSelf));
		// The difficulty values are checked only after 0.6 s of play, not on the first frame.
		Play.Seconds(0.6f);
		Assert.Equal(7, Vam.maxOpponents);
		Assert.Equal(0.8f, Vam.cashModifier);
		Assert.Equal(2, Vam.currentDifficultyLevelIndex);
	}

	[Fact]
	public void OpponentsComeInWavesUpToTheCap()
	{
		Match();
		// At 5.1 s exactly one opponent is out; it must stand on a spawn point, carry a minimap
		// blip and be announced by the green label.
		Play.Seconds(5.1f);
		Assert.Equal(1, Vam.currentOpponentCount);
		GameObject first = Vam.activeAiTransforms.Single().gameObject;
		Assert.True(first.activeSelf);
		Assert.Contains(first, Vam.minimap.blips);
		Assert.True(Vam.greenTextLabel.activeSelf);
		Assert.Equal("Opponent ready!", Vam.greenTextLabel.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Contains(Vam.spawnPositionsParent.Cast<Transform>(), p => p.position.Equals(first.transform.position));
		// By 15.1 s the second opponent is out, which reaches the cap of 2 although nine are
		// pooled.
		Play.Seconds(10);
		Assert.Equal(2, Vam.currentOpponentCount);
		Assert.Equal(2, Vam.activeAiTransforms.Length);
	}

	[Fact]
	public void DeadOpponentGoesBackToThePoolAndComesOutAgain()
	{
		Match();
		// At 10.1 s two opponents are active, so killing one leaves a single active opponent after
		// the 3 s wait.
		Play.Seconds(10.1f);
		VoxelDamageManager dead = Vam.activeAiTransforms[0].GetComponent<VoxelDamageManager>();
		dead.AIisDead();
		Play.Seconds(3);
		Assert.Equal(1, Vam.currentOpponentCount);
		Assert.False(dead.isActive);
		// The dead opponent is parked at inactivePosition and marked inactive; 5 s later the pool
		// sends one out again to refill the cap of 2.
		Assert.Equal(Vam.inactivePosition.position, dead.transform.position);
		Play.Seconds(5);
		Assert.Equal(2, Vam.currentOpponentCount);
	}

	[Fact]
	public void PickupsBoostRepairPayAndBlast()
	{
		Match();
		Play.Seconds(5.1f);
		// Starting from 90 destroyed chunks, the expected 40 means one repair takes away 50.
		PlayerDamage.destroyedChunks = 90;
		Engine.Trigger(Live(Pickups.powerPositions).Single(), Chassis);
		Engine.Trigger(Live(Pickups.healthPositions).Single(), Chassis);
		GameObject coin = Live(Pickups.coinSpawnPositions).Single();
		// The same coin is triggered twice on purpose; the total of 25 asserted below fixes how a
		// second trigger on one coin counts.
		Engine.Trigger(coin, Chassis);
		Engine.Trigger(coin, Chassis);
		GameObject bomb = Live(Pickups.bombSpawnPositions).Single();
		// The player is placed 1 unit along x from the bomb so the blast has a direction; the
		// nonzero velocity below checks the push.
		Player.transform.position = bomb.transform.position + new Vector3(1, 0, 0);
		Engine.Trigger(bomb, Chassis);

		Assert.Equal(50f, Player.GetComponent<PlayerHandler>().currentBoost);
		Assert.True(Player.GetComponent<PlayerHandler>().boostParticles.activeSelf);
		Assert.Equal(40, PlayerDamage.destroyedChunks);
		Assert.Equal(25, Vam.totalDamage);
		Assert.NotEqual(Vector3.zero, Player.GetComponent<Rigidbody>().velocity);
		// A sum of zero means each collected pickup gave back its slot.
		Assert.Equal(0, Pickups.currentPowerups + Pickups.currentHealth + Pickups.currentCoins + Pickups.currentBombs);
		Play.Seconds(0.6f);
		Assert.Empty(Live(Pickups.powerPositions));
	}

	// Spawns a pickup, notes its point and prefab, and frees the point again, forty times.
	static HashSet<string> SpawnedOneAtATime(string generate, Transform points, Action freed)
	{
		// Point names and prefab clone names share one set, because the callers only check that
		// particular names occur.
		HashSet<string> seen = new HashSet<string>();
		for (int i = 0; i < 40; i++)
		{
			Pickups.SendMessage(generate);
			GameObject pickup = Live(points).Single();
			seen.Add(pickup.transform.parent.name);
			seen.Add(pickup.name);
			// Engine.Step follows so the destroyed pickup is gone before the next round; otherwise
			// Single could see it next to the new one.
			UnityEngine.Object.Destroy(pickup);
			// freed lowers the matching counter so the manager sees a free slot again, as
			// collecting a pickup would.
			freed();
			Engine.Step();
		}
		return seen;
	}

	[Fact]
	public void PickupsSpawnOnEveryFreePointFromEveryPrefab()
	{
		Match();
		// The last entry is a health prefab, so "HealthPickup(Clone)" shows that the last list
		// entry gets picked; "PowerUpPosition2" shows that a later point is used, not only the
		// first.
		Pickups.powerUps = new[] { Pickups.powerUps[0], Pickups.healths[0] };
		HashSet<string> powerUps = SpawnedOneAtATime("GeneratePowerUps", Pickups.powerPositions, () => Pickups.currentPowerups--);
		Assert.Contains("PowerUpPosition2", powerUps);
		Assert.Contains("HealthPickup(Clone)", powerUps);
		// Same check for bombs: a coin prefab in the second slot and "BombPosition2" as the later
		// point.
		Pickups.bombs = new[] { Pickups.bombs[0], Pickups.coins[0] };
		HashSet<string> bombs = SpawnedOneAtATime("GenerateBombs", Pickups.bombSpawnPositions, () => Pickups.currentBombs--);
		Assert.Contains("BombPosition2", bombs);
		Assert.Contains("CoinPickup(Clone)", bombs);
	}

	[Fact]
	public void PickupSpawningStopsAtTheMaximumAndResumesWhenASlotIsFreed()
	{
		Match();
		Play.Seconds(15.1f);
		Assert.Equal(2, Live(Pickups.powerPositions).Length);
		Assert.Single(Live(Pickups.healthPositions));
		Engine.Trigger(Live(Pickups.powerPositions)[0], Chassis);
		Play.Seconds(1);
		Assert.Single(Live(Pickups.powerPositions));
		// A second after one power pickup is taken only one is left, and four seconds later the
		// freed slot is filled again, putting currentPowerups back at 2.
		Play.Seconds(4);
		Assert.Equal(2, Live(Pickups.powerPositions).Length);
		Assert.Equal(2, Pickups.currentPowerups);
	}

	[Fact]
	public void HitsRemoveVoxelsScoreThemAndKillTheOpponent()
	{
		Match();
		Play.Seconds(6.6f);
		GameObject opponent = Vam.activeAiTransforms.Single().gameObject;
		VoxelDamageManager damage = opponent.GetComponent<VoxelDamageManager>();
		Transform body = opponent.transform.FindChild("Body");
		// A hit on Front is expected to remove 112 chunks, score half of them (56) and leave the
		// HP slider at 88.
		Engine.Collide(body.FindChild("Front").gameObject, Player);
		Engine.Step();
		Assert.Equal(112, damage.destroyedChunks);
		Assert.Equal(56, Vam.totalDamage);
		Assert.Equal(88f, damage.hpCanvas.GetComponent<UnityEngine.UI.Slider>().value);

		Engine.Collide(body.FindChild("Rear").gameObject, Player);
		Engine.Step();
		Assert.True(damage.isDead);
		Assert.True(damage.explosionParticle.activeSelf && damage.fireParticle.activeSelf && damage.smokeParticle.activeSelf);
		Assert.False(damage.hpCanvas.activeSelf);
		Assert.True(opponent.GetComponent<SAICSmartAICar>().navigator.isStopped);
		Assert.False(opponent.GetComponent<SAICSmartAICar>().enabled);
		Assert.Equal(1, Vam.deadOpponentCount);

		// After 3 s the same object is revived with 0 destroyed chunks. The next Front hit gives
		// 112 again with no Engine.Step, so the chunk count is set during Collide itself.
		Play.Seconds(3);
		Assert.False(damage.isDead);
		Assert.Equal(0, damage.destroyedChunks);
		Assert.True(damage.hpCanvas.activeSelf);
		Assert.True(opponent.GetComponent<SAICSmartAICar>().enabled);
		Engine.Collide(body.FindChild("Front").gameObject, Player);
		Assert.Equal(112, damage.destroyedChunks);
	}

	[Fact]
	public void OpponentWithoutVoxelsLosesAPartAHitAndIsTakenOutWhenTheyAreOff()
	{
		Match();
		DamageManager truck = Play.Get<DamageManager>("Truck");
		Engine.Step(20);
		// Three hits without deform leave the truck's HP slider at 1.
		for (int i = 0; i < 3; i++)
			Engine.Collide(truck.gameObject, Chassis);
		Engine.Step();
		Assert.Equal(1f, Play.Get<UnityEngine.UI.Slider>("TruckHP").value);
		truck.useDeform = true;
		// The velocity (3, 0, 4) has length 5, which is the currentDamage expected after this one
		// deforming hit.
		Player.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 4);
		Engine.Collide(truck.gameObject, Chassis);
		Assert.Equal(5f, truck.currentDamage);
		truck.useDeform = false;
		// One more plain hit and two frames take the truck out; the kill is counted on
		// ArenaEndlessManager, not on VoxelArenaManager.
		Engine.Collide(truck.gameObject, Chassis);
		Engine.Step(2);
		Assert.False(truck.gameObject.activeSelf);
		Assert.Equal(1, ALRORIOSingleton<SimulatorManager>.I.GetComponent<ArenaEndlessManager>().deadOpponentCount);
	}

	[Fact]
	public void ScoreRoundsUpWithTheCashModifierAndTheLastKillWins()
	{
		Match();
		Play.Seconds(0.6f);
		Vam.cashModifier = 1.5f;
		// With a modifier of 1.5, a score of 7 is expected to give a total of 6.
		Vam.UpdateScore(7);
		Assert.Equal(6, Vam.totalDamage);
		// With maxTotalOpponents 2, the first kill only updates the label and the second ends the
		// match with the win text; 3.1 s later the log holds a game over with reason Fail.
		Vam.maxTotalOpponents = 2;
		Vam.UpdateOppCounter(1);
		Assert.Equal("Opponents crushed: 1", Vam.oppCounterLabel.text);
		Assert.True(ALRORIOSingleton<GameManager>.I.inGame);
		Vam.UpdateOppCounter(1);
		Assert.False(ALRORIOSingleton<GameManager>.I.inGame);
		Assert.Equal("YOU WIN!!!", Vam.greenTextLabel.GetComponent<UnityEngine.UI.Text>().text);
		Play.Seconds(3.1f);
		Assert.Contains("Game over: Fail", Play.Log);
		Assert.True(Menu.gameoverCanvas.activeSelf);
		Assert.False(Menu.gameplayCanvas.activeSelf);

		Vam.countKills = false;
		// A label total of $8 means this call added 2 to the 6 already scored.
		Vam.UpdateScore(2);
		Assert.Equal("Total Damage: $8", Vam.scoreLabel.text);
	}

	[Fact]
	public void EndOfMatchPaysTheRoundAndRevealsTheResults()
	{
		Match(() => {
			PlayerPrefs.SetInt(Play.Key("PlayerCoins"), 100);
			PlayerPrefs.SetInt(Play.Key("BestRoundCash"), 40);
		});
		// 60 paid onto 100 coins gives 160, and 60 beats the saved best of 40, so both the best
		// and its alert change.
		Vam.totalDamage = 60;
		ALRORIOSingleton<GameManager>.I.EndGame("Fail");
		Engine.Step();
		Assert.Equal(160, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Assert.Equal(60, PlayerPrefs.GetInt(Play.Key("BestRoundCash")));
		Assert.Equal("Best so far: $60", Play.Get<UnityEngine.UI.Text>("HighScore").text);
		Assert.True(Engine.Find("HighScoreAlert").activeSelf);
		// The result screen appears in steps: round cash by 1 s, and the menu button only after
		// another 3 s.
		Play.Seconds(1);
		Assert.True(Engine.Find("RoundCash").activeSelf);
		Assert.False(Engine.Find("MenuButton").activeSelf);
		Play.Seconds(3);
		Assert.True(Engine.Find("MenuButton").activeSelf);

		Assert.False(Engine.Find("looseLabel").activeSelf);
		Assert.Equal("60", Play.Get<UnityEngine.UI.Text>("Total").text);
	}

	[Fact]
	public void RoundBelowTheBestIsPaidButNotRecorded()
	{
		// Because 60 is below the saved best of 100, the best and its text stay at 100, but the 60
		// is still paid onto 0 coins.
		Match(() => PlayerPrefs.SetInt(Play.Key("BestRoundCash"), 100));
		Vam.totalDamage = 60;
		ALRORIOSingleton<GameManager>.I.EndGame("Fail");
		Engine.Step();
		Assert.Equal(100, PlayerPrefs.GetInt(Play.Key("BestRoundCash")));
		Assert.Equal(60, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Assert.Equal("Best so far: $100", Play.Get<UnityEngine.UI.Text>("HighScore").text);
		Assert.False(Engine.Find("HighScoreAlert").activeSelf);
	}

	/// <summary>
	/// On a quit with a 100 round, difficulties 0, 1 and 2 pay 100, 50 and 0. The best of 10 stays
	/// even though 100 is higher, and the red penalty text replaces it.
	/// </summary>
	[Theory]
	[InlineData(0, 100, "Lose penalty: 0%", "")]
	[InlineData(1, 50, "Lose penalty: 50%", "50% cash earned.")]
	[InlineData(2, 0, "Lose penalty: 100%", "No cash earned :/")]
	public void DeathCostsTheDifficultysShareOfTheRound(int difficulty, int paid, string penalty, string alert)
	{
		Match(() => {
			PlayerPrefs.SetInt(Play.Key("_difficultyLevel"), difficulty);
			PlayerPrefs.SetInt(Play.Key("BestRoundCash"), 10);
		});
		Play.Seconds(0.6f);
		Vam.totalDamage = 100;
		// QuitMatch is expected to count as the player dying, which brings in the penalty.
		ALRORIOSingleton<GPGSActions>.I.QuitMatch();
		Engine.Step();
		Assert.True(Vam.playerDied);
		Assert.Equal(paid, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Assert.Equal(10, PlayerPrefs.GetInt(Play.Key("BestRoundCash")));
		Assert.Equal(penalty, Play.Get<UnityEngine.UI.Text>("HighScore").text);
		Assert.Equal(Color.red, Play.Get<UnityEngine.UI.Text>("HighScore").color);
		Assert.Equal(alert, Play.Get<HighScoreInfo>("HighScore").highScoreAlert.text);
		Assert.False(Engine.Find("winLabel").activeSelf);
	}

	[Fact]
	public void PauseFreezesTheGameAndResumeRestoresTheGlobalTimeScale()
	{
		Match(() => PlayerPrefs.SetInt(Play.Key("PlayerVolume"), 1));
		// A scale of 0.5 is set so that resuming can be told apart from a reset to 1.
		ALRORIOSingleton<GameManager>.I.globalTimeScale = 0.5f;
		Menu.PauseGame();
		Assert.Equal(0.0001f, Time.timeScale);
		Assert.True(Menu.optionsMenu.activeSelf);
		Assert.True(ALRORIOSingleton<TimeManager>.I.isGamePaused);
		Assert.Contains("Ad: banner shown", Play.Log);
		// During the pause the player's audio must be off or absent, while the menu music plays.
		Assert.False(Player.GetComponentInChildren<AudioSource>() != null && Player.GetComponentInChildren<AudioSource>().enabled);
		Assert.True(Menu.musicSource.enabled);
		Menu.PauseGame();
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Menu.gameplayCanvas.activeSelf);
		Assert.Contains("Ad: banner hidden", Play.Log);

		// Opening the options sets the scale to 1, and closing them restores the 0.5 global scale.
		Menu.OptionsMenu();
		Assert.Equal(1f, Time.timeScale);
		Menu.OptionsMenu();
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(Menu.optionsMenu.activeSelf);
		// With PlayerVolume 1 saved, EnableSound turns sound off and shows the off sprite.
		Menu.EnableSound();
		Assert.Equal(Menu.soundsOFFSprite, Menu.soundSprite.sprite);
	}

	[Fact]
	public void ResetCarPutsThePlayerBackAndNextLevelLoadsTheFollowingLevel()
	{
		Match();
		Player.transform.position = new Vector3(30, 0, 30);
		Menu.ResetCar();
		// The spawner's own position is compared here, not startingPosition.
		Assert.Equal(SceneVehicleSpawner.Instance.transform.position, Player.transform.position);
		// The number in "Level 2" goes up by one and "Level 3" is saved under both keys; the scene
		// switch comes about a second later.
		Menu.NextLevel();
		Assert.Equal("Level 3", PlayerPrefs.GetString(Play.Key("SceneIndex")));
		Assert.Equal("Level 3", PlayerPrefs.GetString(Play.Key("SelectedLevelGameObjectName")));
		Play.Seconds(1.1f);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("Level 3", ALRORIOSingleton<SimulatorManager>.I.currentLevelName);
	}

	[Fact]
	public void NextLevelFailsOnALevelNameWithoutNumber()
	{
		Match(() => PlayerPrefs.SetString(Play.Key("SelectedLevelGameObjectName"), "FreeDrive"));
		// A level name without a number makes NextLevel throw IndexOutOfRangeException.
		Assert.Throws<IndexOutOfRangeException>(() => Menu.NextLevel());
	}

	[Fact]
	public void RestartMainMenuAndEscapeLeaveTheMatch()
	{
		Match();
		ALRORIOSingleton<GPGSActions>.I.QuitMatchMainMenu();
		Engine.Step();
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Match();
		GameObject before = Player;
		Menu.PauseGame();
		Menu.RestartScene();
		Play.Seconds(0.7f);
		Assert.Equal("GameSceneSP", Application.loadedLevelName);
		Assert.Contains("Ad: interstitial shown", Play.Log);
		// Unity's overloaded == reports a destroyed object as null, while Assert.Null would still
		// see the live reference.
		Assert.True(before == null);
		Assert.NotNull(Player);

		Program.Run("key Escape");
		Play.Seconds(1.1f);
		Assert.Contains("Game over: Fail", Play.Log);
		Assert.False(ALRORIOSingleton<GameManager>.I.inGame);
		// Only log text written after this point is searched, because the restart already logged
		// an interstitial.
		int shown = Play.Log.Length;
		Menu.showAdFromPauseMainMenu();
		Assert.Contains("Ad: interstitial shown", Play.Log.Substring(shown));

		Menu.MainMenu();
		Play.Seconds(0.7f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerHealthFollowsTheHitsAndRepairsAndEndsAtZero()
	{
		// A saved ammo value of 100 is expected to show as 10 on the ammo slider, and health
		// starts at 150.
		Match(() => PlayerPrefs.SetFloat(Play.Key("AmmoValue_0"), 100));
		Play.Seconds(1.1f);
		Assert.Equal(150f, Vam.playerSlider.value);
		Assert.Equal(10f, Vam.ammoSlider.value);
		// A hit of 100 takes 150 to 50 and a repair brings it to 100. A hit of 200 is then
		// expected to stop at 0 and end the game with reason PlayerDeath.
		Vam.UpdatePlayerHealthByAiHit(100);
		Engine.Step();
		Assert.Equal(50f, Vam.playerSlider.value);
		Vam.UpdatePlayerHealth();
		Engine.Step();
		Assert.Equal(100f, Vam.playerSlider.value);

		Vam.UpdatePlayerHealthByAiHit(200);
		Engine.Step();
		Assert.Equal(0f, Vam.playerSlider.value);
		Assert.True(PlayerDamage.isDead);
		Assert.True(Vam.playerDied);
		Assert.Contains("Game over: PlayerDeath", Play.Log);
		Assert.True(Menu.gameoverCanvas.activeSelf);
	}
}
