/*
 * Bit and byte helpers: logical right shifts done through unsigned casts so the sign bit is not
 * copied in, copying characters from a TextReader into a byte array, and UTF-8 conversion.
 */
using System.IO;
using System.Text;

internal sealed class ByteHelpers
{
	public static int UnsignedShiftRight(int number, int illegalBits)
	{
		// For example -8 shifted by 28 gives 15 here, where a signed shift would give -1.
		return (int)((uint)number >> illegalBits);
	}

	public static long UnsignedShiftRight(long number, int illegalBits)
	{
		return (long)((ulong)number >> illegalBits);
	}

	/// <summary>
	/// Returns 0 for an empty data array, -1 when the reader yields no characters, otherwise the
	/// count read; each char keeps only its low 8 bits.
	/// </summary>
	public static int ReadCharsAsBytes(TextReader tr, byte[] data, int offset, int length)
	{
		bool flag = data.Length == 0;
		int result;
		if (flag)
		{
			result = 0;
		}
		else
		{
			char[] array = new char[data.Length];
			int num = tr.Read(array, offset, length);
			bool flag2 = num == 0;
			if (flag2)
			{
				result = -1;
			}
			else
			{
				for (int i = offset; i < offset + num; i++)
				{
					data[i] = (byte)array[i];
				}
				result = num;
			}
		}
		return result;
	}

	internal static byte[] GetUtf8Bytes(string bts)
	{
		return Encoding.UTF8.GetBytes(bts);
	}

	internal static char[] GetUtf8Chars(byte[] chr)
	{
		return Encoding.UTF8.GetChars(chr);
	}
}
