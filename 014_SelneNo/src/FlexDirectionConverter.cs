/*
 * Converts the four FlexDirection values to and from table strings. Both directions use the same
 * string ids, so formatted output parses back when those strings are lowercase.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class FlexDirectionConverter : EnumConverterBase<FlexDirection>
{
	public FlexDirectionConverter()
	{
	}

	public override string ToString(FlexDirection a)
	{
		switch (a)
		{
		case FlexDirection.Row:
			return StringTable.GetString(1522926242);
		case FlexDirection.RowReverse:
			return StringTable.GetString(1522926228);
		case FlexDirection.Column:
			return StringTable.GetString(1522927147);
		case FlexDirection.ColumnReverse:
			return StringTable.GetString(1522926214);
		default:
			throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	public override bool TryParse(string a, out FlexDirection b)
	{
		// Input is lowercased with the current culture, and a null string throws
		// NullReferenceException.
		string text = a.ToLower();
		if (text == StringTable.GetString(1522926242))
		{
			b = FlexDirection.Row;
			return true;
		}
		if (text == StringTable.GetString(1522926228))
		{
			b = FlexDirection.RowReverse;
			return true;
		}
		if (text == StringTable.GetString(1522927147))
		{
			b = FlexDirection.Column;
			return true;
		}
		if (text == StringTable.GetString(1522926214))
		{
			b = FlexDirection.ColumnReverse;
			return true;
		}
		// Unknown text throws ArgumentException instead of returning false, so this method never
		// reports false.
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}
