/*
 * Reads fixed-count arrays of little-endian numbers and UTF-16 text from a BinaryReader, pads a
 * stream position to a multiple, and turns UTF-16 byte or short data into strings.
 */
using System.IO;
using System.Text;

internal static class Checksum
{
	public static short[] ReadShorts(int d, BinaryReader v)
	{
		var h = new short[d];
		for (var co = 0; co < h.Length; co++)
		{
			h[co] = v.ReadInt16();
		}

		return h;
	}

	public static ushort[] ReadUShorts(int d, BinaryReader v)
	{
		var h = new ushort[d];
		for (var co = 0; co < h.Length; co++)
		{
			h[co] = v.ReadUInt16();
		}

		return h;
	}

	public static uint[] ReadUInts(uint d, BinaryReader v)
	{
		var h = new uint[d];
		for (var co = 0; co < h.Length; co++)
		{
			h[co] = v.ReadUInt32();
		}

		return h;
	}

	/// <summary>
	/// Moves forward to the next multiple of v. For example, position 10 with v 4 skips 2 bytes to
	/// reach 12, and a position already on a multiple does not move.
	/// </summary>
	public static void AlignStream(Stream d, int v)
	{
		var h = (int)(d.Position % v);
		if (h > 0)
		{
			h = v - h;
			d.Seek(h, SeekOrigin.Current);
		}
	}

	public static float[] ReadFloats(int d, BinaryReader v)
	{
		var h = new float[d];
		for (var co = 0; co < h.Length; co++)
		{
			h[co] = v.ReadSingle();
		}

		return h;
	}

	public static float[] ReadFloatsUnsigned(uint d, BinaryReader v)
	{
		return ReadFloats((int)d, v);
	}

	/// <summary>
	/// d counts UTF-16 characters, so twice as many bytes are read.
	/// </summary>
	public static string ReadUnicodeString(int d, BinaryReader v)
	{
		var h = v.ReadBytes(d << 1);
		return Encoding.Unicode.GetString(h);
	}

	public static string ReadUnicodeStringUnsigned(uint d, BinaryReader v)
	{
		return ReadUnicodeString((int)d, v);
	}

	/// <summary>
	/// Looks for a pair of zero bytes at an even offset and decodes only the bytes before it. If no
	/// such pair exists, the whole array is decoded, less any odd trailing byte.
	/// </summary>
	public static string DecodeNullTerminated(byte[] d)
	{
		var end = d.Length & ~1;
		for (var co = 0; co < d.Length - 1; co += 2)
		{
			if (d[co] == 0 && d[co + 1] == 0)
			{
				end = co;
				break;
			}
		}

		return Encoding.Unicode.GetString(d, 0, end);
	}

	public static string ShortsToString(short[] d)
	{
		var bytes = new byte[d.Length * 2];
		for (var co = 0; co < d.Length; co++)
		{
			// Low byte first, which matches the little-endian byte order that Encoding.Unicode
			// expects.
			bytes[co * 2] = (byte)(d[co]);
			bytes[co * 2 + 1] = (byte)(d[co] >> 8);
		}
		return Encoding.Unicode.GetString(bytes);
	}
}
