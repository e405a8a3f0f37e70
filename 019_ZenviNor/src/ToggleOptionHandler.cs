/*
 * Converts Toggle values to and from resource-table strings. Only Off and On are handled, and any
 * other value or unmatched text throws ArgumentException instead of returning false.
 */
using System;

internal sealed class ToggleOptionHandler : EnumConverterBase<Toggle>
{
	public override string Encode(Toggle value)
	{
		if (value == Toggle.Off)
		{
			return ResourceStrings2.GetString(-923517630);
		}
		if (value == Toggle.On)
		{
			return ResourceStrings2.GetString(-923517569);
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}

	public override bool TryParse(string value, out Toggle result)
	{
		// Input is lowercased with the current culture before it is compared. A null value throws
		// before any comparison.
		string text = value.ToLower();
		if (text == ResourceStrings2.GetString(-923517569))
		{
			result = Toggle.On;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517630))
		{
			result = Toggle.Off;
			return true;
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}
