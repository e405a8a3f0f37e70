/*
 * Maps ToggleState2 values 0 and 1 to two resource strings and back. Encode throws
 * ArgumentException for any other value. TryParse lowercases the input first and throws instead of
 * returning false when neither string matches, so null text also throws.
 */
using System;

internal sealed class ToggleStateConverter2 : EnumConverterBase<ToggleState2>
{
	public override string Encode(ToggleState2 value)
	{
		switch (value)
		{
			case (ToggleState2)0:
				return ResourceStrings2.GetString(-923362927);
			case (ToggleState2)1:
				return ResourceStrings2.GetString(-923524676);
			default:
				throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string text, out ToggleState2 value)
	{
		string lowered = text.ToLower();
		if (lowered == ResourceStrings2.GetString(-923524676))
		{
			value = (ToggleState2)1;
			return true;
		}
		if (lowered == ResourceStrings2.GetString(-923362927))
		{
			value = (ToggleState2)0;
			return true;
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}
