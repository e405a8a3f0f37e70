/*
 * Converts the seven NameKind values 0 to 6 to strings from ResourceStrings2 and back, with both
 * directions using the same seven resource keys in the same order.
 */
using System;

internal sealed class EnumStringConverter : EnumConverterBase<NameKind>
{
	/// <summary>
	/// Any other NameKind value throws ArgumentException.
	/// </summary>
	public override string Encode(NameKind value)
	{
		switch (value)
		{
		case (NameKind)0:
			return ResourceStrings2.GetString(-923524676);
		case (NameKind)1:
			return ResourceStrings2.GetString(-923353367);
		case (NameKind)2:
			return ResourceStrings2.GetString(-923304159);
		case (NameKind)3:
			return ResourceStrings2.GetString(-923353346);
		case (NameKind)4:
			return ResourceStrings2.GetString(-923520020);
		case (NameKind)5:
			return ResourceStrings2.GetString(-923520060);
		case (NameKind)6:
			return ResourceStrings2.GetString(-923520035);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string value, out NameKind result)
	{
		// Input is lowercased before comparison, so a stored string matches only if it equals the
		// lowercased input; a null value throws on ToLower.
		string text = value.ToLower();
		if (text == ResourceStrings2.GetString(-923524676))
		{
			result = (NameKind)0;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923353367))
		{
			result = (NameKind)1;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923304159))
		{
			result = (NameKind)2;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923353346))
		{
			result = (NameKind)3;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923520020))
		{
			result = (NameKind)4;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923520060))
		{
			result = (NameKind)5;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923520035))
		{
			result = (NameKind)6;
			return true;
		}
		// No match throws instead of returning false, so this method never returns false.
		throw new ArgumentException(ResourceStrings2.GetString(-923431729));
	}
}
