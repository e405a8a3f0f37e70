/*
 * Extends BinaryReader with little-endian readers for arrays, UTF-16 strings, points, rectangles,
 * colours and 2x3 matrices. Array readers call EnsureAvailable before allocating, so a count
 * larger than a seekable stream's remaining bytes fails with EndOfStreamException instead of a
 * huge allocation. Overloads without a count read an Int32 count first.
 */
using System.IO;
using System.Text;

internal sealed class ExtendedBinaryReader : BinaryReader
{
	internal ExtendedBinaryReader(Stream input)
		: base(input)
	{
	}

	internal int[] ReadInt32Array()
	{
		int count = ReadInt32();
		return ReadInt32Array(count);
	}

	private void EnsureAvailable(int count, int elementSize)
	{
		Stream stream = BaseStream;
		// The product is taken in long so that counts near int.MaxValue don't overflow.
		// Non-seekable streams skip the check. A negative count passes it but then fails when the
		// array is created.
		if (stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
		{
			throw new EndOfStreamException();
		}
	}

	internal int[] ReadInt32Array(int count)
	{
		EnsureAvailable(count, 4);
		int[] result = new int[count];
		for (int i = 0; i < count; i++)
		{
			result[i] = ReadInt32();
		}
		return result;
	}

	internal int[] ReadInt16Array(int count)
	{
		EnsureAvailable(count, 2);
		int[] result = new int[count];
		for (int i = 0; i < count; i++)
		{
			result[i] = ReadInt16();
		}
		return result;
	}

	internal float[] ReadSingleArray()
	{
		int count = ReadInt32();
		return ReadSingleArray(count);
	}

	internal float[] ReadSingleArray(int count)
	{
		EnsureAvailable(count, 4);
		float[] result = new float[count];
		for (int i = 0; i < count; i++)
		{
			result[i] = ReadSingle();
		}
		return result;
	}

	internal string ReadUnicodeString(int length)
	{
		// Length counts UTF-16 code units. The scan stops at the first zero pair on an even
		// offset, so bytes 41 00 42 00 00 00 43 00 yield "AB". A stream that ends early returns
		// fewer bytes and simply gives a shorter result.
		EnsureAvailable(length, 2);
		int byteCount = length * 2;
		byte[] bytes = ReadBytes(byteCount);
		int end;
		for (end = 0; end + 1 < bytes.Length; end += 2)
		{
			if (bytes[end] == 0 && bytes[end + 1] == 0)
			{
				break;
			}
		}
		return Encoding.Unicode.GetString(bytes, 0, end);
	}

	internal Offset2D ReadPointI()
	{
		int x = ReadInt32();
		int y = ReadInt32();
		return new Offset2D(x, y);
	}

	internal FloatPoint ReadPointF()
	{
		// Both coordinates are stored as Int32 and widened to float.
		int x = ReadInt32();
		int y = ReadInt32();
		return new FloatPoint(x, y);
	}

	internal FloatRect ReadMatrix4()
	{
		// Four Int32 edges are read and converted to float before the rectangle is built.
		float left = ReadInt32();
		float top = ReadInt32();
		float right = ReadInt32();
		float bottom = ReadInt32();
		return FloatRect.FromLTRB(left, top, right, bottom);
	}

	internal ArgbColor3 ReadRgbColor()
	{
		byte red = ReadByte();
		byte green = ReadByte();
		byte blue = ReadByte();
		// The fourth byte is padding and is discarded.
		ReadByte();
		return new ArgbColor3(red, green, blue);
	}

	internal Offset2D[] ReadPointArray()
	{
		int count = ReadInt32();
		return ReadPointArray(count);
	}

	internal Offset2D[] ReadPointArray(int count)
	{
		EnsureAvailable(count, 8);
		Offset2D[] result = new Offset2D[count];
		for (int i = 0; i < count; i++)
		{
			int x = ReadInt32();
			int y = ReadInt32();
			result[i] = new Offset2D(x, y);
		}
		return result;
	}

	internal Offset2D[] ReadShortPointArray()
	{
		int count = ReadInt32();
		return ReadShortPointArray(count);
	}

	internal Offset2D[] ReadShortPointArray(int count)
	{
		// Each point takes four bytes: two Int16 values widened to int.
		EnsureAvailable(count, 4);
		Offset2D[] result = new Offset2D[count];
		for (int i = 0; i < count; i++)
		{
			int x = ReadInt16();
			int y = ReadInt16();
			result[i] = new Offset2D(x, y);
		}
		return result;
	}

	internal Offset2D[][] ReadPointArrays()
	{
		int count = ReadInt32();
		// The second header Int32 is skipped. Then a table of count point counts is read, and each
		// array is size-checked on its own before its points are read.
		ReadInt32();
		EnsureAvailable(count, 4);
		Offset2D[][] result = new Offset2D[count][];
		int[] lengths = ReadInt32Array(count);
		for (int i = 0; i < count; i++)
		{
			result[i] = ReadPointArray(lengths[i]);
		}
		return result;
	}

	internal Offset2D[][] ReadShortPointArrays()
	{
		int count = ReadInt32();
		ReadInt32();
		EnsureAvailable(count, 4);
		Offset2D[][] result = new Offset2D[count][];
		int[] lengths = ReadInt32Array(count);
		for (int i = 0; i < count; i++)
		{
			result[i] = ReadShortPointArray(lengths[i]);
		}
		return result;
	}

	internal Transform2 ReadBoundingBox3D()
	{
		// Six singles in the order m11, m12, m21, m22, dx, dy form a 2x3 affine transform.
		float m11 = ReadSingle();
		float m12 = ReadSingle();
		float m21 = ReadSingle();
		float m22 = ReadSingle();
		float dx = ReadSingle();
		float dy = ReadSingle();
		return new Transform2(m11, m12, m21, m22, dx, dy);
	}

	internal ByteEnum[] ReadByteEnumArray(int count)
	{
		EnsureAvailable(count, 1);
		ByteEnum[] result = new ByteEnum[count];
		for (int i = 0; i < count; i++)
		{
			// Each byte is cast without validation, so values outside the enum's members pass
			// through.
			result[i] = (ByteEnum)ReadByte();
		}
		return result;
	}
}
