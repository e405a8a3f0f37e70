/*
 * Converts FontCapitals values to and from table strings and accepts only Normal and SmallCaps.
 */
using System;
using System.Text;

using Aspose.Drawing;
internal sealed class FontCapitalsConverter : EnumSerializerRegistry
{
	protected override Enum ParseEnum(string value)
	{
		// Upper-casing with the current culture makes the match ignore case; null input throws
		// NullReferenceException.
		string upper = value.ToUpper();
		if (upper == StringTable.GetString(1522564212))
		{
			return FontCapitals.Normal;
		}
		if (upper == StringTable.GetString(1522564219))
		{
			return FontCapitals.SmallCaps;
		}
		// Any other text fails with ArgumentException instead of falling back to a default.
		throw new ArgumentException();
	}

	protected override string FormatEnum(Enum value)
	{
		switch ((FontCapitals)value)
		{
		case FontCapitals.Normal:
			return StringTable.GetString(1522882635);
		case FontCapitals.SmallCaps:
			return StringTable.GetString(1522564203);
		default:
			throw new ArgumentException();
		}
	}
}
