/*
 * Converts Source2 values to and from lowercase text names. The fifth value's name comes from a
 * resource string that both directions look up. Values or text that are not recognised throw
 * ArgumentException rather than falling back.
 */
using System;

internal sealed class ModeConverter14 : EnumConverterBase<Source2>
{
	public override string Encode(Source2 value)
	{
		switch (value)
		{
		case (Source2)0:
			return "repeat";
		case (Source2)1:
			return "reverse";
		case (Source2)2:
			return "alternate";
		case (Source2)3:
			return "none";
		case (Source2)4:
			return ResourceStrings2.GetString(-923520485);
		default:
			throw new ArgumentException("Wrong SCORM sequencing rule");
		}
	}

	public override bool TryParse(string value, out Source2 result)
	{
		// Input is lower-cased first, so "Repeat" and "REPEAT" both parse as value 0.
		string text = value.ToLower();
		if (text == "repeat")
		{
			result = (Source2)0;
			return true;
		}
		if (text == "reverse")
		{
			result = (Source2)1;
			return true;
		}
		if (text == "alternate")
		{
			result = (Source2)2;
			return true;
		}
		if (text == "none")
		{
			result = (Source2)3;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923520485))
		{
			result = (Source2)4;
			return true;
		}
		// Unrecognised text throws here instead of returning false, so callers cannot rely on the
		// false result.
		throw new ArgumentException("Wrong random time limit action");
	}
}
