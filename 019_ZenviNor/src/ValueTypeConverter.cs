/*
 * Converts each of the eleven handled ValueKind members to a text from the string resources and
 * parses such text back. Encode and TryParse use the same resource key for each member, so each
 * member maps to one text in both directions.
 */
using System;
using System.Text;

internal sealed class ValueTypeConverter : EnumConverterBase<ValueKind>
{
	/// <summary>
	/// Any member outside the eleven handled here throws an ArgumentException instead of returning
	/// a default text.
	/// </summary>
	public override string Encode(ValueKind value)
	{
		switch (value)
		{
			case ValueKind.Boolean:
				return ResourceStrings2.GetString(-923524537);
			case ValueKind.Byte:
				return ResourceStrings2.GetString(-923524521);
			case ValueKind.SByte:
				return ResourceStrings2.GetString(-923353367);
			case ValueKind.Int16:
				return ResourceStrings2.GetString(-923524520);
			case ValueKind.UInt16:
				return ResourceStrings2.GetString(-923304159);
			case ValueKind.Int32:
				return ResourceStrings2.GetString(-923524554);
			case ValueKind.UInt32:
				return ResourceStrings2.GetString(-923353346);
			case ValueKind.Int64:
				return ResourceStrings2.GetString(-923524605);
			case ValueKind.UInt64:
				return ResourceStrings2.GetString(-923524589);
			case ValueKind.Single:
				return ResourceStrings2.GetString(-923524126);
			case ValueKind.Double:
				return ResourceStrings2.GetString(-923524110);
			default:
				throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string text, out ValueKind value)
	{
		// Lower-casing uses the current culture, and a null text throws here before any
		// comparison. A match needs the resource text to equal the lower-cased input exactly.
		string lower = text.ToLower();

		// The checks follow Encode's member order, and the first equal text wins.
		if (lower == ResourceStrings2.GetString(-923524537))
		{
			value = ValueKind.Boolean;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923524521))
		{
			value = ValueKind.Byte;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923353367))
		{
			value = ValueKind.SByte;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923524520))
		{
			value = ValueKind.Int16;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923304159))
		{
			value = ValueKind.UInt16;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923524554))
		{
			value = ValueKind.Int32;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923353346))
		{
			value = ValueKind.UInt32;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923524605))
		{
			value = ValueKind.Int64;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923524589))
		{
			value = ValueKind.UInt64;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923524126))
		{
			value = ValueKind.Single;
			return true;
		}

		if (lower == ResourceStrings2.GetString(-923524110))
		{
			value = ValueKind.Double;
			return true;
		}

		// Text that matches nothing returns false, with value set to default(ValueKind).
		value = default(ValueKind);
		return false;
	}
}
