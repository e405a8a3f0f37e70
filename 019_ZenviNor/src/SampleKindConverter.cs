/*
 * Converts the three SampleKind values to and from resource strings. An unknown value in Encode
 * and unmatched text in TryParse both throw ArgumentException, so TryParse never returns false.
 */
using System;

internal sealed class SampleKindConverter : EnumConverterBase<SampleKind>
{
	public override string Encode(SampleKind value)
	{
		switch (value)
		{
		case SampleKind.POINTS:
			return ResourceStrings2.GetString(-923517150);
		case SampleKind.LINES:
			return ResourceStrings2.GetString(-923517129);
		case SampleKind.TRIANGLES:
			return ResourceStrings2.GetString(-923326288);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string value, out SampleKind parsedValue)
	{
		// The input is lowercased with the current culture, and a null value throws
		// NullReferenceException.
		string text = value.ToLower();
		if (text == ResourceStrings2.GetString(-923517150))
		{
			parsedValue = SampleKind.POINTS;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923517129))
		{
			parsedValue = SampleKind.LINES;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923326288))
		{
			parsedValue = SampleKind.TRIANGLES;
			return true;
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}
