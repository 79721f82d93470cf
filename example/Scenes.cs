// The game's scenes by build index: 0 the main menu and garage, 1 the voxel editor, and the arena
// under every other name the code loads.
using UnityEngine;

public static class Scenes
{
	public const string Prefix = "VVC_";
	static readonly string[] Arenas = { "GameSceneSP_Speed", "GameSceneSP", "GameScene", "GameSceneMP", "FreeDrive" };

	public static void Register()
	{
		Engine.AddScene(0, "MainMenu", MainMenu.Create);
		Engine.AddScene(1, "VoxelEditor", VoxelEditor.Create);
		for (int i = 0; i < Arenas.Length; i++)
			Engine.AddScene(2 + i, Arenas[i], Arena.Create);
	}

	/// <summary>What every scene holds: the car list, the ad service and the music.</summary>
	public static AudioSource Common(bool garage)
	{
		VehicleList list = Build.Add<VehicleList>("VehicleList");
		list.prefsPrefix = Prefix;
		list.playerCars = Cars.PlayerCars(garage);
		list.opponentCars = new GameObject[0];
		Build.Add<AdManager>("AdManager");
		GameObject music = Build.Make("Soundtracks");
		music.AddComponent<Soundtracks>();
		return music.AddComponent<AudioSource>();
	}
}
