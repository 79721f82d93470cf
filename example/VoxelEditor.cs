// Scene 1: the voxel editor, which opens the car that the menu chose.
using UnityEngine;

public static class VoxelEditor
{
	public static void Create()
	{
		AudioSource music = Scenes.Common(false);
		Build.Add<VoxelEditorMenuHandler>("EditorMenu").musicSource = music;

		VoxelEditorManager editor = Build.Add<VoxelEditorManager>("VoxelEditorManager");
		editor.spawnPoint = Build.Make("SpawnPoint", null, 0, 0, 5).transform;
		// Level with the spawned car's body, so the screen's centre meets it.
		editor.mainCam = Build.Add<Camera>("MainCamera", null, 0, 0.5f, -5);
		editor.orbitCam = editor.mainCam.gameObject.AddComponent<bl_CameraOrbit>();
		editor.lta = Build.Add<LeanTapActions>("LeanTapActions");
		editor.vca = Build.Add<VoxelClickActions>("VoxelClickActions");
		editor.addColor = new Color(0, 1, 0);
		editor.removeColor = Color.red;
		editor.paintColor = new Color(0, 0, 1);
		Build.Fill(editor, "editingObject");
	}
}
