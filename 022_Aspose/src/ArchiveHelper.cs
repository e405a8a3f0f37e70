/*
 * Static helpers for archive-style binary data: name and path normalisation, string encoding,
 * little-endian reads, signature scanning, MS-DOS date/time packing, temporary names and retried
 * reads. FindSignature depends on ReadHeaderValue turning a short read into zero, so candidates
 * near the end of the stream fail to match instead of throwing. DosToDateTime repairs out-of-range
 * fields where it can before it gives up. One shared Random feeds the temporary names.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

internal sealed class ArchiveHelper
{
	/// <summary>
	/// Both encodings are looked up once when the type initialises. EncodeDefault uses this one and
	/// DecodeString uses the next one, so encoding and decoding may not use the same encoding.
	/// </summary>
	private static Encoding defaultEncoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109705784));

	private static Encoding decodingEncoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109705765));

	private static Random random = new Random();

	private ArchiveHelper()
	{
	}

	/// <summary>
	/// Drops a two-character prefix when present, then applies a literal substitution and a
	/// regular-expression replacement, with all patterns taken from the string table.
	/// NormalizeDirectoryName follows the same steps with its own patterns.
	/// </summary>
	internal static string NormalizeEntryName(string name)
	{
		if (name.StartsWith(StringTable.DecodeString(2109705809)))
		{
			name = name.Substring(2);
		}
		name = name.Replace(StringTable.DecodeString(2109705822), StringTable.DecodeString(2109583778));
		Regex regex = new Regex(StringTable.DecodeString(2109705796));
		name = regex.Replace(name, StringTable.DecodeString(2109705838));
		return name;
	}

	internal static string NormalizeDirectoryName(string name)
	{
		if (name.StartsWith(StringTable.DecodeString(2109705621)))
		{
			name = name.Substring(2);
		}
		name = name.Replace(StringTable.DecodeString(2109705602), StringTable.DecodeString(2109493067));
		Regex regex = new Regex(StringTable.DecodeString(2109705608));
		name = regex.Replace(name, StringTable.DecodeString(2109705838));
		return name;
	}

	/// <summary>
	/// Only the letter-colon-backslash drive form is stripped: C:\dir\a.txt becomes dir/a.txt,
	/// while C:/dir keeps its drive. Null and empty input are returned unchanged.
	/// </summary>
	public static string ToUnixPath(string path)
	{
		if (path == null || path.Length == 0)
		{
			return path;
		}
		if (path.Length >= 3)
		{
			string text;
			if (path[1] == ':' && path[2] == '\\')
			{
				text = path.Substring(3);
				return text.Replace('\\', '/');
			}
			return path.Replace('\\', '/');
		}
		return path.Replace('\\', '/');
	}

	internal static byte[] EncodeString(string text, Encoding encoding)
	{
		byte[] bytes = encoding.GetBytes(text);
		return bytes;
	}

	internal static byte[] EncodeDefault(string text)
	{
		return EncodeString(text, defaultEncoding);
	}

	internal static string DecodeString(byte[] data)
	{
		return DecodeStringWith(data, decodingEncoding);
	}

	internal static string DecodeStringWith(byte[] data, Encoding encoding)
	{
		string text = encoding.GetString(data, 0, data.Length);
		return text;
	}

	/// <summary>
	/// A short read yields 0 rather than an exception, so a caller cannot tell it apart from a
	/// stored zero.
	/// </summary>
	internal static int ReadHeaderValue(Stream stream)
	{
		int num = 0;
		try
		{
			num = ReadInt32(stream, StringTable.DecodeString(2109705682));
		}
		catch (MissingDataException)
		{
		}
		return num;
	}

	internal static int ReadLittleEndianInt(Stream stream)
	{
		return ReadInt32(stream, StringTable.DecodeString(2109705688));
	}

	/// <summary>
	/// A single Read call must return all four bytes, otherwise MissingDataException reports the
	/// stream position. Bytes 01 02 03 04 assemble little-endian to 0x04030201.
	/// </summary>
	private static int ReadInt32(Stream stream, string message)
	{
		byte[] array = new byte[4];
		int num = stream.Read(array, 0, array.Length);
		if (num != array.Length)
		{
			throw new MissingDataException(string.Format(message, stream.Position));
		}
		int result = ((array[3] * 256 + array[2]) * 256 + array[1]) * 256 + array[0];
		return result;
	}

	/// <summary>
	/// Returns the signature's offset from the starting position and leaves the stream just past
	/// it, or returns -1 with the start restored. The signature is matched as stored little-endian,
	/// so 0x11223344 is found as the bytes 44 33 22 11, and array[3] is the first of them.
	/// </summary>
	protected internal static long FindSignature(Stream stream, int signature)
	{
		long position = stream.Position;
		byte[] array = new byte[4]
		{
			(byte)(signature >> 24),
			(byte)((signature & 0xFF0000) >> 16),
			(byte)((signature & 0xFF00) >> 8),
			(byte)signature
		};
		byte[] buffer = new byte[65536];
		bool found = false;
		do
		{
			int num = stream.Read(buffer, 0, buffer.Length);
			if (num == 0)
			{
				break;
			}
			for (int i = 0; i < num; i++)
			{
				if (buffer[i] == array[3])
				{
					long position2 = stream.Position;
					// After the chunk read the stream sits at the chunk's end, so moving back num
					// - i bytes lands on buffer[i]. The four-byte read may run past the chunk, so
					// a signature that straddles two chunks still matches.
					stream.Seek((long)(i - num), SeekOrigin.Current);
					int value = ReadHeaderValue(stream);
					found = value == signature;
					if (found)
					{
						break;
					}
					stream.Seek(position2, SeekOrigin.Begin);
				}
			}
		}
		while (!found);
		if (!found)
		{
			stream.Seek(position, SeekOrigin.Begin);
			return -1L;
		}
		// Starting at 100 with the signature at 150, the stream is at 154 and the result is 154 -
		// 100 - 4 = 50.
		long result = stream.Position - position - 4;
		return result;
	}

	internal static DateTime NormalizeTimestamp(DateTime value)
	{
		return value;
	}

	internal static DateTime ToDosCompatible(DateTime value)
	{
		return value;
	}

	/// <summary>
	/// Unpacks the MS-DOS layout: the high 16 bits hold year-1980 in 7 bits, then month and day,
	/// and the low 16 bits hold hour, minute and seconds/2. For example, 0x50CF53CA gives
	/// 2020-06-15 10:30:20, while 0 and 65535 both decode to 1995-01-01.
	/// </summary>
	internal static DateTime DosToDateTime(int packedDateTime)
	{
		if (packedDateTime == 65535 || packedDateTime == 0)
		{
			return new DateTime(1995, 1, 1, 0, 0, 0, 0);
		}
		short timePart = (short)packedDateTime;
		short datePart = (short)((packedDateTime & 0xFFFF0000L) >> 16);
		int year = 1980 + ((datePart & 0xFE00) >> 9);
		int month = (datePart & 0x1E0) >> 5;
		int day = datePart & 0x1F;
		int hour = (timePart & 0xF800) >> 11;
		int minute = (timePart & 0x7E0) >> 5;
		int second = (timePart & 0x1F) * 2;
		// A seconds field of up to 31 gives up to 62 seconds, so overflow rolls into the minute,
		// then the hour, then the day.
		if (second >= 60)
		{
			minute++;
			second = 0;
		}
		if (minute >= 60)
		{
			hour++;
			minute = 0;
		}
		if (hour >= 24)
		{
			day++;
			hour = 0;
		}
		DateTime result = DateTime.Now;
		bool success = false;
		try
		{
			result = new DateTime(year, month, day, hour, minute, second, 0);
			success = true;
		}
		catch (ArgumentOutOfRangeException)
		{
			// An all-zero date part becomes 1 January 1980, keeping the time when it is valid and
			// using midnight otherwise.
			if (year == 1980 && month == 0 && day == 0)
			{
				try
				{
					result = new DateTime(1980, 1, 1, hour, minute, second, 0);
					success = true;
				}
				catch (ArgumentOutOfRangeException)
				{
					try
					{
						result = new DateTime(1980, 1, 1, 0, 0, 0, 0);
						success = true;
					}
					catch (ArgumentOutOfRangeException)
					{
					}
				}
			}
			else
			{
				// Other invalid dates are clamped: year to 1980-2030, month to 1-12, day to 1-28,
				// and minute and second to 0-59.
				try
				{
					while (year < 1980)
					{
						year++;
					}
					while (year > 2030)
					{
						year--;
					}
					while (month < 1)
					{
						month++;
					}
					while (month > 12)
					{
						month--;
					}
					while (day < 1)
					{
						day++;
					}
					while (day > 28)
					{
						day--;
					}
					while (minute < 0)
					{
						minute++;
					}
					while (minute > 59)
					{
						minute--;
					}
					while (second < 0)
					{
						second++;
					}
					while (second > 59)
					{
						second--;
					}
					result = new DateTime(year, month, day, hour, minute, second, 0);
					success = true;
				}
				catch (ArgumentOutOfRangeException)
				{
				}
			}
		}
		// If every attempt fails, CryptoException is thrown with the field values it ended with.
		if (!success)
		{
			string format = StringTable.DecodeString(2109705495);
			string text = string.Format(format, year, month, day, hour, minute, second);
			throw new CryptoException(string.Format(StringTable.DecodeString(2109705511), text));
		}
		return result;
	}

	/// <summary>
	/// Converts to local time first, and DateTime treats an Unspecified kind as UTC here. A local
	/// 2020-06-15 10:30:21 packs to 0x50CF53CA, because seconds are halved and 21 is stored like
	/// 20.
	/// </summary>
	internal static int DateTimeToDos(DateTime value)
	{
		value = value.ToLocalTime();
		value = ToDosCompatible(value);
		ushort datePart = (ushort)((value.Day & 0x1F) | ((value.Month << 5) & 0x1E0) | (((value.Year - 1980) << 9) & 0xFE00));
		ushort timePart = (ushort)((value.Second / 2 & 0x1F) | ((value.Minute << 5) & 0x7E0) | ((value.Hour << 11) & 0xF800));
		int result = (datePart << 16) | timePart;
		return result;
	}

	/// <summary>
	/// Repeats until the string-table prefix, eight random letters a-z and the suffix name no
	/// existing file. The name is only checked here, not created.
	/// </summary>
	public static string CreateTempFileName()
	{
		string text;
		do
		{
			text = StringTable.DecodeString(2109705589) + RandomString(8, 97) + StringTable.DecodeString(2109578120);
		}
		while (File.Exists(text));
		return text;
	}

	private static string RandomString(int length, int baseChar)
	{
		bool mixedCase = baseChar == 0;
		string text = string.Empty;
		char[] array = new char[length];
		for (int i = 0; i < length; i++)
		{
			if (mixedCase)
			{
				baseChar = ((random.Next(2) == 0) ? 65 : 97);
			}
			array[i] = RandomChar(baseChar);
		}
		text = new string(array);
		return text;
	}

	private static char RandomChar(int baseChar)
	{
		return (char)(random.Next(26) + baseChar);
	}

	/// <summary>
	/// Only an IOException with HRESULT 0x80070021 is retried, and only when unmanaged-code
	/// permission can be demanded. Other HRESULTs are wrapped with the file name, and without the
	/// permission the original exception is rethrown.
	/// </summary>
	internal static int ReadWithRetry(Stream stream, byte[] buffer, int offset, int count, string fileName)
	{
		int num = 0;
		bool done = false;
		int retries = 0;
		do
		{
			try
			{
				num = stream.Read(buffer, offset, count);
				done = true;
			}
			catch (IOException ex)
			{
				SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				bool permitted = true;
				try
				{
					securityPermission.Demand();
				}
				catch (System.Security.SecurityException)
				{
					permitted = false;
				}
				if (permitted)
				{
					uint hresult = GetHResult(ex);
					if (hresult != 0x80070021u)
					{
						throw new IOException(string.Format(StringTable.DecodeString(2109705578), fileName), ex);
					}
					retries++;
					if (retries > 10)
					{
						throw new IOException(string.Format(StringTable.DecodeString(2109705345), fileName, offset), ex);
					}
					// The wait grows from 800 ms on the first retry to 5750 ms on the tenth, and
					// an eleventh failure throws with the file name and offset.
					Thread.Sleep(250 + retries * 550);
				}
				else
				{
					throw;
				}
			}
		}
		while (!done);
		return num;
	}

	private static uint GetHResult(Exception exception)
	{
		return (uint)Marshal.GetHRForException(exception);
	}
}
