using System;

/// <summary>
/// Maps ToggleValue to and from its two resource strings; any other value is rejected with
/// ArgumentException when encoding, and with a false result when parsing.
/// </summary>
internal sealed class FlagConverter3 : EnumConverterBase<ToggleValue>
{
	public override string Encode(ToggleValue type)
	{
		if (type == ToggleValue.Off)
		{
			return ResourceStrings2.GetString(-923326288);
		}
		if (type == ToggleValue.On)
		{
			return ResourceStrings2.GetString(-923523906);
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}

	public override bool TryParse(string value, out ToggleValue type)
	{
		string text;

		// Only the input is lower-cased, so parsing matches only if the stored strings are
		// lower-case. Returns false on no match.
		text = value == null ? null : value.ToLower();
		if (text == ResourceStrings2.GetString(-923326288))
		{
			type = ToggleValue.Off;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923523906))
		{
			type = ToggleValue.On;
			return true;
		}
		type = default(ToggleValue);
		return false;
	}
}
