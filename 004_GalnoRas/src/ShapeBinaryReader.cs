/*
 * Reads binary shape records, turning little-endian signed 16-bit values into arrays, points,
 * sizes and rectangles. Each reader fixes its own field order in the stream. Counted readers first
 * take an unsigned 16-bit count, so their arrays hold at most 65535 entries.
 */
using System.Drawing;
using System.IO;

sealed class ShapeBinaryReader : BinaryReader
{
	internal ShapeBinaryReader(Stream input)
		: base(input)
	{
	}

	internal int[] ReadCountedInt16Array()
	{
		ushort length = base.ReadUInt16();
		return ReadInt16Array(length);
	}

	/// <summary>
	/// Each signed 16-bit value is widened to int; a length of zero reads nothing and returns an
	/// empty array.
	/// </summary>
	internal int[] ReadInt16Array(int length)
	{
		int[] array = new int[length];
		for (int j = 0; j < length; j++)
		{
			array[j] = base.ReadInt16();
		}

		return array;
	}

	internal int[] ReadInt16Values(int length)
	{
		int[] array = new int[length];
		for (int j = 0; j < length; j++)
		{
			array[j] = base.ReadInt16();
		}

		return array;
	}

	internal string ReadEncodedString(int length, TextEncoding hAEncoding)
	{
		var sequence = base.ReadBytes(length);
		return hAEncoding.DecodeBytes(sequence);
	}

	/// <summary>
	/// The stream stores y before x here, unlike ReadPointFArray, which reads x first.
	/// </summary>
	internal PointF ReadPointF()
	{
		var y = (float)base.ReadInt16();
		var x = (float)base.ReadInt16();
		return new PointF(x, y);
	}

	internal Point ReadPoint()
	{
		int y = base.ReadInt16();
		int x = base.ReadInt16();
		return new Point(x, y);
	}

	/// <summary>
	/// Height comes before width in the stream.
	/// </summary>
	internal SizeF ReadSizeF()
	{
		var height = (float)base.ReadInt16();
		var width = (float)base.ReadInt16();
		return new SizeF(width, height);
	}

	/// <summary>
	/// Stream order is left, top, right, bottom.
	/// </summary>
	internal RectangleF ReadRectangleLtrb()
	{
		int[] array = ReadInt16Array(4);
		RectangleF result = RectangleF.FromLTRB(array[0], array[1], array[2], array[3]);
		return result;
	}

	/// <summary>
	/// Stream order is bottom, right, top, left.
	/// </summary>
	internal RectangleF ReadRectangleReversed()
	{
		int[] array = ReadInt16Array(4);
		RectangleF result = RectangleF.FromLTRB(array[3], array[2], array[1], array[0]);
		return result;
	}

	/// <summary>
	/// Stream order is height, width, y, x.
	/// </summary>
	internal RectangleF ReadRectangleXywh()
	{
		int[] array = ReadInt16Array(4);
		RectangleF result = new RectangleF(array[3], array[2], array[1], array[0]);
		return result;
	}

	/// <summary>
	/// Reads four bytes, passes the first three in order to ArgbColor3 and discards the fourth;
	/// bytes 10, 20, 30, 40 give ArgbColor3(10, 20, 30).
	/// </summary>
	internal ArgbColor3 ReadByteTuple()
	{
		int y = default;
		int x = default;
		byte red = base.ReadByte();
		y = base.ReadByte();
		x = base.ReadByte();
		base.ReadByte();
		return new ArgbColor3(red, y, x);
	}

	internal PointF[] ReadCountedPointFArray()
	{
		ushort pointCount = base.ReadUInt16();
		return ReadPointFArray(pointCount);
	}

	internal PointF[] ReadPointFArray(int count)
	{
		PointF[] pts = new PointF[count];
		for (int i = 0; i < count; i++)
		{
			int x = base.ReadInt16();
			int y = base.ReadInt16();
			pts[i] = new PointF(x, y);
		}

		return pts;
	}

	/// <summary>
	/// Layout is a count, then all the lengths, then each polygon's points in turn; a count of 2
	/// with lengths 3 and 4 consumes 2 + 4 + 28 bytes.
	/// </summary>
	internal PointF[][] ReadPointFArrays()
	{
		ushort polygonCount = base.ReadUInt16();
		PointF[][] polygons = new PointF[(int)polygonCount][];
		int[] array2 = ReadInt16Array(polygonCount);
		for (int i = 0; i < polygonCount; i++)
		{
			polygons[i] = ReadPointFArray(array2[i]);
		}

		return polygons;
	}

	/// <summary>
	/// Four signed 16-bit values are passed to ScaleConverter2 in read order.
	/// </summary>
	internal ScaleConverter2 ReadShortQuad()
	{
		short v6 = ReadInt16();
		short v5 = ReadInt16();
		short v4 = ReadInt16();
		short v3 = ReadInt16();
		ScaleConverter2 rect = new ScaleConverter2(v6, v5, v4, v3);
		return rect;
	}
}
