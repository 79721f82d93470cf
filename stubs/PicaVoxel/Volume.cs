// Stand-in for the PicaVoxel package's Volume: a voxel model whose voxels live in its child Frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PicaVoxel
{
	public class Volume : MonoBehaviour
	{
		/// <summary>Brings back the voxels that explosions removed.</summary>
		public void Rebuild()
		{
			foreach (Frame frame in Frames())
				frame.Restore();
		}

		internal IEnumerable<Frame> Frames()
		{
			return Engine.Tree(gameObject).SelectMany(g => g.components).OfType<Frame>();
		}
	}
}
