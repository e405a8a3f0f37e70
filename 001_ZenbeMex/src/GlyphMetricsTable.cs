/*
 * Reads and writes a glyph outline record. After the base fields from ReadFrom and WriteTo come
 * contour end-point indices, a length-prefixed instruction block, run-length-coded flags with one
 * per point, then all x deltas and all y deltas. Each delta takes one byte, two bytes or none, as
 * its flags say. Read3 turns these into GlyphEntry2 points, and WriteContent rebuilds the flags
 * from those points.
 */
using System;

internal sealed class GlyphMetricsTable : LayoutRecord2
{
	public GlyphMetricsTable()
	{
	}

	/// <summary>
	/// A record whose base fields report IsZero carries no point data and returns without glyphs.
	/// The point count is the highest end point plus one; for example, end points 3 and 9 give 10
	/// points.
	/// </summary>
	public static GlyphMetricsTable Read3(EndianBinaryReader bitReader)
	{
		GlyphMetricsTable table = new GlyphMetricsTable();
		table.ReadFrom(bitReader);
		if (table.IsZero())
		{
			return table;
		}
		IntList endPoints = GlyphMetricsTable.ReadIndices(bitReader, (int)table.GetKind());
		int pointCount = (endPoints.GetCount() > 0) ? (1 + endPoints[endPoints.GetCount() - 1]) : 0;
		int instructionLength = bitReader.ReadUInt16();
		table.SetFlags(bitReader.ReadBytes(instructionLength));
		byte[] pointFlags = new byte[pointCount];
		int i = 0;
		while (i < pointCount)
		{
			byte b = bitReader.ReadUInt8();
			pointFlags[i++] = b;
			// Bit 8 means that a count byte follows and this flag repeats that many more times,
			// stopping at pointCount.
			if (BitOperations2.AnyBitSet(b, (byte)8))
			{
				int repeatCount = (int)bitReader.ReadUInt8();
				int repeat = 0;
				while (repeat < repeatCount && i < pointCount)
				{
					pointFlags[i++] = b;
					repeat++;
				}
			}
		}
		short[] xValues = new short[pointCount];
		for (int j = 0; j < pointCount; j++)
		{
			xValues[j] = GlyphMetricsTable.ReadCoordinate(bitReader, BitOperations2.AnyBitSet(pointFlags[j], (byte)2), BitOperations2.AnyBitSet(pointFlags[j], (byte)16));
		}
		short[] yValues = new short[pointCount];
		for (int k = 0; k < pointCount; k++)
		{
			yValues[k] = GlyphMetricsTable.ReadCoordinate(bitReader, BitOperations2.AnyBitSet(pointFlags[k], (byte)4), BitOperations2.AnyBitSet(pointFlags[k], (byte)32));
		}
		table.SetGlyphs(new GlyphEntry2[pointCount]);
		for (int l = 0; l < pointCount; l++)
		{
			GlyphEntry2 entry = new GlyphEntry2(xValues[l], yValues[l], BitOperations2.AnyBitSet(pointFlags[l], (byte)1), endPoints.Contains(l), BitOperations2.AnyBitSet(pointFlags[l], (byte)64));
			table.GetGlyphs()[l] = entry;
		}
		return table;
	}

	/// <summary>
	/// Returns the point count implied by the col end-point indices, or 0 when none are read.
	/// </summary>
	public static int ReadEntry(EndianBinaryReader bitReader, short col)
	{
		IntList indices = GlyphMetricsTable.ReadIndices(bitReader, (int)col);
		if (indices.GetCount() == 0)
		{
			return 0;
		}
		return indices[indices.GetCount() - 1] + 1;
	}

	private static IntList ReadIndices(EndianBinaryReader bitReader, int length)
	{
		IntList indices = new IntList(length);
		for (int i = 0; i < length; i++)
		{
			indices.Add((int)bitReader.ReadUInt16());
		}
		indices.Sort();
		return indices;
	}

	/// <summary>
	/// In the one-byte form, the value is the byte when the second flag is set and its negation
	/// when that flag is clear; for example, 7 becomes -7. In the two-byte form, a set flag means a
	/// zero delta and no bytes are read.
	/// </summary>
	private static short ReadCoordinate(EndianBinaryReader bitReader, bool hasOneByte, bool isNegative)
	{
		if (hasOneByte)
		{
			return (short)((int)bitReader.ReadUInt8() * (isNegative ? 1 : -1));
		}
		if (!isNegative)
		{
			return bitReader.ReadInt16();
		}
		return 0;
	}

	/// <summary>
	/// Adds up the deltas into absolute positions. It keeps the smallest x in width, the largest x
	/// in height, the smallest y in depth and the largest y in extra. Example: x deltas of 10, -4
	/// and 20 give positions 10, 6 and 26, so width becomes 6 and height becomes 26.
	/// </summary>
	public void ComputeBounds()
	{
		if (this.GetGlyphs().Length == 0)
		{
			return;
		}
		short x = this.GetGlyphs()[0].GetDeltaX();
		short y = this.GetGlyphs()[0].GetDeltaY();
		this.SetWidth(x);
		this.SetHeight(x);
		this.SetDepth(y);
		this.SetExtra(y);
		for (int i = 1; i < this.GetGlyphs().Length; i++)
		{
			x += this.GetGlyphs()[i].GetDeltaX();
			y += this.GetGlyphs()[i].GetDeltaY();
			this.SetWidth(Math.Min(this.GetWidth(), x));
			this.SetHeight(Math.Max(this.GetHeight(), x));
			this.SetDepth(Math.Min(this.GetDepth(), y));
			this.SetExtra(Math.Max(this.GetExtra(), y));
		}
	}

