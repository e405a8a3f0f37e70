/*
 * Converts the four FormatKind values to and from resource strings. Encode throws
 * ArgumentException for any other value. TryParse lowercases its input and compares it with the
 * same four strings, so it accepts only text that matches one of them after lowercasing.
 */
using System;

internal sealed class FormatKindConverter : EnumConverterBase<FormatKind>
{
	public override string Encode(FormatKind value)
	{
		switch (value)
		{
		case FormatKind.OPAQUE:
			return ResourceStrings2.GetString(-923517533);
		case FormatKind.MASK:
			return ResourceStrings2.GetString(-923517510);
		case FormatKind.BLEND:
			return ResourceStrings2.GetString(-923517550);
		case FormatKind.DITHER:
			return ResourceStrings2.GetString(-923517599);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string value, out FormatKind parsedValue)
	{
		// ToLower uses the current culture, and a null value throws NullReferenceException before
		// any comparison.
		string text = value.ToLower();
		if (text == ResourceStrings2.GetString(-923517533))
		{
			parsedValue = FormatKind.OPAQUE;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517510))
		{
			parsedValue = FormatKind.MASK;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517550))
		{
			parsedValue = FormatKind.BLEND;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517599))
		{
			parsedValue = FormatKind.DITHER;
			return true;
		}
		// Unknown text returns false with a default value.
		parsedValue = default(FormatKind);
		return false;
	}
}
