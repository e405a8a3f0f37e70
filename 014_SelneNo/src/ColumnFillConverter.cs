/*
 * Converts ColumnFill values to and from their text in the string table, comparing input in lower
 * case.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class ColumnFillConverter : EnumConverterBase<ColumnFill> {
	public ColumnFillConverter() {
	}

	/// <summary>
	/// Only Balance and Auto have text; any other value throws ArgumentException.
	/// </summary>
	public override string ToString(ColumnFill columnFill)
	{
		switch (columnFill)
		{
		case ColumnFill.Balance:
			return StringTable.GetString(1522927354);
		case ColumnFill.Auto:
			return StringTable.GetString(1522926965);
		default:
			throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// On a match, sets columnFill and returns true. Unmatched text throws ArgumentException, and a
	/// null value throws when ToLower is called.
	/// </summary>
	public override bool TryParse(string value, out ColumnFill columnFill)
	{
		string text = value.ToLower();
		if (!(text == StringTable.GetString(1522927354)))
		{
			if (text == StringTable.GetString(1522926965))
			{
				columnFill = ColumnFill.Auto;
				return true;
			}
			throw new ArgumentException(StringTable.GetString(1522928160));
		}
		columnFill = ColumnFill.Balance;
		return true;
	}
}
