/*
 * Writes arrays of 16-bit, 32-bit and float values and UTF-16 strings through a BinaryWriter,
 * moves a stream forward to an aligned position, and turns UTF-16 bytes or 16-bit values back into
 * strings.
 */
using System.IO;
using System.Text;

internal static class BinaryWriteHelpers
{
	internal static void WriteInt16s(short[] values, BinaryWriter writer)
	{
		if (values == null)
		{
			return;
		}
		foreach (short value in values)
		{
			writer.Write(value);
		}
	}

	internal static void WriteUInt16s(ushort[] values, BinaryWriter writer)
	{
		if (values == null)
		{
			return;
		}
		for (int i = 0; i < values.Length; i++)
		{
			writer.Write(values[i]);
		}
	}

	internal static void WriteUInt32s(BinaryWriter writer, uint[] values)
	{
		if (values != null)
		{
			foreach (uint value in values)
			{
				writer.Write(value);
			}
		}
	}

	internal static void AlignStream(Stream stream, int alignment)
	{
		// Moves forward to the next multiple of alignment without writing anything. Position 10
		// with alignment 4 gives a remainder of 2, so the stream moves 2 bytes to 12. An already
		// aligned position stays where it is.
		int num = (int)(stream.Position % alignment);
		if (num > 0)
		{
			num = alignment - num;
			stream.Seek(num, SeekOrigin.Current);
		}
	}

	internal static void WriteSingles(float[] values, BinaryWriter writer)
	{
		foreach (float value in values)
		{
			writer.Write(value);
		}
	}

	internal static void WriteUnicodeString(string text, BinaryWriter writer)
	{
		byte[] buffer = Encoding.Unicode.GetBytes(text);
		writer.Write(buffer);
	}

	internal static string ReadUnicodeString(byte[] data)
	{
		// Decodes up to the first zero 16-bit unit at an even offset, or else the whole
		// even-length prefix, which drops an odd trailing byte. For example, bytes 41 00 00 00 42
		// 00 give "A".
		int num = data.Length - data.Length % 2;
		for (int i = 0; i < data.Length - 1; i += 2)
		{
			if (data[i] == 0 && data[i + 1] == 0)
			{
				num = i;
				break;
			}
		}
		return Encoding.Unicode.GetString(data, 0, num);
	}

	internal static string ToUnicodeString(short[] values)
	{
		byte[] array = new byte[values.Length << 1];
		for (int i = 0; i < values.Length; i++)
		{
			// Puts the low byte first to match the little-endian order of Encoding.Unicode.
			array[i << 1] = (byte)values[i];
			array[(i << 1) + 1] = (byte)(values[i] >> 8);
		}
		return Encoding.Unicode.GetString(array);
	}
}
