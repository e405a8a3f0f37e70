/*
 * Maps RenderMode4.PNG and WEBP to and from resource strings and throws ArgumentException for any
 * other value or text, so TryParse returns only true.
 */
using System;

internal sealed class ToggleKindConverter : EnumConverterBase<RenderMode4>
{
	public override string Encode(RenderMode4 value)
	{
		switch (value)
		{
		case RenderMode4.PNG:
			return ResourceStrings2.GetString(-923520955);
		case RenderMode4.WEBP:
			return ResourceStrings2.GetString(-923520907);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string value, out RenderMode4 parsedValue)
	{
		// The input is lowercased before the comparison, and a null value throws
		// NullReferenceException.
		string text = value.ToLower();
		if (text == ResourceStrings2.GetString(-923520955))
		{
			parsedValue = RenderMode4.PNG;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923520907))
		{
			parsedValue = RenderMode4.WEBP;
			return true;
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}
