/*
 * Drives the voxel editor scene. It opens the editor from the menu with a chosen car, and stores
 * original and edited designs as hex strings in prefs keyed by car index. It also covers tap edits
 * in the three tool modes, the tool toggles, hex conversion, reloading, going back to the menu and
 * the music flag. Editor and Design read the singleton on each call, so after Engine.Load they see
 * the newly opened editor. Only the MusicVolume key goes through Play.Key; the design keys are
 * used bare.
 */
using System;
using PicaVoxel;
using UnityEngine;
using Xunit;

public class VoxelEditorTests
{
	static VoxelEditorManager Editor { get { return ALRORIOSingleton<VoxelEditorManager>.I; } }

	[Fact]
	public void EditorOpensTheCarChosenInTheMenuStillAndSavesItsDesignOnce()
	{
		Play.Scene("MainMenu");
		// The car chosen in the menu carries into the editor, which opens a frozen Buggy clone:
		// kinematic, with every script disabled.
		MenuHandlerMainMenu.Instance.SelectCar(1);
		MenuHandlerMainMenu.Instance.ShowroomMenu();
		Engine.Step();
		Engine.Load("VoxelEditor");
		Engine.Step();

		Assert.Equal("Buggy(Clone)", Editor.editingObject.name);
		Assert.True(Editor.editingObject.GetComponent<Rigidbody>().isKinematic);
		Assert.All(Editor.editingObject.GetComponents<MonoBehaviour>(), script => Assert.False(script.enabled));
		// On opening, the design's compressed bytes are saved as hex under originalVoxelDataHex_
		// plus the car index.
		string original = Editor.ByteArrayToHex(Editor.eoFrame.ToCompressedByteArray());
		Assert.Equal(original, PlayerPrefs.GetString("originalVoxelDataHex_1"));
		Assert.Equal("BosstDummy", Editor.orbitCam.Target.name);
		Assert.Same(Editor.editingObject, Editor.lta.Prefab);
		Assert.Same(Editor.eoFrame, Editor.vca.voxelFrameToEdit);
		Assert.Same(Editor.eoVolume, Editor.vca.voxelVolumeToEdit);
	}

	[Fact]
	public void OriginalDesignIsKeptPerCarAndNotOverwritten()
	{
		// Car 1's original is preset to "AB". With no editing index saved, the editor opens the
		// Tank and saves its original under index 0.
		Play.Scene("VoxelEditor", () => PlayerPrefs.SetString("originalVoxelDataHex_1", "AB"));
		Assert.Equal("Tank(Clone)", Editor.editingObject.name);
		string tank = PlayerPrefs.GetString("originalVoxelDataHex_0");
		Assert.NotEqual(string.Empty, tank);

		// Reopening on car 1 must keep the preset "AB" rather than overwrite it, and must load a
		// design other than the tank's.
		PlayerPrefs.SetInt("editingVehicleIndex", 1);
		Engine.Load("VoxelEditor");
		Assert.Equal("AB", PlayerPrefs.GetString("originalVoxelDataHex_1"));
		Assert.NotEqual(tank, Editor.ByteArrayToHex(Editor.eoFrame.ToCompressedByteArray()));
	}

	[Fact]
	public void TapsOnTheCarEditItsDesignWhichIsSavedOpenedAgainAndReloadedFromThePrefab()
	{
		Play.Scene("VoxelEditor");
		// Each tap at 640,360 hits the car where front lies, and behind is 0.1 further along z.
		// The first toggle gives Remove, which clears front. The second gives paint, which colours
		// the voxel now exposed at behind red. The third gives Add, which refills front in blue.
		Vector3 front = new Vector3(0, 0.5f, 4.65f), behind = new Vector3(0, 0.5f, 4.75f);
		Editor.ToggleClickAction();
		Engine.Tap(640, 360);
		Engine.Step();
		Assert.Equal(VoxelState.Inactive, Editor.eoVolume.GetVoxelAtWorldPosition(front).Value.State);
		Editor.ToggleClickAction();
		Editor.SetActiveColor("255,0,0");
		Engine.Tap(640, 360);
		Engine.Step();
		Assert.Equal(Color.red, Editor.eoVolume.GetVoxelAtWorldPosition(behind).Value.Color);
		Editor.ToggleClickAction();
		Editor.SetActiveColor("0,0,255");
		Engine.Tap(640, 360);
		Engine.Step();
		Assert.Equal(VoxelState.Active, Editor.eoVolume.GetVoxelAtWorldPosition(front).Value.State);
		Assert.Equal(new Color(0, 0, 1), Editor.eoVolume.GetVoxelAtWorldPosition(front).Value.Color);
		// The edits must have saved the current design under car 0's key.
		string saved = PlayerPrefs.GetString("savedVoxelDataHex_0");
		Assert.Equal(Design(), saved);

		// Reopening loads the saved design. ReloadOriginalData then needs two frames to restore
		// the original.
		Engine.Load("VoxelEditor");
		Engine.Step();
		Assert.Equal(saved, Design());
		Editor.ReloadOriginalData();
		Engine.Step(2);
		Assert.Equal(PlayerPrefs.GetString("originalVoxelDataHex_0"), Design());
	}

