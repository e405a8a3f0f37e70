/*
 * Stores per-item values sparsely. Builder.Add appends one flag byte per item, and its bits 1, 2,
 * 4 and 8 tell whether a coord, offset, scale or block was stored for that item. Only the present
 * values go into their separate lists, which Build then turns into arrays. WriteTo and ReadFrom
 * move each array as an int32 count followed by its elements, in the order coords, offsets,
 * scales, blocks, flags, and both must keep that order. FlagIndexMap turns the flags back into
 * each item's position in each value array and supplies defaults for missing values.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Compact per-vertex data where only non-default values are stored
/// </summary>
[Serializable]
internal sealed class CompactMeshData
{
	private float[] coords;
	private float[] offsets;
	private float[] scales;
	private CompactMeshData.BlockSize[] blocks;
	private byte[] flags;

	/// <summary>
	/// ToArray gives fresh arrays, so later Adds to the builder don't change this instance.
	/// </summary>
	private CompactMeshData(CompactMeshData.Builder builder)
	{
		coords = builder.GetCoords().ToArray();
		offsets = builder.GetOffsets().ToArray();
		scales = builder.GetScales().ToArray();
		blocks = builder.GetBlocks().ToArray();
		flags = builder.GetFlags().ToArray();
	}

	private static void WriteArray(float[] values, BinaryWriter writer)
	{
		if (values != null)
		{
			writer.Write(values.Length);
			foreach (float value in values)
			{
				writer.Write(value);
			}
			return;
		}
		// A null array is written as count 0, the same as an empty one, and ReadArray turns 0 back
		// into null, so null and empty come back alike.
		writer.Write(0);
	}

	/// <summary>
	/// Rejects negative counts and, on seekable streams, counts whose elements can't fit in the
	/// remaining bytes. For example, 10 bytes left with 4-byte elements allow at most 2 through
	/// integer division. Non-seekable streams get only the negative check.
	/// </summary>
	private static int ReadCount(BinaryReader reader, int elementSize)
	{
		int count = reader.ReadInt32();
		Stream stream = reader.BaseStream;
		if (count < 0 || (stream.CanSeek && count > (stream.Length - stream.Position) / elementSize))
		{
			throw new InvalidDataException();
		}
		return count;
	}

	private static void ReadArray(out float[] values, BinaryReader reader)
	{
		values = null;
		int count = ReadCount(reader, 4);
		if (count == 0)
		{
			return;
		}
		values = new float[count];
		for (int i = 0; i < count; i++)
		{
			values[i] = reader.ReadSingle();
		}
	}

	/// <summary>
	/// Writes the data to the stream
	/// </summary>
	/// <param name="stream">target stream</param>
	public void WriteTo(Stream stream)
	{
		BinaryWriter writer = new BinaryWriter(stream);
		WriteArray(coords, writer);
		WriteArray(offsets, writer);
		WriteArray(scales, writer);
		// Each block is written as three int32s (width, height, depth), matching the 12-byte
		// element size ReadFrom checks against.
		if (blocks != null)
		{
			writer.Write(blocks.Length);
			foreach (CompactMeshData.BlockSize block in blocks)
			{
				writer.Write(block.GetWidth());
				writer.Write(block.GetHeight());
				writer.Write(block.GetDepth());
			}
		}
		else
		{
			writer.Write(0);
		}
		if (flags != null)
		{
			writer.Write(flags.Length);
			// The count is written explicitly because BinaryWriter.Write(byte[]) writes the raw
			// bytes with no length prefix of its own.
			writer.Write(flags);
			return;
		}
		writer.Write(0);
	}

	/// <summary>
	/// Tells whether no flags are stored
	/// </summary>
	public bool HasNoFlags()
	{
		return flags == null;
	}

	/// <summary>
	/// Reads the data from the stream
	/// </summary>
	/// <param name="stream">source stream</param>
	public void ReadFrom(Stream stream)
	{
		BinaryReader reader = new BinaryReader(stream);
		ReadArray(out coords, reader);
		ReadArray(out offsets, reader);
		ReadArray(out scales, reader);
		// Cleared first so that a zero count leaves them null instead of keeping values from an
		// earlier read.
		blocks = null;
		flags = null;
		int count = ReadCount(reader, 12);
		if (count != 0)
		{
			blocks = new CompactMeshData.BlockSize[count];
			for (int i = 0; i < count; i++)
			{
				CompactMeshData.BlockSize block = new CompactMeshData.BlockSize();
				block.SetWidth(reader.ReadInt32());
				block.SetHeight(reader.ReadInt32());
				block.SetDepth(reader.ReadInt32());
				blocks[i] = block;
			}
		}
		count = ReadCount(reader, 1);
		if (count != 0)
		{
			// BinaryReader.ReadBytes returns fewer bytes than requested if the stream ends first.
			flags = reader.ReadBytes(count);
		}
	}

	/// <summary>
	/// Size of a block
	/// </summary>
	public sealed class BlockSize
	{
		private int depth;
		/// <summary>
		/// A block built without setters has width 1, height 1 and depth 0.
		/// </summary>
		private int width = 1;
		private int height = 1;

		public BlockSize()
		{
		}

		public int GetWidth()
		{
			return width;
		}

		public void SetWidth(int value)
		{
			width = value;
		}

		public int GetHeight()
		{
			return height;
		}

		public void SetHeight(int value)
		{
			height = value;
		}

		public int GetDepth()
		{
			return depth;
		}

		public void SetDepth(int value)
		{
			depth = value;
		}
	}

	/// <summary>
	/// Maps each item to its stored values
	/// </summary>
	public class FlagIndexMap
	{
		/// <summary>
		/// Each array holds, per item, that item's position in the matching value array, or -1 when
		/// its flag bit is clear.
		/// </summary>
		private int[] coordIndices;
		private int[] offsetIndices;
		private int[] scaleIndices;
		private int[] blockIndices;
		private CompactMeshData data;

		public FlagIndexMap(CompactMeshData data)
		{
			this.data = data;
			// Requires flags to be present; when HasNoFlags is true, reading its Length throws.
			coordIndices = new int[data.flags.Length];
			offsetIndices = new int[data.flags.Length];
			scaleIndices = new int[data.flags.Length];
			blockIndices = new int[data.flags.Length];
			int coordCount = 0;
			int offsetCount = 0;
			int scaleCount = 0;
			int blockCount = 0;
			// Positions are running counts per value kind. For example, flags 1, 3, 2 give coord
			// positions 0, 1, -1 and offset positions -1, 0, 1.
			for (int i = 0; i < data.flags.Length; i++)
			{
				byte flag = data.flags[i];
				if ((flag & 1) == 1)
				{
					coordIndices[i] = coordCount;
					coordCount++;
				}
				else
				{
					coordIndices[i] = -1;
				}
				if ((flag & 2) == 2)
				{
					offsetIndices[i] = offsetCount;
					offsetCount++;
				}
				else
				{
					offsetIndices[i] = -1;
				}
				if ((flag & 4) == 4)
				{
					scaleIndices[i] = scaleCount;
					scaleCount++;
				}
				else
				{
					scaleIndices[i] = -1;
				}
				if ((flag & 8) == 8)
				{
					blockIndices[i] = blockCount;
					blockCount++;
				}
				else
				{
					blockIndices[i] = -1;
				}
			}
		}

		public int GetFlagCount()
		{
			return data.flags.Length;
		}

		public float GetCoord(int index)
		{
			// A missing coord reads as -1, while a missing offset or scale reads as 0 and a
			// missing block as null.
			if (coordIndices[index] == -1)
			{
				return -1f;
			}
			return data.coords[coordIndices[index]];
		}

		public float GetOffset(int index)
		{
			if (offsetIndices[index] == -1)
			{
				return 0f;
			}
			return data.offsets[offsetIndices[index]];
		}

		public float GetScale(int index)
		{
			if (scaleIndices[index] == -1)
			{
				return 0f;
			}
			return data.scales[scaleIndices[index]];
		}

		public CompactMeshData.BlockSize GetBlock(int index)
		{
			if (blockIndices[index] == -1)
			{
				return null;
			}
			return data.blocks[blockIndices[index]];
		}
	}

	/// <summary>
	/// Collects values and builds <see cref="CompactMeshData"/>
	/// </summary>
	public sealed class Builder
	{
		private List<float> coords = new List<float>();
		private List<float> offsets = new List<float>();
		private List<float> scales = new List<float>();
		private List<CompactMeshData.BlockSize> blocks = new List<CompactMeshData.BlockSize>();
		private List<byte> flags = new List<byte>();

		public Builder()
		{
		}

		public List<CompactMeshData.BlockSize> GetBlocks()
		{
			return blocks;
		}

		public List<float> GetCoords()
		{
			return coords;
		}

		public List<float> GetOffsets()
		{
			return offsets;
		}

		public List<float> GetScales()
		{
			return scales;
		}

		public List<byte> GetFlags()
		{
			return flags;
		}

		public void Add(float coord)
		{
			Add(null, coord, 0f, 0f);
		}

		public void Add(CompactMeshData.BlockSize block, float coord, float offset, float scale)
		{
			byte flag = 0;
			// Only positive coords are stored; zero, negatives and NaN are dropped and read back
			// as -1 through FlagIndexMap.
			if (coord > 0f)
			{
				coords.Add(coord);
				flag |= 1;
			}
			// Offsets and scales are stored only when nonzero, so a zero reads back unchanged as
			// the default 0.
			if (offset != 0f)
			{
				offsets.Add(offset);
				flag |= 2;
			}
			if (scale != 0f)
			{
				scales.Add(scale);
				flag |= 4;
			}
			if (block != null)
			{
				blocks.Add(block);
				flag |= 8;
			}
			// One flag byte is appended per call, so the flag count equals the number of Add
			// calls.
			flags.Add(flag);
		}

		public CompactMeshData Build()
		{
			return new CompactMeshData(this);
		}
	}
}
