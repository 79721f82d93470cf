// Stand-in for the PicaVoxel package's Volume: a voxel model whose voxels live in its child Frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PicaVoxel
{
	public enum VoxelState { Inactive, Active }

	public struct Voxel
	{
		public VoxelState State;
		public Color Color;
		public byte Value;
	}

	public class Volume : MonoBehaviour
	{
		public float VoxelSize = Frame.VoxelSize;

		/// <summary>Brings back the voxels that explosions removed.</summary>
		public void Rebuild()
		{
			foreach (Frame frame in Frames())
				frame.Restore();
		}

		/// <summary>The voxel of the first frame whose grid holds that point; null outside them all.</summary>
		public Voxel? GetVoxelAtWorldPosition(Vector3 position)
		{
			return Frames().Select(f => f.Get(position)).FirstOrDefault(v => v.HasValue);
		}

		public void SetVoxelAtWorldPosition(Vector3 position, Voxel voxel)
		{
			Frame frame = Frames().FirstOrDefault(f => f.Get(position).HasValue);
			if (frame != null)
				frame.Set(position, voxel);
		}

		internal IEnumerable<Frame> Frames()
		{
			return Engine.Tree(gameObject).SelectMany(g => g.components).OfType<Frame>();
		}
	}
}
