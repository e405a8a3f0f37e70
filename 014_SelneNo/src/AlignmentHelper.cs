/*
 * Static helpers for a binary format built on BinaryReader and BinaryWriter. Arrays of Int16,
 * Int32 and Single are read or written one element at a time, with no count prefix. The padding
 * helpers round stream positions or sizes up to an alignment boundary. The string helpers treat
 * text as UTF-16 code units.
 */
using System.IO;
using System.Text;
using SelneNo;

internal static class AlignmentHelper
{
	/// <summary>
	/// Reads exactly count values. A negative count throws when the array is allocated, and a short
	/// stream throws from ReadInt16.
	/// </summary>
	public static short[] ReadInt16Array(int count, BinaryReader reader)
	{
		short[] array = new short[count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = reader.ReadInt16();
		}
		return array;
	}

	public static void WriteInt16Array(short[] values, BinaryWriter writer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			writer.Write(values[i]);
		}
	}

	public static int[] ReadInt32Array(int count, BinaryReader reader)
	{
		int[] array = new int[count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = reader.ReadInt32();
		}
		return array;
	}

	/// <summary>
	/// Sums the inner array lengths; a null inner array throws.
	/// </summary>
	public static int CountPoints(Point[][] polygons)
	{
		int num = 0;
		for (int i = 0; i < polygons.Length; i++)
		{
			num += polygons[i].Length;
		}
		return num;
	}

	/// <summary>
	/// Writes one Int32 length per polygon in order, with no total and no polygon count.
	/// </summary>
	public static void WritePointCounts(BinaryWriter writer, Point[][] polygons)
	{
		for (int i = 0; i < polygons.Length; i++)
		{
			writer.Write(polygons[i].Length);
		}
	}

	/// <summary>
	/// Skips forward to the next multiple of alignment; for example, position 10 with alignment 4
	/// gives 10 % 4 = 2, so it seeks 2 bytes to 12. An already aligned position is left alone.
	/// </summary>
	public static void AlignStream(BinaryReader reader, int alignment)
	{
		int num = (int)(reader.BaseStream.Position % alignment);
		if (num > 0)
		{
			num = alignment - num;
			reader.BaseStream.Seek(num, SeekOrigin.Current);
		}
	}

	/// <summary>
	/// Unlike the reader version, this fills the gap with zero bytes rather than seeking.
	/// </summary>
	public static void AlignStream(BinaryWriter writer, int alignment)
	{
		int num = (int)(writer.BaseStream.Position % alignment);
		if (num > 0)
		{
			num = alignment - num;
			writer.Write(new byte[num]);
		}
	}

	public static void WritePadding(BinaryWriter writer, int count)
	{
		if (count > 0)
		{
			writer.Write(new byte[count]);
		}
	}

	/// <summary>
	/// Measures from where the stream will be after extra more bytes; position 5, extra 2,
	/// alignment 4 gives 7 % 4 = 3, so 1 byte is needed.
	/// </summary>
	public static int GetPaddingNeeded(BinaryWriter writer, int extra, int alignment)
	{
		int num = (int)((writer.BaseStream.Position + extra) % alignment);
		if (num != 0)
		{
			num = alignment - num;
		}
		return num;
	}

	/// <summary>
	/// Size 6 with alignment 4 needs 2; size 8 needs 0.
	/// </summary>
	public static int GetPaddingNeeded(int size, int alignment)
	{
		int num = size % alignment;
		if (num != 0)
		{
			num = alignment - num;
		}
		return num;
	}

	public static float[] ReadSingleArray(int count, BinaryReader reader)
	{
		float[] array = new float[count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = reader.ReadSingle();
		}
		return array;
	}

	public static void WriteSingleArray(float[] values, BinaryWriter writer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			writer.Write(values[i]);
		}
	}

	/// <summary>
	/// length counts UTF-16 code units, so twice as many bytes are read; ReadBytes returns fewer
	/// bytes at the end of the stream.
	/// </summary>
	public static string ReadUnicodeString(int length, BinaryReader reader)
	{
		byte[] bytes = reader.ReadBytes(length << 1);
		return Encoding.Unicode.GetString(bytes);
	}

	/// <summary>
	/// Writes no length prefix and no terminator.
	/// </summary>
	public static void WriteUnicodeString(string text, BinaryWriter writer)
	{
		byte[] bytes = Encoding.Unicode.GetBytes(text);
		writer.Write(bytes, 0, bytes.Length);
	}

	public static byte[] GetUnicodeBytes(string text)
	{
		return Encoding.Unicode.GetBytes(text);
	}

	public static string DecodeUnicodeString(byte[] data)
	{
		// This stops at the first zero pair on an even offset. Without one it decodes every code
		// unit, so only an odd trailing byte is left out. An empty array gives an empty string.
		int num = data.Length & ~1;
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

	/// <summary>
	/// The buffer is a fixed 64 bytes, so it holds 32 code units and the unused tail stays zero,
	/// which DecodeUnicodeString treats as the end; longer text makes GetBytes throw.
	/// </summary>
	public static byte[] EncodeFixedUnicode(string text)
	{
		byte[] array = new byte[64];
		byte[] bytes = array;
		Encoding.Unicode.GetBytes(text, 0, text.Length, bytes, 0);
		return array;
	}
}
