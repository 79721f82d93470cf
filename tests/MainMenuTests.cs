/*
 * Drives the main menu scene through MenuHandlerMainMenu, GPGSActions and Program.Run commands and
 * checks menus, sound, graphics, car and level choice, coins, match set-up and received messages.
 * Each test loads "MainMenu" through Play.Scene, sometimes with saved prefs, and calls a menu
 * method. It then reads the result from widgets, PlayerPrefs, the loaded level name or Play.Log.
 * Play.Seconds waits for scene loads that happen after a delay.
 */
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	static MenuHandlerMainMenu Menu { get { return MenuHandlerMainMenu.Instance; } }

	[Fact]
	public void MenuStartShowsSavedCoinsAndSoundState()
	{
		Play.Scene("MainMenu", () => {
			PlayerPrefs.SetInt(Play.Key("PlayerCoins"), 250);
			PlayerPrefs.SetInt(Play.Key("PlayerVolume"), 0);
		});

		// Sound saved as 0 starts muted with the off color, while music, which is not saved,
		// starts on.
		Assert.Equal("$250", Menu.coinsLabel.text);
		Assert.False(Menu.soundsOn);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(Menu.soundOffColor, Menu.soundButton.colors.normalColor);
		Assert.True(Menu.musicOn);
	}

	[Fact]
	public void MenusOpenAndCloseAsTheButtonsAsk()
	{
		Play.Scene("MainMenu");

		Menu.EnableMenu(Menu.gameTypeMenu);
		Assert.True(Menu.gameTypeMenu.activeSelf);
		Assert.False(Menu.entranceMenu.activeSelf);
		Menu.OptionsMenu();
		// The graphics menu replaces the options menu and hides the logo until it is toggled shut.
		Menu.GraphicsMenu();
		Assert.True(Menu.graphicsMenu.activeSelf);
		Assert.False(Menu.optionsMenu.activeSelf);
		Assert.False(Menu.logoTitle.activeSelf);
		Menu.GraphicsMenu();
		Assert.True(Menu.logoTitle.activeSelf);
		Menu.ExitMenu();
		Assert.True(Menu.exitMenu.activeSelf);
		Menu.ExitMenu();
		Assert.False(Menu.exitMenu.activeSelf);
		Menu.DisableBackground();
		Assert.False(Menu.backgroundMenu.activeSelf);
		Menu.EnableBackground();
		Menu.SetSelectedLevelType(Menu.levelSelectionHunt);
		Menu.LoadSelectedLevelType();
		Assert.True(Menu.levelSelectionHunt.activeSelf);
		Assert.False(Menu.gameTypeMenu.activeSelf);

		// The mod panel is opened and closed through click commands rather than direct calls.
		Program.Run("click ModHandler OpenModPanel ModPanel");
		Assert.True(Engine.Find("ModPanel").activeSelf);
		Program.Run("click ModHandler CloseModPanel ModPanel");
		Assert.False(Engine.Find("ModPanel").activeSelf);
	}

	[Fact]
	public void EscapeOpensTheExitMenuOnlyWithTheRoomsClosed()
	{
		Play.Scene("MainMenu");
		// With no room open, Escape brings up the exit menu; with the showroom open, the same key
		// keeps the exit menu closed and shows the entrance menu.
		Program.Run("key Escape");
		Engine.Step();
		Assert.True(Menu.exitMenu.activeSelf);
		Assert.False(Menu.entranceMenu.activeSelf);

		Play.Scene("MainMenu");
		Menu.ShowroomMenu();
		Program.Run("key Escape");
		Engine.Step();
		Assert.False(Menu.exitMenu.activeSelf);
		Assert.True(Menu.entranceMenu.activeSelf);
	}

	[Fact]
	public void SoundAndMusicTogglesSaveTheFlagAndUpdateTheButtons()
	{
		Play.Scene("MainMenu");

		// Sound starts on, so the first EnableSound turns it off and saves 0; music is switched
		// off and back on.
		Menu.EnableSound();
		Assert.Equal(0, PlayerPrefs.GetInt(Play.Key("PlayerVolume")));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(Menu.soundOffColor, Menu.soundButton.colors.normalColor);
		Menu.EnableMusic();
		Assert.Equal(0, PlayerPrefs.GetInt(Play.Key("MusicVolume")));
		Assert.False(Menu.musicSource.enabled);
		Assert.Equal(Menu.soundOffColor, Menu.musicButton.colors.normalColor);
		Menu.EnableMusic();
		Assert.True(Menu.musicSource.enabled);
		Assert.Equal(Menu.soundOnColor, Menu.musicButton.colors.normalColor);
	}

	[Fact]
	public void GraphicsButtonsSetTheQualityLevel()
	{
		Play.Scene("MainMenu");
		Menu.LowGraphics();
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Menu.HighGraphics();
		Assert.Equal(3, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void CarChoiceAndRoomsShowTheChosenCar()
	{
		Play.Scene("MainMenu");
		Menu.SelectCar(1);
		Menu.ShowroomMenu();
		Engine.Step();
		Assert.Equal(1, PlayerPrefs.GetInt(Play.Key("CarIndex")));
		Assert.True(Menu.showroom.activeSelf);
		Assert.Equal("Buggy(Clone)", Showroom.Instance.currentCar.name);
		// The showroom car turns by itself, so its rotation changes over five frames; in the
		// tuning room it must keep still.
		Quaternion turning = Showroom.Instance.currentCar.transform.rotation;
		Engine.Step(5);
		Assert.NotEqual(turning, Showroom.Instance.currentCar.transform.rotation);

		Menu.TuningMenu();
		Engine.Step();
		Quaternion still = Showroom.Instance.currentCar.transform.rotation;
		Engine.Step(5);
		Assert.Equal(still, Showroom.Instance.currentCar.transform.rotation);
		Menu.WeaponMenu();
		Menu.CustomizeMenu();
		Assert.True(Menu.weaponRoom.activeSelf && Menu.customizeRoom.activeSelf && Menu.tuningRoom.activeSelf);

		// TankMenu swaps in the tank with carIndex 0 and UpgradeMenu brings the buggy back; a
		// single "PicaVoxelVolume" tag afterwards shows the swap replaced the car.
		Menu.TankMenu();
		Engine.Step();
		Assert.Equal("Tank(Clone)", Showroom.Instance.currentCar.name);
		Assert.Equal(0, Showroom.Instance.carIndex);
		Menu.UpgradeMenu();
		Engine.Step();
		Assert.True(Menu.upgraderoom.activeSelf);
		Assert.Equal("Buggy(Clone)", Showroom.Instance.currentCar.name);
		Assert.Single(GameObject.FindGameObjectsWithTag("PicaVoxelVolume"));
	}

	[Fact]
	public void ChosenLevelIsSavedAndStartSceneLoadsTheSpeedArena()
	{
		Play.Scene("MainMenu");
		Menu.SelectScene("Level 2");
		Menu.SetSelectedLevel(1);
		Assert.Equal("LEVEL: City", Menu.selectedLevelTitle.text);
		Assert.Equal(1, ALRORIOSingleton<MPLevelManager>.I.selectedLevelIndex);
		// StartScene shows an interstitial and stays on MainMenu for at least 0.6 s; by 1.1 s the
		// speed arena has loaded with "Level 2" saved under both keys.
		Menu.StartScene();
		Play.Seconds(0.6f);
		Assert.Contains("Ad: interstitial shown", Play.Log);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Play.Seconds(0.5f);

		Assert.Equal("GameSceneSP_Speed", Application.loadedLevelName);
		Assert.Equal("Level 2", PlayerPrefs.GetString(Play.Key("SceneIndex")));
		Assert.Equal("Level 2", PlayerPrefs.GetString(Play.Key("SelectedLevelGameObjectName")));
	}

	[Fact]
	public void NextLevelFollowsTheUnlockedCountAndFreeDriveLoadsItsScene()
	{
		Play.Scene("MainMenu");
		Menu.MenuNextLevel();
		Assert.Equal("Level 4", PlayerPrefs.GetString(Play.Key("SelectedLevelGameObjectName")));
		Play.Seconds(1.1f);
		Assert.Equal("GameScene", Application.loadedLevelName);

		Play.Scene("MainMenu");
		Menu.LoadFreeDrive();
		Play.Seconds(1.1f);
		Assert.Equal("FreeDrive", Application.loadedLevelName);
		Assert.Equal("FreeDrive", PlayerPrefs.GetString(Play.Key("SceneIndex")));
	}

	[Fact]
	public void EarnedCoinsAreSavedAndABunchReplacesThem()
	{
		Play.Scene("MainMenu", () => PlayerPrefs.SetInt(Play.Key("PlayerCoins"), 100));
		// false pays nothing, and each true adds 1500 (100, 1600, 3100). AddBunchOfCash then sets
		// the total to 5000 rather than adding it to 3100.
		Menu.EarnVirtualItem(false);
		Assert.Equal(100, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Menu.EarnVirtualItem(true);
		Assert.Equal(1600, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Menu.EarnVirtualItem(true);
		Engine.Step();
		Assert.Equal(3100, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
		Assert.Equal("$3100", Menu.coinsLabel.text);
		Menu.AddBunchOfCash(5000);
		Assert.Equal(5000, PlayerPrefs.GetInt(Play.Key("PlayerCoins")));
	}

	[Fact]
	public void SignedInPlayerGoesToTheNextMenuAndTheShowroom()
	{
		Play.Scene("MainMenu");
		Program.Run("click GarageButton CheckSignStatusAndLoadMenu");

		Assert.True(Menu.selectVehicleMenu.activeSelf);
		Assert.False(Menu.entranceMenu.activeSelf);
		Assert.True(Menu.showroomMenuOn);
		Assert.NotNull(Showroom.Instance.currentCar);
	}

	[Fact]
	public void MatchSetUpSavesTheLevelAndLoadsTheMatchScenes()
	{
		Play.Scene("MainMenu");
		GPGSActions gpgs = ALRORIOSingleton<GPGSActions>.I;
		// "Level 3" is saved at once, but the scene stays MainMenu until the waiting room
		// completes with true.
		gpgs.QuickSceneMatch("3");
		Engine.Step(3);
		Assert.Equal("Level 3", PlayerPrefs.GetString(Play.Key("SelectedLevelGameObjectName")));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		gpgs.SendMessage("onWaitingRoomCompletedEvent", true);
		Engine.Step();
		Assert.Equal("GameSceneMP", Application.loadedLevelName);

		Play.Scene("MainMenu");
		ALRORIOSingleton<GPGSActions>.I.QuickSceneMatchSingle("2");
		Engine.Step();
		Assert.Equal("GameSceneSP", Application.loadedLevelName);
		Assert.Equal("Level 2", PlayerPrefs.GetString(Play.Key("SceneIndex")));
	}

	[Fact]
	public void ReceivedMessagesAreKeptAndAQuitMessageEndsTheGame()
	{
		Play.Scene("MainMenu");
		GPGSActions gpgs = ALRORIOSingleton<GPGSActions>.I;
		// The receive handler is non-public, so it is called through reflection with a sender and
		// UTF-8 bytes.
		MethodInfo received = typeof(GPGSActions).GetMethod("onRealTimeMessageReceivedEvent", BindingFlags.Instance | BindingFlags.NonPublic);
		gpgs.SendCarIdReliable(3);
		gpgs.SendTransformUnreliable("T", 1.234f, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, true, 2);
		// Ten frames make timeSinceStart positive, which the message time checked below depends
		// on.
		Engine.Step(10);

		received.Invoke(gpgs, new object[] { "peer", Encoding.UTF8.GetBytes("C,3") });
		Assert.Equal("C,3", gpgs._lastReceivedMessage);
		Assert.Equal(gpgs.GetComponent<MP_GameManager>().timeSinceStart, gpgs._lastMessageTime);
		Assert.True(gpgs._lastMessageTime > 0f);
		Assert.False(gpgs._isGameOver);

		// The quit message is sent with a game marked in progress and isSingle on.
		gpgs._isGameInProgress = true;
		gpgs.isSingle = true;
		received.Invoke(gpgs, new object[] { "peer", Encoding.UTF8.GetBytes("PlayerQuit") });
		Engine.Step();
		Assert.True(gpgs._isGameOver);
		Assert.False(gpgs._isGameInProgress);
		Assert.True(gpgs.GetComponent<MP_GameManager>().disconnectQuit);
	}

	[Fact]
	public void ExitQuitsAndOpenUrlShowsTheAddress()
	{
		Play.Scene("MainMenu");
		// Both calls are checked through the log line they write, and Exit through the harness's
		// QuitRequested flag.
		Menu.OpenURL("https://example.com/more-games");
		Assert.Contains("Opening URL: https://example.com/more-games", Play.Log);
		ALRORIOSingleton<GPGSActions>.I.ShowShare("https://example.com/share");
		Assert.Contains("Opening URL: https://example.com/share", Play.Log);
		Menu.Exit();
		Assert.True(Engine.QuitRequested);
	}
}
