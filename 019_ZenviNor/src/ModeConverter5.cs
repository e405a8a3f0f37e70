/*
 * Converts Mode4 values to and from text, with one resource-string key per value. Each key is the
 * same in both directions, so Encode output parses back to the same value. An unknown value throws
 * ArgumentException in either method.
 */
using System;

internal sealed class ModeConverter5 : EnumConverterBase<Mode4>
{
	public override string Encode(Mode4 a)
	{
		switch (a)
		{
		case Mode4.First:
			return ResourceStrings2.GetString(-923523297);
		case Mode4.Second:
			return ResourceStrings2.GetString(-923519786);
		case Mode4.Third:
			return ResourceStrings2.GetString(-923519783);
		case Mode4.Fourth:
			return ResourceStrings2.GetString(-923519827);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string s, out Mode4 result)
	{
		// Lowercasing first makes matching case-insensitive against lowercase resource strings; a
		// null s throws here.
		string text = s.ToLower();
		if (text == ResourceStrings2.GetString(-923523297))
		{
			result = Mode4.First;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923519786))
		{
			result = Mode4.Second;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923519783))
		{
			result = Mode4.Third;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923519827))
		{
			result = Mode4.Fourth;
			return true;
		}
		// A failed match throws instead of returning false, so callers never see a false result.
		throw new ArgumentException(ResourceStrings2.GetString(-923431729));
	}
}
