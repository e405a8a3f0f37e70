/*
 * Extends BinaryReader, so every multi-byte value is little-endian, and adds readers for counted
 * 16-bit arrays, zero-terminated fixed-width strings, and points, sizes, rectangles and colors
 * built from 16-bit fields. Several readers take their fields in reversed order, y before x or
 * height before width.
 */
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class ImageBinaryReader : BinaryReader
{
	internal ImageBinaryReader(Stream input) : base(input)
	{
	}

	internal int[] ReadCountedInt16Array()
	{
		ushort count = base.ReadUInt16();
		return ReadInt16Array((int)count);
	}

	internal int[] ReadInt16Array(int count)
	{
		if (count < 0)
		{
			throw new InvalidDataException("Invalid element count.");
		}
		int[] array = new int[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = (int)base.ReadInt16();
		}
		return array;
	}

	internal string ReadString(int srcCount, Encoding cName)
	{
		byte[] data = base.ReadBytes(srcCount);
		int srcCountread;
		// Exactly srcCount bytes are consumed, but only the bytes before the first zero byte are
		// decoded; bytes 41 42 00 43 decode just the first two.
		for (srcCountread = 0; srcCountread < data.Length; srcCountread++)
		{
			if (data[srcCountread] == 0)
			{
				break;
			}
		}
		return cName.GetString(data, 0, srcCountread);
	}

	internal PointF ReadPointF()
	{
		// The first value read is Y and the second is X.
		int num = (int)base.ReadInt16();
		return new PointF((float)((int)base.ReadInt16()), (float)num);
	}

	internal Point ReadPoint()
	{
		int y = (int)base.ReadInt16();
		return new Point((int)base.ReadInt16(), y);
	}

	internal SizeF ReadSizeF()
	{
		int height = (int)base.ReadInt16();
		return new SizeF((float)((int)base.ReadInt16()), (float)height);
	}

	internal RectangleF ReadRectangleLtrb()
	{
		int[] array = ReadInt16Array(4);
		return RectangleF.FromLTRB((float)array[0], (float)array[1], (float)array[2], (float)array[3]);
	}

	internal RectangleF ReadRectangleReversed()
	{
		int[] array = ReadInt16Array(4);
		// Fields are stored bottom, right, top, left.
		return RectangleF.FromLTRB((float)array[3], (float)array[2], (float)array[1], (float)array[0]);
	}

	internal RectangleF ReadRectangle()
	{
		int[] array = ReadInt16Array(4);
		// Fields are stored height, width, y, x.
		return new RectangleF((float)array[3], (float)array[2], (float)array[1], (float)array[0]);
	}

	internal ArgbColor ReadRgb()
	{
		byte b = base.ReadByte();
		byte b2 = base.ReadByte();
		byte b3 = base.ReadByte();
		// The fourth byte is consumed and discarded.
		base.ReadByte();
		return new ArgbColor((int)b, (int)b2, (int)b3);
	}

	internal PointF[] ReadCountedPoints()
	{
		ushort pathPointCount = base.ReadUInt16();
		return ReadPoints((int)pathPointCount);
	}

	internal PointF[] ReadPoints(int pathPointCount)
	{
		if (pathPointCount < 0)
		{
			throw new InvalidDataException("Invalid point count.");
		}
		PointF[] array = new PointF[pathPointCount];
		for (int i = 0; i < pathPointCount; i++)
		{
			short num = base.ReadInt16();
			short num2 = base.ReadInt16();
			array[i] = new PointF((float)num, (float)num2);
		}
		return array;
	}

	internal PointF[][] ReadPointGroups()
	{
		ushort num = base.ReadUInt16();
		PointF[][] array = new PointF[(int)num][];
		// Layout is the group count, then one 16-bit point count per group, then each group's
		// points in turn; a negative count throws from ReadPoints.
		int[] array2 = ReadInt16Array((int)num);
		for (int i = 0; i < num; i++)
		{
			array[i] = ReadPoints(array2[i]);
		}
		return array;
	}
}
