// Stand-in for the PicaVoxel package's Frame: a grid of voxels, each with a value and an active
// state, centred on the frame's position.
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace PicaVoxel
{
	public class Frame : MonoBehaviour
	{
		const float VoxelSize = 0.1f;
		const byte Empty = 0, Active = 1, Exploded = 2;

		int xSize, ySize, zSize;
		byte[] values = new byte[0];
		byte[] states = new byte[0];

		/// <summary>Makes a grid of that size with every voxel active and of that value.</summary>
		public void Fill(int sizeX, int sizeY, int sizeZ, byte value)
		{
			xSize = sizeX;
			ySize = sizeY;
			zSize = sizeZ;
			values = new byte[sizeX * sizeY * sizeZ];
			states = new byte[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = value;
				states[i] = Active;
			}
		}

		/// <summary>The sizes, then each voxel's active state and value, deflated.</summary>
		public byte[] ToCompressedByteArray()
		{
			var packed = new MemoryStream();
			using (var deflate = new DeflateStream(packed, CompressionLevel.Optimal))
			using (var writer = new BinaryWriter(deflate))
			{
				writer.Write(xSize);
				writer.Write(ySize);
				writer.Write(zSize);
				for (int i = 0; i < values.Length; i++)
				{
					writer.Write(states[i] == Active);
					writer.Write(values[i]);
				}
			}
			return packed.ToArray();
		}

		// Removes the active voxels within radius of the centre whose value is at most maxValue.
		internal int Explode(Vector3 centre, float radius, int maxValue)
		{
			int removed = 0;
			for (int i = 0; i < values.Length; i++)
			{
				var local = new Vector3(i % xSize - (xSize - 1) / 2f, i / xSize % ySize - (ySize - 1) / 2f, i / (xSize * ySize) - (zSize - 1) / 2f);
				Vector3 position = transform.position + transform.rotation * (local * VoxelSize);
				if (states[i] == Active && values[i] <= maxValue && (position - centre).sqrMagnitude <= radius * radius)
				{
					states[i] = Exploded;
					removed++;
				}
			}
			return removed;
		}

		internal void Restore()
		{
			for (int i = 0; i < states.Length; i++)
				if (states[i] == Exploded)
					states[i] = Active;
		}
	}
}
