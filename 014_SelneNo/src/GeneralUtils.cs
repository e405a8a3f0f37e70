/*
 * Static helpers used across the program: stream copying, reading and alignment, little-endian and
 * hex encoding, tick-offset date conversion, argument checks, and small string and number tests.
 * Most methods stand alone. The stream readers build on CopyStream, and ReadAllBytes backs the
 * file and resource readers. Several stream methods seek or move the stream's position, so callers
 * should expect it to change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;

internal sealed class GeneralUtils
{
	private GeneralUtils()
	{
	}

	public static byte[] EmptyBytes()
	{
		return GeneralUtils.emptyBytes;
	}

	/// <summary>
	/// Splits text into the pieces between delimiters and the delimiters themselves, each as its
	/// own entry. Any piece that is only whitespace is dropped, but other pieces are kept
	/// untrimmed. Example: "a, b" with ',' gives "a", ",", " b", and a space delimiter is never
	/// returned. Null or empty text gives an empty array.
	/// </summary>
	public static string[] SplitWithDelimiters(string text, char[] delimiters)
	{
		if (!GeneralUtils.HasText(text))
		{
			return new string[0];
		}
		List<string> list = new List<string>();
		int startIndex = 0;
		while (startIndex < text.Length)
		{
			int index = text.IndexOfAny(delimiters, startIndex);
			if (index == startIndex)
			{
				if (text.Substring(startIndex, 1).Trim().Length > 0)
				{
					list.Add(text.Substring(startIndex, 1));
				}
				startIndex++;
			}
			else
			{
				if (0 > index)
				{
					if (text.Substring(startIndex).Trim().Length <= 0)
					{
						break;
					}
					list.Add(text.Substring(startIndex));
					break;
				}
				else
				{
					if (text.Substring(startIndex, index - startIndex).Trim().Length > 0)
					{
						list.Add(text.Substring(startIndex, index - startIndex));
					}
					if (text.Substring(index, 1).Trim().Length > 0)
					{
						list.Add(text.Substring(index, 1));
					}
					startIndex = index + 1;
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Writes the four bytes of value little-endian starting at offset, so 0x01020304 becomes 04 03
	/// 02 01. The buffer needs four bytes from offset.
	/// </summary>
	public static void WriteInt32(int value, byte[] buffer, int offset)
	{
		int index = 0;
		for (;;)
		{
			buffer[offset + index] = (byte)value;
			value >>= 8;
			index++;
			if (index >= 4)
			{
				break;
			}
		}
	}

	public static void WriteAsciiString(string text, Stream stream)
	{
		for (int i = 0; i < text.Length; i++)
		{
			stream.WriteByte((byte)text[i]);
		}
	}

	public static bool IsOdd(long value)
	{
		return (value & 1L) != 0L;
	}

	/// <summary>
	/// Rounds the quotient up when there is a remainder: 10 and 4 give 3, while 8 and 4 give 2. A
	/// zero divisor throws DivideByZeroException.
	/// </summary>
	public static long CeilDivide(long value, int divisor)
	{
		long result = value / (long)divisor;
		if (value % (long)divisor != 0L)
		{
			result += 1L;
		}
		return result;
	}

	public static long RoundUpToMultiple(long value, int multiple)
	{
		return GeneralUtils.CeilDivide(value, multiple) * multiple;
	}

	/// <summary>
	/// Moves the position to the next multiple of alignment, growing the stream first when it is
	/// too short; position 13 with alignment 4 goes to 16.
	/// </summary>
	public static void AlignStreamPosition(Stream stream, int alignment)
	{
		long position = GeneralUtils.RoundUpToMultiple(stream.Position, alignment);
		if (stream.Length < (long)position)
		{
			stream.SetLength((long)position);
		}
		stream.Position = (long)position;
	}

	/// <summary>
	/// Reads up to count bytes and then restores the position, so the stream must be seekable;
	/// bytes past the end stay zero.
	/// </summary>
	public static byte[] PeekBytes(Stream stream, int count)
	{
		long position = stream.Position;
		byte[] array = new byte[count];
		stream.Read(array, 0, array.Length);
		stream.Position = position;
		return array;
	}

	public static void CopyStream(Stream source, Stream destination)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522889970));
		}
		if (destination == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522889959));
		}
		byte[] buffer = new byte[4096];
		int count;
		// Copies in 4096-byte chunks from the current source position. After a read of zero bytes
		// one more read is tried, and the copy ends only when both reads return zero.
		while ((count = source.Read(buffer, 0, buffer.Length)) > 0 || (count = source.Read(buffer, 0, buffer.Length)) > 0)
		{
			destination.Write(buffer, 0, count);
		}
	}

	public static void CopyStreamRange(Stream source, long sourceOffset, Stream destination, long destinationOffset, long count)
	{
		if (source == null || destination == null)
		{
			throw new ArgumentNullException((source == null) ? StringTable.GetString(1522889944) : StringTable.GetString(1522889960));
		}
		source.Seek(sourceOffset, SeekOrigin.Begin);
		destination.Seek(destinationOffset, SeekOrigin.Begin);
		// Copies at most the bytes left after sourceOffset: with a length of 100, an offset of 90
		// and a count of 50, ten bytes are copied. Both streams are seeked first.
		long remaining = Math.Min(count, source.Length - sourceOffset);
		byte[] buffer = new byte[Math.Min(4096L, remaining)];
		while (remaining > 0L)
		{
			int toRead = (int)Math.Min(remaining, (long)buffer.Length);
			int read = source.Read(buffer, 0, toRead);
			destination.Write(buffer, 0, read);
			remaining -= (long)read;
		}
	}

	public static MemoryStream ToMemoryStream(Stream stream)
	{
		MemoryStream memoryStream;
		// A MemoryStream is returned as the same instance, not copied, so the caller shares it
		// with whoever passed it in.
		if ((memoryStream = (stream as MemoryStream)) != null)
		{
			return memoryStream;
		}
		// Other streams are copied from their current position into a new stream whose capacity is
		// the full length.
		MemoryStream memoryStream2 = new MemoryStream((int)stream.Length);
		GeneralUtils.CopyStream(stream, memoryStream2);
		return memoryStream2;
	}

	public static byte[] ReadAllBytes(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522889928));
		}
		// The buffer is sized from Length and the source is rewound, so the stream must be
		// seekable; the MemoryStream over the array cannot grow past it.
		byte[] array = new byte[(int)stream.Length];
		MemoryStream memoryStream = new MemoryStream(array);
		byte[] result;
		try
		{
			stream.Position = 0L;
			GeneralUtils.CopyStream(stream, memoryStream);
			result = array;
		}
		finally
		{
			memoryStream.Dispose();
		}
		return result;
	}

	public static void CopyFileToStream(string path, Stream destination)
	{
		using (Stream stream = System.IO.File.OpenRead(path))
		{
			GeneralUtils.CopyStream(stream, destination);
		}
	}

	public static byte[] ReadFileBytes(string path)
	{
		byte[] result;
		using (Stream stream = System.IO.File.OpenRead(path))
		{
			result = GeneralUtils.ReadAllBytes(stream);
		}
		return result;
	}

	/// <summary>
	/// Any invalid component, such as month 13, yields DateTime.MinValue instead of an exception.
	/// </summary>
	public static DateTime SafeCreateDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond)
	{
		try
		{
			return new DateTime(year, month, day, hour, minute, second, millisecond);
		}
		catch (Exception)
		{
			return DateTime.MinValue;
		}
	}

	/// <summary>
	/// Adds a fixed tick offset, and ToOffsetTicks subtracts the same one, so the two methods
	/// round-trip. Negative offsets are rejected with the given parameter name.
	/// </summary>
	public static DateTime FromOffsetTicks(long ticks, string paramName)
	{
		if (ticks < 0L)
		{
			throw new ArgumentOutOfRangeException(paramName);
		}
		return new DateTime(ticks + 504911232000000000L);
	}

	public static long ToOffsetTicks(DateTime value, string paramName)
	{
		long ticks = value.Ticks - 504911232000000000L;
		if (ticks < 0L)
		{
			throw new ArgumentOutOfRangeException(paramName);
		}
		return ticks;
	}

	/// <summary>
	/// Lists the public fields of value by reflection, between a header and a footer formatted with
	/// title.
	/// </summary>
	[PortingComment("Don't need this logging method in Java.")]
	public static string DumpFields(object value, string title)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat(StringTable.GetString(1522889917), title);
		FieldInfo[] fields = value.GetType().GetFields();
		for (int i = 0; i < fields.Length; i++)
		{
			FieldInfo fieldInfo = fields[i];
			stringBuilder.AppendFormat(StringTable.GetString(1522889900), fieldInfo.Name, fieldInfo.GetValue(value), fieldInfo.GetValue(value));
		}
		stringBuilder.AppendFormat(StringTable.GetString(1522889860), title);
		return stringBuilder.ToString();
	}

	public static bool HasText(string text)
	{
		return text != null && text.Length > 0;
	}

	public static bool IsAscii(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] > '\u007f')
			{
				return false;
			}
		}
		return true;
	}

	public static string TruncateWithEllipsis(string text, int maxLength)
	{
		// Only text longer than maxLength, with maxLength at least 3, is shortened; it keeps its
		// first maxLength - 3 characters inside a string-table format. Anything else is returned
		// as is, including null.
		if (text != null && text.Length > maxLength && maxLength >= 3)
		{
			return string.Format(StringTable.GetString(1522889866), text.Substring(0, maxLength - 3));
		}
		return text;
	}

	public static string NullToEmpty(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		return text;
	}

	public static void RequireNonEmpty(string text, string paramName)
	{
		if (!GeneralUtils.HasText(text))
		{
			throw new ArgumentException(StringTable.GetString(1522890617), paramName);
		}
	}

	public static void RequireNotNull(object value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void RequireInRange(int value, int min, int max, string paramName)
	{
		if (value < min || value > max)
		{
			throw new ArgumentOutOfRangeException(paramName, string.Format(StringTable.GetString(1522890570), min, max));
		}
	}

	public static void RequirePositive(int value, string paramName)
	{
		if (value <= 0)
		{
			throw new ArgumentOutOfRangeException(paramName, StringTable.GetString(1522890526));
		}
	}

	/// <summary>
	/// Values below min give belowMinValue and values above max give aboveMaxValue, unless
	/// throwOnOutOfRange is set. NaN fails both comparisons and so takes the above-max path.
	/// </summary>
	public static double ClampValue(double value, double min, double belowMinValue, double max, double aboveMaxValue, bool throwOnOutOfRange, string paramName)
	{
		double result;
		if (value < min)
		{
			if (throwOnOutOfRange)
			{
				throw new ArgumentOutOfRangeException(paramName);
			}
			result = belowMinValue;
		}
		else if (value <= max)
		{
			result = value;
		}
		else
		{
			if (throwOnOutOfRange)
			{
				throw new ArgumentOutOfRangeException(paramName);
			}
			result = aboveMaxValue;
		}
		return result;
	}

	public static int RoundToInt(double value)
	{
		// Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
		return (int)Math.Round(value);
	}

	public static int TruncateToInt(double value)
	{
		// Truncates toward zero, so -2.7 gives -2.
		return (int)(long)value;
	}

	public static bool IsPlainAscii(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] > '\u007f')
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Case folding uses ToUpper in the current culture; an empty value is always found.
	/// </summary>
	public static bool ContainsText(string text, string value, bool ignoreCase)
	{
		if (ignoreCase)
		{
			text = text.ToUpper();
			value = value.ToUpper();
		}
		return text.IndexOf(value) >= 0;
	}

	public static bool IsAllSpaces(string text)
	{
		int length = text.Length;
		for (int i = 0; i < length; i++)
		{
			if (text[i] != ' ')
			{
				return false;
			}
		}
		return true;
	}

	public static char[] StringBuilderToChars(StringBuilder builder)
	{
		char[] array = new char[builder.Length];
		builder.CopyTo(0, array, 0, builder.Length);
		return array;
	}

	public static bool IsAllWhitespace(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			if (!char.IsWhiteSpace(text[i]))
			{
				return false;
			}
		}
		return true;
	}

	public static bool ContainsWhitespace(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			if (char.IsWhiteSpace(text[i]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Expects a hex digit and does no checking: '7' gives 7, and 'B' and 'b' both give 11.
	/// </summary>
	public static int HexDigitValue(char c)
	{
		if (c <= '9')
		{
			return (int)(c - '0');
		}
		if (c <= 'F')
		{
			return (int)(c - 'A' + '\n');
		}
		return (int)(c - 'a' + '\n');
	}

	public static bool IsHexDigit(char c)
	{
		return (c >= '0' && c <= '9') || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f');
	}

	public static bool IsAllDigits(string text)
	{
		string value = text;
		for (int i = 0; i < value.Length; i++)
		{
			if (!GeneralUtils.IsDigit(value[i]))
			{
				return false;
			}
		}
		return true;
	}

	public static bool IsAllHexDigits(string text)
	{
		string value = text;
		for (int i = 0; i < value.Length; i++)
		{
			if (!GeneralUtils.IsHexDigit(value[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// With reverse set, reading starts at the last byte of the range and walks back, so bytes 12
	/// AB give "AB12" instead of "12AB". Digits are upper case.
	/// </summary>
	public static string BytesToHex(byte[] data, int offset, int count, bool reverse)
	{
		StringBuilder stringBuilder = new StringBuilder(count * 2);
		int step = reverse ? (-1) : 1;
		if (reverse)
		{
			offset += count - 1;
		}
		for (int i = 0; i < count; i++)
		{
			stringBuilder.Append(GeneralUtils.ByteToHexChars(data[offset]));
			offset += step;
		}
		return stringBuilder.ToString();
	}

	public static char[] ByteToHexChars(byte value)
	{
		return new char[]
		{
			GeneralUtils.hexDigits[(value >> 4) & 15],
			GeneralUtils.hexDigits[(int)(value & 15)]
		};
	}

	public static string BytesToHex(byte[] data)
	{
		return GeneralUtils.BytesToHex(data, 0, data.Length, false);
	}

	public static bool AreEqual(string first, string second)
	{
		return TextComparer.AreEqual(first, second);
	}

	/// <summary>
	/// Sizes also count as equal when one is the other turned by 90 degrees, so 10x20 matches 20x10
	/// within tolerance.
	/// </summary>
	public static bool SizesApproxEqual(SizeF first, SizeF second, double tolerance)
	{
		return (Math.Abs((double)(first.Width - second.Width)) <= tolerance && Math.Abs((double)(first.Height - second.Height)) <= tolerance) || (Math.Abs((double)(first.Width - second.Height)) <= tolerance && Math.Abs((double)(first.Height - second.Width)) <= tolerance);
	}

	/// <summary>
	/// When the decimal separator is a comma, lists use a semicolon so list items and decimals do
	/// not clash; otherwise lists use a comma.
	/// </summary>
	public static char[] GetListSeparators()
	{
		switch (HexEncoder.GetDecimalSeparator())
		{
		case ',':
			return GeneralUtils.semicolonSeparators;
		default:
			return GeneralUtils.commaSeparators;
		}
	}

	/// <summary>
	/// Corners start at the top-left and go top-right, bottom-right, then bottom-left.
	/// </summary>
	public static PointF[] RectangleToCorners(RectangleF rectangle)
	{
		return new[]
		{
			new PointF(rectangle.Left, rectangle.Top),
			new PointF(rectangle.Right, rectangle.Top),
			new PointF(rectangle.Right, rectangle.Bottom),
			new PointF(rectangle.Left, rectangle.Bottom)
		};
	}

	[PortingFlag(true)]
	public static Stream OpenResourceStream()
	{
		return PlatformHelper.OpenManifestResource(StringTable.GetString(1522890745));
	}

	[PortingFlag(true)]
	public static byte[] ReadResourceBytes()
	{
		byte[] array;
		using (Stream stream = GeneralUtils.OpenResourceStream())
		{
			array = GeneralUtils.ReadAllBytes(stream);
		}
		return array;
	}

	/// <summary>
	/// Index 0 holds the least significant bit, so 0x05 gives true, false, true, then five false.
	/// </summary>
	public static bool[] ByteToBits(byte value)
	{
		bool[] array = new bool[8];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = ((value & (byte)(1 << i)) != 0);
		}
		return array;
	}

	/// <summary>
	/// Guid.ToByteArray stores the first three fields little-endian; reversing bytes 0-3, 4-5 and
	/// 6-7 puts them in big-endian order, matching the textual form.
	/// </summary>
	public static byte[] GuidToBytes(Guid guid)
	{
		byte[] array = guid.ToByteArray();
		Array.Reverse(array, 0, 4);
		Array.Reverse(array, 4, 2);
		Array.Reverse(array, 6, 2);
		return array;
	}

	/// <summary>
	/// True when at least count bytes remain between the position and the end of the base stream.
	/// </summary>
	public static bool CanRead(BinaryReader reader, int count)
	{
		return (long)count <= reader.BaseStream.Length - reader.BaseStream.Position;
	}

	private static bool IsDigit(char c)
	{
		return c >= '0' && c <= '9';
	}

	private static readonly char[] semicolonSeparators = new[]
	{
		';'
	};

	private static readonly char[] commaSeparators = new[]
	{
		','
	};

	private static readonly char[] hexDigits = new[]
	{
		'0',
		'1',
		'2',
		'3',
		'4',
		'5',
		'6',
		'7',
		'8',
		'9',
		'A',
		'B',
		'C',
		'D',
		'E',
		'F'
	};

	private static readonly byte[] emptyBytes = new byte[0];
}
