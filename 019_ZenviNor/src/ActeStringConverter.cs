/*
 * Converts the three ConversionMode2 members to and from text looked up in ResourceStrings2 by
 * fixed keys. Encode and TryParse share the same three keys, and Encode throws ArgumentException
 * for any other value.
 */
using System;

internal sealed class ActeStringConverter : EnumConverterBase<ConversionMode2>
{
	/// <inherit />
	public override string Encode(ConversionMode2 a)
	{
		// A new member needs a case here and a case with the same key in TryParse. Without both,
		// it throws on encoding or never parses.
		switch (a)
		{
		case ConversionMode2.fpok:
			return ResourceStrings2.GetString(-923517125);
		case ConversionMode2.fpol:
			return ResourceStrings2.GetString(-923434261);
		case ConversionMode2.fpoj:
			return ResourceStrings2.GetString(-923517184);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	/// <inherit />
	public override bool TryParse(string a, out ConversionMode2 b)
	{
		// Input is lowercased before matching, so only lowercase resource names can match; unknown
		// text returns false.
		switch (a.ToLower())
		{
		case var text when text == ResourceStrings2.GetString(-923517125):
			b = ConversionMode2.fpok;
			return true;
		case var text when text == ResourceStrings2.GetString(-923434261):
			b = ConversionMode2.fpol;
			return true;
		case var text when text == ResourceStrings2.GetString(-923517184):
			b = ConversionMode2.fpoj;
			return true;
		default:
			b = default(ConversionMode2);
			return false;
		}
	}
}
