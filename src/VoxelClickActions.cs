using UnityEngine;
using PicaVoxel;

/// <summary>
/// The editor's click tool: opens the saved design, and a click on the car adds, removes or paints a
/// voxel as the editor's click action says, then saves the design.
/// </summary>
public class VoxelClickActions : MonoBehaviour {

	public Frame voxelFrameToEdit;
	public Volume voxelVolumeToEdit;
	public Color activeVoxelColor;

	private const float maxClickDistance = 100f;

	void Start () {
		VoxelEditorManager vem = ALRORIOSingleton<VoxelEditorManager>.I;

		if (!string.IsNullOrEmpty(vem.currentPrefData)) {
			voxelFrameToEdit.FromCompressedByteArray(vem.StringToByteArray(vem.currentPrefData));
		}
	}

	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			ClickVoxel(ALRORIOSingleton<VoxelEditorManager>.I.mainCam.ScreenPointToRay(Input.mousePosition));
		}
	}

	// Follows the ray in half-voxel steps to the first active voxel; Add fills the empty one before it.
	void ClickVoxel (Ray ray) {
		VoxelEditorManager vem = ALRORIOSingleton<VoxelEditorManager>.I;
		Vector3 before = ray.origin;

		for (float distance = 0; distance < maxClickDistance; distance += voxelVolumeToEdit.VoxelSize / 2) {
			Vector3 point = ray.origin + ray.direction * distance;
			Voxel? hit = voxelVolumeToEdit.GetVoxelAtWorldPosition(point);

			if (hit.HasValue && hit.Value.State == VoxelState.Active) {
				Voxel voxel = hit.Value;

				if (vem.activeClickAction == VoxelEditorManager.ClickAction.Add) {
					voxel.Color = activeVoxelColor;
					point = before;
				} else if (vem.activeClickAction == VoxelEditorManager.ClickAction.Remove) {
					voxel.State = VoxelState.Inactive;
				} else {
					voxel.Color = activeVoxelColor;
				}

				voxelVolumeToEdit.SetVoxelAtWorldPosition(point, voxel);
				PlayerPrefs.SetString(vem.GetCurrentPrefKey(), vem.ByteArrayToHex(voxelFrameToEdit.ToCompressedByteArray()));
				return;
			}

			before = point;
		}
	}
}