	public override void WriteContent(RecordWriter5 output)
	{
		if (this.IsZero())
		{
			return;
		}
		this.WriteTo(output);
		this.WriteEndPoints(output);
		this.WriteInstructions(output);
		this.WritePoints(output);
	}

	private void WriteEndPoints(RecordWriter5 output)
	{
		for (int i = 0; i < this.GetGlyphs().Length; i++)
		{
			if (this.GetGlyphs()[i].IsEndPoint())
			{
				output.WriteUInt16(i);
			}
		}
	}

	private void WriteInstructions(RecordWriter5 output)
	{
		output.WriteUInt16(this.GetFlags().Length);
		output.Write(this.GetFlags(), 0, this.GetFlags().Length);
	}

	private void WritePoints(RecordWriter5 output)
	{
		byte[] data = this.BuildPointFlags();
		GlyphMetricsTable.WritePointFlags(output, data);
		this.WriteXCoordinates(output, data);
		this.WriteYCoordinates(output, data);
	}

	private byte[] BuildPointFlags()
	{
		byte[] pointFlags = new byte[this.GetGlyphs().Length];
		for (int i = 0; i < this.GetGlyphs().Length; i++)
		{
			GlyphEntry2 entry = this.GetGlyphs()[i];
			byte b = 0;
			if (entry.IsOnCurve())
			{
				b += 1;
			}
			if (entry.HasOverlap())
			{
				b += 64;
			}
			b += GlyphMetricsTable.EncodeCoordinateFlags(entry.GetDeltaX(), 2, 16);
			b += GlyphMetricsTable.EncodeCoordinateFlags(entry.GetDeltaY(), 4, 32);
			pointFlags[i] = b;
		}
		return pointFlags;
	}

	/// <summary>
	/// Zero sets only zeroByte, so no coordinate bytes follow. A magnitude up to 255 sets oneByte,
	/// plus zeroByte when the value is positive. Anything larger sets neither flag and is written
	/// as two bytes. Examples: -7 gives oneByte, 7 gives both flags, and 300 gives 0.
	/// </summary>
	private static byte EncodeCoordinateFlags(short diff, byte oneByte, byte zeroByte)
	{
		byte b = 0;
		if (diff == 0)
		{
			b += zeroByte;
		}
		else if ((int)Math.Abs(diff) <= 255)
		{
			b += oneByte;
			if (diff >= 0)
			{
				b += zeroByte;
			}
		}
		return b;
	}

	/// <summary>
	/// A flag followed by at least two equal ones is written with 8 added, which BuildPointFlags
	/// never sets, and then a count of the extra copies, at most 255. A single copy would cost the
	/// same two bytes, so a pair is written plainly. Example: four 1s become 9 and then 3.
	/// </summary>
	private static void WritePointFlags(RecordWriter5 output, byte[] attributes)
	{
		int i = 0;
		while (i < attributes.Length)
		{
			byte b = attributes[i++];
			byte repeatCount = 0;
			while (i + (int)repeatCount < attributes.Length && attributes[i + (int)repeatCount] == b && (int)repeatCount != 255)
			{
				repeatCount += 1;
			}
			if ((int)repeatCount > 1)
			{
				output.Write((byte)((int)b + 8));
				output.Write(repeatCount);
				i += (int)repeatCount;
			}
			else
			{
				output.Write(b);
			}
		}
	}

	private void WriteXCoordinates(RecordWriter5 output, byte[] attributes)
	{
		for (int i = 0; i < this.GetGlyphs().Length; i++)
		{
			byte b = attributes[i];
			GlyphMetricsTable.WriteCoordinate(output, this.GetGlyphs()[i].GetDeltaX(), BitOperations2.AnyBitSet(b, (byte)2), BitOperations2.AnyBitSet(b, (byte)16));
		}
	}

	private void WriteYCoordinates(RecordWriter5 output, byte[] attributes)
	{
		for (int i = 0; i < this.GetGlyphs().Length; i++)
		{
			byte b = attributes[i];
			GlyphMetricsTable.WriteCoordinate(output, this.GetGlyphs()[i].GetDeltaY(), BitOperations2.AnyBitSet(b, (byte)4), BitOperations2.AnyBitSet(b, (byte)32));
		}
	}

	/// <summary>
	/// One-byte values are written as their magnitude because the sign is kept in the flags; a set
	/// zero flag without the one-byte flag writes nothing.
	/// </summary>
	private static void WriteCoordinate(RecordWriter5 output, short value, bool isOneByte, bool isZeroByte)
	{
		if (isOneByte)
		{
			output.Write((byte)Math.Abs((int)value));
			return;
		}
		if (!isZeroByte)
		{
			output.WriteInt16((int)value);
		}
	}

	public GlyphEntry2[] GetGlyphs()
	{
		return this.glyphs;
	}

	public void SetGlyphs(GlyphEntry2[] value)
	{
		this.glyphs = value;
	}

	public byte[] GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(byte[] value)
	{
		this.flags = value;
	}

	private GlyphEntry2[] glyphs;

	private byte[] flags;
}
