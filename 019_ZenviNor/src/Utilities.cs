/*
 * Static helpers that turn raw values into text, such as millisecond timestamps, numeric record
 * kinds and byte arrays, plus a static registry that collects distinct names per key. The helpers
 * are independent: none calls another, apart from FormatTimestamp using its three private DateTime
 * wrappers. The only shared state is the registry dictionary, which only AddRegistryEntry writes.
 * All text comes from ResourceStrings2 lookups by integer id.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class Utilities
{
	/// <summary>
	/// Maps (class id, property name, property type) to the names added under it; each list holds a
	/// name once, in insertion order. It is static and unsynchronized, so all callers share it.
	/// </summary>
	private static Dictionary<Tuple<int, string, string>, List<string>> registry = new Dictionary<Tuple<int, string, string>, List<string>>();

	/// <summary>
	/// pValue counts milliseconds from the epoch built two lines below. Zero returns a fixed
	/// resource string instead of that epoch, and values outside DateTime's range make
	/// AddMilliseconds throw ArgumentOutOfRangeException.
	/// </summary>
	public static string FormatTimestamp(double pValue)
	{
		if (pValue == 0.0)
		{
			return ResourceStrings2.GetString(-923272654);
		}
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// The UTC value passes unchanged through ToUniversal, ToLocal shifts it to the machine's
		// time zone, and AsUtc relabels that local wall-clock time as UTC without shifting it
		// again, so the formatted fields show local time.
		DateTime dateTime2 = AsUtc(ToLocal(ToUniversal(dateTime.AddMilliseconds(pValue))));
		// The format string receives eight arguments in this order: day of week, day, month, year,
		// hour, minute, second, millisecond.
		return string.Format(ResourceStrings2.GetString(-923272697), dateTime2.DayOfWeek, dateTime2.Day, dateTime2.Month, dateTime2.Year, dateTime2.Hour, dateTime2.Minute, dateTime2.Second, dateTime2.Millisecond);
	}

	private static DateTime ToUniversal(DateTime pDate)
	{
		return pDate.ToUniversalTime();
	}

	private static DateTime ToLocal(DateTime pDate)
	{
		return pDate.ToLocalTime();
	}

	private static DateTime AsUtc(DateTime pDate)
	{
		return DateTime.SpecifyKind(pDate, DateTimeKind.Utc);
	}

	/// <summary>
	/// Doubles 1 once per unit of pExponent, so 3 gives 8 and zero or negative exponents give 1. In
	/// an unchecked context an exponent of 31 wraps to int.MinValue, and 32 or more gives 0.
	/// </summary>
	public static int PowerOfTwo(int pExponent)
	{
		int result = 1;
		int remaining = pExponent;
		while (remaining > 0)
		{
			result *= 2;
			remaining--;
		}
		return result;
	}

	/// <summary>
	/// Kinds 5, 95 and 96 also choose by Checksum, and a Checksum with no case there falls back to
	/// one shared resource string. Any Kind with no case, such as 20 or 104, goes to a format
	/// string that is given Kind as both arguments.
	/// </summary>
	internal static string DescribeFormat(FlaggedRecord iAttributeInfo)
	{
		uint kind = iAttributeInfo.Kind;
		string result;
		switch (kind)
		{
		case 1u:
			result = ResourceStrings2.GetString(-923272209);
			break;
		case 2u:
			result = ResourceStrings2.GetString(-923272196);
			break;
		case 3u:
			result = ResourceStrings2.GetString(-923272234);
			break;
		case 4u:
			result = ResourceStrings2.GetString(-923272281);
			break;
		case 5u:
			// Only Checksum values 1 and 3 have their own text for Kind 5.
			switch (iAttributeInfo.Checksum)
			{
			case 1u:
				result = ResourceStrings2.GetString(-923272271);
				break;
			case 3u:
				result = ResourceStrings2.GetString(-923272294);
				break;
			default:
				result = ResourceStrings2.GetString(-923272325);
				break;
			}
			break;
		case 6u:
			result = ResourceStrings2.GetString(-923272383);
			break;
		case 7u:
			result = ResourceStrings2.GetString(-923272367);
			break;
		case 8u:
			result = ResourceStrings2.GetString(-923272403);
			break;
		case 9u:
			result = ResourceStrings2.GetString(-923272441);
			break;
		case 10u:
			result = ResourceStrings2.GetString(-923272417);
			break;
		case 11u:
			result = ResourceStrings2.GetString(-923271955);
			break;
		case 12u:
			result = ResourceStrings2.GetString(-923271939);
			break;
		case 13u:
			result = ResourceStrings2.GetString(-923271978);
			break;
		case 14u:
			result = ResourceStrings2.GetString(-923272026);
			break;
		case 15u:
			result = ResourceStrings2.GetString(-923272016);
			break;
		case 16u:
			result = ResourceStrings2.GetString(-923272050);
			break;
		case 17u:
			result = ResourceStrings2.GetString(-923272048);
			break;
		case 18u:
			result = ResourceStrings2.GetString(-923272095);
			break;
		case 19u:
			result = ResourceStrings2.GetString(-923272065);
			break;
		case 21u:
			result = ResourceStrings2.GetString(-923272113);
			break;
		case 22u:
			result = ResourceStrings2.GetString(-923272104);
			break;
		case 23u:
			result = ResourceStrings2.GetString(-923272143);
			break;
		case 24u:
			result = ResourceStrings2.GetString(-923272190);
			break;
		case 25u:
			result = ResourceStrings2.GetString(-923272168);
			break;
		case 26u:
			result = ResourceStrings2.GetString(-923271681);
			break;
		case 27u:
			result = ResourceStrings2.GetString(-923271736);
			break;
		case 28u:
			result = ResourceStrings2.GetString(-923271776);
			break;
		case 33u:
			result = ResourceStrings2.GetString(-923271801);
			break;
		case 34u:
			result = ResourceStrings2.GetString(-923271789);
			break;
		case 35u:
			result = ResourceStrings2.GetString(-923271830);
			break;
		case 36u:
			result = ResourceStrings2.GetString(-923271868);
			break;
		case 37u:
			result = ResourceStrings2.GetString(-923271856);
			break;
		case 38u:
			result = ResourceStrings2.GetString(-923271892);
			break;
		case 39u:
			result = ResourceStrings2.GetString(-923271880);
			break;
		case 44u:
			result = ResourceStrings2.GetString(-923271915);
			break;
		case 66u:
			result = ResourceStrings2.GetString(-923271452);
			break;
		case 87u:
			result = ResourceStrings2.GetString(-923271427);
			break;
		case 88u:
			result = ResourceStrings2.GetString(-923271476);
			break;
		case 90u:
			result = ResourceStrings2.GetString(-923271462);
			break;
		case 91u:
			result = ResourceStrings2.GetString(-923271489);
			break;
		case 92u:
			result = ResourceStrings2.GetString(-923271533);
			break;
		case 93u:
			result = ResourceStrings2.GetString(-923271576);
			break;
		case 94u:
			result = ResourceStrings2.GetString(-923271604);
			break;
		case 95u:
		{
			// Checksum 13 to 15 and anything above 24 have no case and take the shared fallback
			// string.
			uint checksum = iAttributeInfo.Checksum;
			switch (checksum)
			{
			case 1u:
				result = ResourceStrings2.GetString(-923271643);
				break;
			case 2u:
				result = ResourceStrings2.GetString(-923271622);
				break;
			case 3u:
				result = ResourceStrings2.GetString(-923271664);
				break;
			case 4u:
				result = ResourceStrings2.GetString(-923271183);
				break;
			case 5u:
				result = ResourceStrings2.GetString(-923271211);
				break;
			case 6u:
				result = ResourceStrings2.GetString(-923271241);
				break;
			case 7u:
				result = ResourceStrings2.GetString(-923271273);
				break;
			case 8u:
				result = ResourceStrings2.GetString(-923271316);
				break;
			case 9u:
				result = ResourceStrings2.GetString(-923271358);
				break;
			case 10u:
				result = ResourceStrings2.GetString(-923271390);
				break;
			case 11u:
				result = ResourceStrings2.GetString(-923271418);
				break;
			case 12u:
				result = ResourceStrings2.GetString(-923275033);
				break;
			case 16u:
				result = ResourceStrings2.GetString(-923275066);
				break;
			case 17u:
				result = ResourceStrings2.GetString(-923275099);
				break;
			case 18u:
				result = ResourceStrings2.GetString(-923275076);
				break;
			case 19u:
				result = ResourceStrings2.GetString(-923275108);
				break;
			case 20u:
				result = ResourceStrings2.GetString(-923275199);
				break;
			case 21u:
				result = ResourceStrings2.GetString(-923275224);
				break;
			case 22u:
				result = ResourceStrings2.GetString(-923275236);
				break;
			case 23u:
				result = ResourceStrings2.GetString(-923274767);
				break;
			case 24u:
				result = ResourceStrings2.GetString(-923274793);
				break;
			default:
				result = ResourceStrings2.GetString(-923272325);
				break;
			}
			break;
		}
		case 96u:
		{
			// Uses the same set of checksum cases as Kind 95, but each case maps to its own
			// resource string.
			uint checksum2 = iAttributeInfo.Checksum;
			switch (checksum2)
			{
			case 1u:
				result = ResourceStrings2.GetString(-923274817);
				break;
			case 2u:
				result = ResourceStrings2.GetString(-923274870);
				break;
			case 3u:
				result = ResourceStrings2.GetString(-923274906);
				break;
			case 4u:
				result = ResourceStrings2.GetString(-923274883);
				break;
			case 5u:
				result = ResourceStrings2.GetString(-923274921);
				break;
			case 6u:
				result = ResourceStrings2.GetString(-923274961);
				break;
			case 7u:
				result = ResourceStrings2.GetString(-923275003);
				break;
			case 8u:
				result = ResourceStrings2.GetString(-923274992);
				break;
			case 9u:
				result = ResourceStrings2.GetString(-923274516);
				break;
			case 10u:
				result = ResourceStrings2.GetString(-923274558);
				break;
			case 11u:
				result = ResourceStrings2.GetString(-923274532);
				break;
			case 12u:
				result = ResourceStrings2.GetString(-923274573);
				break;
			case 16u:
				result = ResourceStrings2.GetString(-923274616);
				break;
			case 17u:
				result = ResourceStrings2.GetString(-923274643);
				break;
			case 18u:
				result = ResourceStrings2.GetString(-923274630);
				break;
			case 19u:
				result = ResourceStrings2.GetString(-923274672);
				break;
			case 20u:
				result = ResourceStrings2.GetString(-923274693);
				break;
			case 21u:
				result = ResourceStrings2.GetString(-923274728);
				break;
			case 22u:
				result = ResourceStrings2.GetString(-923274302);
				break;
			case 23u:
				result = ResourceStrings2.GetString(-923274275);
				break;
			case 24u:
				result = ResourceStrings2.GetString(-923274327);
				break;
			default:
				result = ResourceStrings2.GetString(-923272325);
				break;
			}
			break;
		}
		case 97u:
			result = ResourceStrings2.GetString(-923274345);
			break;
		case 98u:
			result = ResourceStrings2.GetString(-923274398);
			break;
		case 99u:
			result = ResourceStrings2.GetString(-923274381);
			break;
		case 100u:
			result = ResourceStrings2.GetString(-923274418);
			break;
		case 101u:
			result = ResourceStrings2.GetString(-923274461);
			break;
		case 102u:
			result = ResourceStrings2.GetString(-923274437);
			break;
		case 103u:
			result = ResourceStrings2.GetString(-923274479);
			break;
		case 105u:
			result = ResourceStrings2.GetString(-923273996);
			break;
		case 106u:
			result = ResourceStrings2.GetString(-923274034);
			break;
		case 107u:
			result = ResourceStrings2.GetString(-923274021);
			break;
		case 108u:
			result = ResourceStrings2.GetString(-923274051);
			break;
		case 110u:
			result = ResourceStrings2.GetString(-923274096);
			break;
		case 111u:
			result = ResourceStrings2.GetString(-923274122);
			break;
		default:
			{
				result = string.Format(ResourceStrings2.GetString(-923274154), new object[2]
				{
					iAttributeInfo.Kind,
					iAttributeInfo.Kind
				});
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// classId is widened to int for the key. Tuple keys compare by value, so equal arguments reach
	/// the same list. The list is created on first use, and a name already in it is not added
	/// again.
	/// </summary>
	public static void AddRegistryEntry(short classId, string propertyName, string propertyType, string name)
	{
		Tuple<int, string, string> key = new Tuple<int, string, string>(classId, propertyName, propertyType);
		if (!registry.ContainsKey(key))
		{
			registry.Add(key, new List<string>());
		}
		if (!registry[key].Contains(name))
		{
			registry[key].Add(name);
		}
	}

	/// <summary>
	/// Each output line holds the indent, eight hex digits of the byte offset and three spaces,
	/// then bytesPerLine hex pairs with an extra space after every eighth byte. Two spaces, the
	/// bytes as text and a newline follow. Null data returns the indent plus a resource string, and
	/// an empty array returns an empty string. A bytesPerLine of zero throws DivideByZeroException
	/// when the builder is sized.
	/// </summary>
	public static string HexDump(byte[] data, int nSpaces, int bytesPerLine)
	{
		string indent = new string(' ', 2 * nSpaces);
		if (data == null)
		{
			return indent + ResourceStrings2.GetString(-923274193);
		}
		int length = data.Length;
		// Digits are looked up by nibble value with & 15, so this string needs at least 16
		// characters.
		char[] hexDigits = ResourceStrings2.GetString(-923297781).ToCharArray();
		int hexStart = 2 * nSpaces + 8 + 3;
		// With nSpaces 0 and bytesPerLine 16, hexStart is 11 and textStart is 11 + 48 + 1 + 2 =
		// 62, so each line is 78 characters plus the newline.
		int textStart = hexStart + bytesPerLine * 3 + (bytesPerLine - 1) / 8 + 2;
		int lineLength = textStart + bytesPerLine + Environment.NewLine.Length;
		// One buffer, pre-filled with spaces and ending in the newline, is reused for every row.
		// Each row overwrites every offset, hex and text position, so no stale characters carry
		// over.
		char[] line = (new string(' ', lineLength - Environment.NewLine.Length) + Environment.NewLine).ToCharArray();
		// Capacity is the number of rows, rounded up, times the line length.
		StringBuilder stringBuilder = new StringBuilder((length + bytesPerLine - 1) / bytesPerLine * lineLength);
		for (int i = 0; i < length; i += bytesPerLine)
		{
			// Offset digits run from the highest nibble of i down to the lowest.
			line[2 * nSpaces] = hexDigits[(i >> 28) & 15];
			line[2 * nSpaces + 1] = hexDigits[(i >> 24) & 15];
			line[2 * nSpaces + 2] = hexDigits[(i >> 20) & 15];
			line[2 * nSpaces + 3] = hexDigits[(i >> 16) & 15];
			line[2 * nSpaces + 4] = hexDigits[(i >> 12) & 15];
			line[2 * nSpaces + 5] = hexDigits[(i >> 8) & 15];
			line[2 * nSpaces + 6] = hexDigits[(i >> 4) & 15];
			line[2 * nSpaces + 7] = hexDigits[i & 15];
			int hexPos = hexStart;
			int textPos = textStart;
			for (int j = 0; j < bytesPerLine; j++)
			{
				// From the ninth byte on, each group of eight shifts one column right, which is
				// the extra gap counted in textStart.
				if (j > 0 && (j & 7) == 0)
				{
					hexPos++;
				}
				// Past the end of data on the last row, hex and text positions are blanked, so the
				// row keeps its full width.
				if (i + j >= length)
				{
					line[hexPos] = ' ';
					line[hexPos + 1] = ' ';
					line[textPos] = ' ';
				}
				else
				{
					byte b = data[i + j];
					line[hexPos] = hexDigits[(b >> 4) & 15];
					line[hexPos + 1] = hexDigits[b & 15];
					// Bytes below 32 show as '.', and other bytes show as the char with that code,
					// so bytes from 127 up appear as those code points.
					line[textPos] = ((b >= 32) ? ((char)b) : '.');
				}
				hexPos += 3;
				textPos++;
			}
			stringBuilder.Append(line);
		}
		return stringBuilder.ToString();
	}
}
