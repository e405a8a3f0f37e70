/*
 * Reads numbers, strings, points, sizes, rectangles and colors from a binary stream. Coordinates
 * are stored as 16-bit signed values, and counted arrays are prefixed with an unsigned 16-bit
 * count.
 */
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class BinaryRecordReader2 : BinaryReader
{
	internal BinaryRecordReader2(Stream input)
		: base(input)
	{
	}

	internal int[] ReadCountedInts()
	{
		ushort count = ReadUInt16();
		return ReadInts(count);
	}

	/// <summary>
	/// Each value is a signed 16-bit integer widened to int, so negative values keep their sign.
	/// </summary>
	internal int[] ReadInts(int count)
	{
		int[] array = new int[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = ReadInt16();
		}
		return array;
	}

	/// <summary>
	/// Reads up to count bytes and stops at the first zero byte, then decodes only the bytes read
	/// before it.
	/// </summary>
	internal string ReadFixedString(int count, Encoding encoding)
	{
		byte[] array = new byte[count];
		int num = 0;
		while (num < count)
		{
			byte b = ReadByte();
			if (b == 0)
			{
				break;
			}
			array[num] = b;
			num++;
		}
		return encoding.GetString(array, 0, num).Trim('\0');
	}

	internal PointF ReadPointF()
	{
		// Y is stored before X.
		short y = ReadInt16();
		short x = ReadInt16();
		return new PointF(x, y);
	}

	internal SizeF ReadSizeF()
	{
		// The first value read is the height, the second the width.
		short num = ReadInt16();
		return new SizeF(ReadInt16(), num);
	}

	internal RectangleF ReadRectangleLtrb()
	{
		// The four values are stored in reverse order, for example 1, 2, 3, 4 gives left 4, top 3,
		// right 2, bottom 1.
		int[] array = ReadInts(4);
		return RectangleF.FromLTRB(array[3], array[2], array[1], array[0]);
	}

	internal RectangleF ReadRectangleF()
	{
		int[] array = ReadInts(4);
		return new RectangleF(array[3], array[2], array[1], array[0]);
	}

	internal Color ReadColor()
	{
		// Consumes four bytes, and the first three become the red, green and blue of an opaque
		// color.
		byte b = ReadByte();
		byte b2 = ReadByte();
		byte red = ReadByte();
		byte b3 = ReadByte();
		return Color.FromArgb(b, b2, red);
	}

	internal PointF[] ReadCountedPoints()
	{
		ushort count = ReadUInt16();
		return ReadPoints(count);
	}

	internal PointF[] ReadPoints(int count)
	{
		PointF[] array = new PointF[count];
		for (int i = 0; i < count; i++)
		{
			array[i].X = ReadInt16();
			array[i].Y = ReadInt16();
		}
		return array;
	}

	internal PointF[][] ReadPointGroups()
	{
		// The layout is a group count, then one point count per group, then the points of each
		// group in that order.
		ushort num = ReadUInt16();
		PointF[][] array = new PointF[num][];
		int[] array2 = ReadInts(num);
		for (int i = 0; i < num; i++)
		{
			array[i] = ReadPoints(array2[i]);
		}
		return array;
	}
}
