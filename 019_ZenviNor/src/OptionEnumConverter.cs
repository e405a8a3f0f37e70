/*
 * Maps four UCSOrthographicType values to resource strings and parses them back. Both directions
 * use the same four keys, so each value round-trips.
 */
using System;

internal sealed class OptionEnumConverter : EnumConverterBase<UCSOrthographicType>
{
	public override string Encode(UCSOrthographicType orthographic)
	{
		switch (orthographic)
		{
		case UCSOrthographicType.NotOrthographic:
			return ResourceStrings2.GetString(-923331340);
		case UCSOrthographicType.Top:
			return ResourceStrings2.GetString(-923331336);
		case UCSOrthographicType.Right:
			return ResourceStrings2.GetString(-923304159);
		case UCSOrthographicType.Normal:
			return ResourceStrings2.GetString(-923524653);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string str, out UCSOrthographicType value)
	{
		// The input is lowercased before comparing, and a null str throws here.
		string text = str.ToLower();
		if (text == ResourceStrings2.GetString(-923331340))
		{
			value = UCSOrthographicType.NotOrthographic;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923331336))
		{
			value = UCSOrthographicType.Top;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923304159))
		{
			value = UCSOrthographicType.Right;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923524653))
		{
			value = UCSOrthographicType.Normal;
			return true;
		}
		// An unmatched string raises ArgumentException with a message key different from Encode's,
		// so this method never returns false.
		throw new ArgumentException(ResourceStrings2.GetString(-923431729));
	}
}
