// Stand-in for the PicaVoxel package's Frame: a grid of voxels, each with a value, a colour and an
// active state, centred on the frame's position.
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace PicaVoxel
{
	public class Frame : MonoBehaviour
	{
		internal const float VoxelSize = 0.1f;
		const byte Empty = 0, Active = 1, Exploded = 2;

		int xSize, ySize, zSize;
		byte[] values = new byte[0];
		byte[] states = new byte[0];
		Color[] colors = new Color[0];

		/// <summary>Makes a grid of that size with every voxel active, white and of that value.</summary>
		public void Fill(int sizeX, int sizeY, int sizeZ, byte value)
		{
			xSize = sizeX;
			ySize = sizeY;
			zSize = sizeZ;
			values = new byte[sizeX * sizeY * sizeZ];
			states = new byte[values.Length];
			colors = new Color[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = value;
				states[i] = Active;
				colors[i] = new Color(1, 1, 1);
			}
		}

		/// <summary>The sizes, then each voxel's active state, value and colour bytes, deflated.</summary>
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
					foreach (float channel in new[] { colors[i].r, colors[i].g, colors[i].b, colors[i].a })
						writer.Write((byte)Mathf.RoundToInt(channel * 255));
				}
			}
			return packed.ToArray();
		}

		/// <summary>Reads back a grid that ToCompressedByteArray packed.</summary>
		public void FromCompressedByteArray(byte[] data)
		{
			using (var reader = new BinaryReader(new DeflateStream(new MemoryStream(data), CompressionMode.Decompress)))
			{
				Fill(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), 0);
				for (int i = 0; i < values.Length; i++)
				{
					states[i] = reader.ReadBoolean() ? Active : Empty;
					values[i] = reader.ReadByte();
					byte[] rgba = reader.ReadBytes(4);
					colors[i] = new Color(rgba[0] / 255f, rgba[1] / 255f, rgba[2] / 255f, rgba[3] / 255f);
				}
			}
		}

		// The voxel at a world position, or null outside the grid.
		internal Voxel? Get(Vector3 position)
		{
			int i = IndexAt(position);
			if (i < 0)
				return null;
			return new Voxel { State = states[i] == Active ? VoxelState.Active : VoxelState.Inactive, Value = values[i], Color = colors[i] };
		}

		internal void Set(Vector3 position, Voxel voxel)
		{
			int i = IndexAt(position);
			if (i < 0)
				return;
			states[i] = voxel.State == VoxelState.Active ? Active : Empty;
			values[i] = voxel.Value;
			colors[i] = voxel.Color;
		}

		int IndexAt(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position) / VoxelSize;
			int x = (int)System.Math.Floor(local.x + xSize / 2f), y = (int)System.Math.Floor(local.y + ySize / 2f), z = (int)System.Math.Floor(local.z + zSize / 2f);
			if (x < 0 || y < 0 || z < 0 || x >= xSize || y >= ySize || z >= zSize)
				return -1;
			return x + xSize * (y + ySize * z);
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
