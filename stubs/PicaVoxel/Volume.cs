// Stand-in for the PicaVoxel package's Volume: a voxel model whose voxels live in its child Frames.
using System.Linq;
using UnityEngine;

namespace PicaVoxel
{
	public class Volume : MonoBehaviour
	{
		/// <summary>Brings back the voxels that explosions removed.</summary>
		public void Rebuild()
		{
			foreach (Frame frame in Engine.Tree(gameObject).SelectMany(g => g.components).OfType<Frame>())
				frame.Restore();
		}
	}
}
