// Stand-in for the PicaVoxel package's Exploder: removes voxels around itself from the targeted
// volumes and tells the damage manager how many went.
using System.Linq;
using UnityEngine;

namespace PicaVoxel
{
	public class Exploder : MonoBehaviour
	{
		public enum ExplodeTargets { SelfOnly }
		public enum ExplodeValueFilterOperation { LessThanOrEqualTo }

		public float ExplosionRadius = 1f;
		public float ParticleVelocity;
		public ExplodeTargets ExplodeTarget;
		public int ValueFilter = 255;
		public ExplodeValueFilterOperation ValueFilterOperation;
		public bool ignoreDM;

		/// <summary>
		/// SelfOnly targets the volumes under this exploder's root. Unless ignoreDM is set, the root
		/// gets the number removed as "AddDestroyedChunks".
		/// </summary>
		public void Explode(Vector3 particleVelocity)
		{
			int removed = 0;
			foreach (Volume volume in Engine.Tree(transform.root.gameObject).SelectMany(g => g.components).OfType<Volume>().ToArray())
				foreach (Frame frame in volume.Frames())
					removed += frame.Explode(transform.position, ExplosionRadius, ValueFilter);
			if (!ignoreDM)
				transform.root.SendMessage("AddDestroyedChunks", removed, SendMessageOptions.DontRequireReceiver);
		}
	}
}