	[Fact]
	public void ATapBesideTheCarChangesAndSavesNothing()
	{
		Play.Scene("VoxelEditor");
		string design = Design();
		Editor.ToggleClickAction();
		// A tap at the screen corner misses the car: the design is unchanged and no saved key is
		// created.
		Engine.Tap(0, 0);
		Engine.Step();
		Assert.Equal(design, Design());
		Assert.False(PlayerPrefs.HasKey("savedVoxelDataHex_0"));
	}

	static string Design() { return Editor.ByteArrayToHex(Editor.eoFrame.ToCompressedByteArray()); }

	[Fact]
	public void ToolsCycleAndToggle()
	{
		Play.Scene("VoxelEditor");
		Editor.ToggleClickAction();
		Assert.Equal(VoxelEditorManager.ClickAction.Remove, Editor.activeClickAction);
		Assert.Equal(Editor.removeSprite, Editor.toggleModeSprite.sprite);
		Editor.ToggleClickAction();
		Assert.Equal(Editor.paintColor, Editor.toggleModeButton.colors.normalColor);
		Editor.ToggleClickAction();
		Assert.Equal(VoxelEditorManager.ClickAction.Add, Editor.activeClickAction);

		Editor.SetActiveColor("255,128,0");
		Assert.Equal(new Color(1f, 128f / 255, 0f), Editor.vca.activeVoxelColor);

		Editor.ToggleArrow();
		Assert.False(Editor.directionArrow.activeSelf);
		Editor.ToggleWheels();
		Editor.ToggleWheels();
		Assert.False(Editor.editingObject.transform.FindChild("Wheel0").GetComponent<MeshRenderer>().enabled);
		Editor.ToggleWeapon();
		Assert.Null(GameObject.FindGameObjectWithTag("Turret"));
		Editor.ToggleCamTarget();
		Assert.Null(Editor.orbitCam.Target);
		for (int i = 0; i < 4; i++)
			Editor.ToggleCamTarget();
		Assert.Equal("BosstDummy", Editor.orbitCam.Target.name);
	}

	[Fact]
	public void HexRoundTripsAndAnOddLengthFails()
	{
		Play.Scene("VoxelEditor");
		// Each byte becomes two uppercase hex digits. An odd-length string throws an exception
		// derived from ArgumentException.
		Assert.Equal("0AFF", Editor.ByteArrayToHex(new byte[] { 0x0A, 0xFF }));
		Assert.Equal(new byte[] { 0x0A, 0xFF }, Editor.StringToByteArray("0AFF"));
		Assert.ThrowsAny<ArgumentException>(() => Editor.StringToByteArray("0AF"));
	}

	[Fact]
	public void ReloadDropsOnlyThisCarsDesignAndBackGoesToTheMenu()
	{
		Play.Scene("VoxelEditor", () => {
			PlayerPrefs.SetString("savedVoxelDataHex_0", "0A");
			PlayerPrefs.SetString("savedVoxelDataHex_1", "0B");
		});
		Assert.Equal("0A", Editor.currentPrefData);
		GameObject before = Editor.editingObject;
		// Reloading destroys the old editing object, which then compares equal to null under
		// Unity's ==. It clears car 0's data and leaves car 1's saved value in place.
		Editor.ReloadOriginalData();
		Engine.Step();
		Assert.True(before == null);
		Assert.Equal(string.Empty, Editor.currentPrefData);
		Assert.Equal("0B", PlayerPrefs.GetString("savedVoxelDataHex_1"));

		// Going back logs the interstitial within 0.3 s and loads level 0 by 0.7 s.
		Editor.Back2Menu();
		Play.Seconds(0.3f);
		Assert.Contains("Ad: interstitial shown", Play.Log);
		Play.Seconds(0.4f);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void EditorMusicFollowsTheSavedFlag()
	{
		Play.Scene("VoxelEditor");
		// Fresh prefs give a flag of 1 and music on. A flag of 0 turns it off, and 2 turns it on
		// again.
		Assert.Equal(1, PlayerPrefs.GetInt(Play.Key("MusicVolume")));
		Assert.True(FindMusic().enabled);
		PlayerPrefs.SetInt(Play.Key("MusicVolume"), 0);
		Engine.Load("VoxelEditor");
		Engine.Step();
		Assert.False(FindMusic().enabled);
		PlayerPrefs.SetInt(Play.Key("MusicVolume"), 2);
		Engine.Load("VoxelEditor");
		Engine.Step();
		Assert.True(FindMusic().enabled);
	}

	static AudioSource FindMusic() { return Play.Get<VoxelEditorMenuHandler>("EditorMenu").musicSource; }
}
