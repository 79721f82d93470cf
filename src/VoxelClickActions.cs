using UnityEngine;
using PicaVoxel;

/// <summary>
/// The editor's click tool: the voxels it edits and the colour it paints with.
/// </summary>
public class VoxelClickActions : MonoBehaviour {

	public Frame voxelFrameToEdit;
	public Volume voxelVolumeToEdit;
	public Color activeVoxelColor;
}
