/*
 * Orders two arbitrary values by their runtime type codes, with null treated as an empty value.
 * Numbers compare as doubles, booleans and dates compare natively, a date against a number uses
 * its OLE Automation day number, and any other pairing falls back to comparing the ToString text.
 * The signed result is then mapped to Equal, Greater or Less.
 */
using System;
using System.Globalization;

internal sealed class ValueComparer
{
	public static CompareResult CompareValues(object a, object b)
	{
		int num = 0;
		TypeCode typeCode;
		if (a == null)
		{
			// Null gets TypeCode.Empty, which each branch below handles separately so ToString is
			// never called on it.
			typeCode = TypeCode.Empty;
		}
		else
		{
			typeCode = Type.GetTypeCode(a.GetType());
		}
		TypeCode typeCode2;
		if (b == null)
		{
			typeCode2 = TypeCode.Empty;
		}
		else
		{
			typeCode2 = Type.GetTypeCode(b.GetType());
		}
		switch (typeCode)
		{
		case TypeCode.SByte:
		case TypeCode.Byte:
		case TypeCode.Int16:
		case TypeCode.UInt16:
		case TypeCode.Int32:
		case TypeCode.UInt32:
		case TypeCode.Int64:
		case TypeCode.UInt64:
		case TypeCode.Single:
		case TypeCode.Double:
		case TypeCode.Decimal:
			switch (typeCode2)
			{
			case TypeCode.SByte:
			case TypeCode.Byte:
			case TypeCode.Int16:
			case TypeCode.UInt16:
			case TypeCode.Int32:
			case TypeCode.UInt32:
			case TypeCode.Int64:
			case TypeCode.UInt64:
			case TypeCode.Single:
			case TypeCode.Double:
			case TypeCode.Decimal:
				// Mixed numeric types are widened to double, so an int 3 and a decimal 3.0 are
				// Equal.
				num = Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
				break;
			case TypeCode.Empty:
				// A null on the right counts as zero, so -5 against null is Less.
				num = Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(0.0);
				break;
			default:
				// A number against a non-numeric value compares text, so 10 against the string "9"
				// is Less because '1' sorts before '9'.
				num = a.ToString().CompareTo(b.ToString());
				break;
			}
			break;
		case TypeCode.Boolean:
			switch (typeCode2)
			{
			case TypeCode.Empty:
				// A non-null boolean always ranks above null.
				num = 1;
				break;
			case TypeCode.Boolean:
				// Uses Boolean ordering, where false sorts before true.
				num = Convert.ToBoolean(a).CompareTo(b);
				break;
			default:
				num = a.ToString().CompareTo(b.ToString());
				break;
			}
			break;
		case TypeCode.Char:
		case TypeCode.String:
			if (typeCode2 == TypeCode.Empty)
			{
				// Null on the right is treated as an empty string, so an empty string against null
				// is Equal.
				num = a.ToString().CompareTo(string.Empty);
			}
			else
			{
				num = a.ToString().CompareTo(b.ToString());
			}
			break;
		case TypeCode.DateTime:
			switch (typeCode2)
			{
			case TypeCode.Empty:
				num = 1;
				break;
			case TypeCode.DateTime:
				num = ((DateTime)a).CompareTo(b);
				break;
			case TypeCode.SByte:
			case TypeCode.Byte:
			case TypeCode.Int16:
			case TypeCode.UInt16:
			case TypeCode.Int32:
			case TypeCode.UInt32:
			case TypeCode.Int64:
			case TypeCode.UInt64:
			case TypeCode.Single:
			case TypeCode.Double:
			case TypeCode.Decimal:
				// The date becomes its OLE Automation day number before comparing, so a date can
				// match a numeric cell value.
				num = ((DateTime)a).ToOADate().CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
				break;
			default:
				num = a.ToString().CompareTo(b.ToString());
				break;
			}
			break;
		case TypeCode.Empty:
			if (typeCode2 == TypeCode.Empty)
			{
				num = 0;
			}
			else
			{
				// A null on the left acts as an empty string, so null against any non-empty text
				// is Less.
				num = string.Empty.CompareTo(b.ToString());
			}
			break;
		default:
			if (typeCode2 == TypeCode.Empty)
			{
				num = a.ToString().CompareTo(string.Empty);
			}
			else
			{
				num = a.ToString().CompareTo(b.ToString());
			}
			break;
		}
		// Only the sign of the comparison is kept; its size does not matter.
		if (num == 0)
		{
			return CompareResult.Equal;
		}
		if (num > 0)
		{
			return CompareResult.Greater;
		}
		return CompareResult.Less;
	}
}
