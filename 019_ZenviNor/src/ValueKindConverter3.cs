/*
 * Converts ValueKind11 values to and from the lowercase names "complete", "incomplete" and
 * "not_attempted". Unknown input in either direction throws ArgumentException.
 */
using System;

internal sealed class ValueKindConverter3 : EnumConverterBase<ValueKind11>
{
	public override string Encode(ValueKind11 value)
	{
		switch (value)
		{
		case (ValueKind11)0:
			return "complete";
		case (ValueKind11)1:
			return "incomplete";
		case (ValueKind11)2:
			return "not_attempted";
		default:
			throw new ArgumentException("Wrong SCORM sequencing rule");
		}
	}

	public override bool TryParse(string value, out ValueKind11 result)
	{
		string text = value.ToLower();
		if (text == "complete")
		{
			result = (ValueKind11)0;
			return true;
		}
		if (text == "incomplete")
		{
			result = (ValueKind11)1;
			return true;
		}
		if (text == "not_attempted")
		{
			result = (ValueKind11)2;
			return true;
		}
		// Parsing ignores case, but text that does not match throws instead of returning false.
		throw new ArgumentException("Wrong SCORM sequencing rule");
	}
}
