/*
 * Maps the four AnnotationScale values to resource strings and back. Encode and TryParse use the
 * same four string keys, so each value round-trips.
 */
using System;

internal sealed class ModeEnumConverter : EnumConverterBase<AnnotationScale>
{
	public override string Encode(AnnotationScale scale)
	{
		switch (scale)
		{
		case AnnotationScale.Eighth:
			return ResourceStrings2.GetString(-923524676);
		case AnnotationScale.Quarter:
			return ResourceStrings2.GetString(-923519617);
		case AnnotationScale.Half:
			return ResourceStrings2.GetString(-923519665);
		case AnnotationScale.Whole:
			return ResourceStrings2.GetString(-923519649);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string str, out AnnotationScale value)
	{
		// The input is lowercased before every comparison, and a null str throws here.
		string text = str.ToLower();
		if (text == ResourceStrings2.GetString(-923524676))
		{
			value = AnnotationScale.Eighth;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923519617))
		{
			value = AnnotationScale.Quarter;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923519665))
		{
			value = AnnotationScale.Half;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923519649))
		{
			value = AnnotationScale.Whole;
			return true;
		}
		// An unmatched string raises ArgumentException with the same message as Encode's default
		// case, so this method never returns false.
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}
