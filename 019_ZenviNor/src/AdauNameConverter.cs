/*
 * Converts the three adau values to resource strings and back, using the same three strings in
 * both directions. TryParse lowercases the input before comparing it.
 */
using System;

internal sealed class AdauNameConverter : EnumConverterBase<adau>
{
	public override string Encode(adau value)
	{
		switch (value)
		{
		case (adau)0:
			return ResourceStrings2.GetString(-923326288);
		case (adau)1:
			return ResourceStrings2.GetString(-923517769);
		case (adau)2:
			return ResourceStrings2.GetString(-923517764);
		// Any value other than 0, 1 or 2 throws instead of returning a string.
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string text, out adau result)
	{
		// A null text throws here, from ToLower, before any comparison.
		string lowered = text.ToLower();
		if (!(lowered == ResourceStrings2.GetString(-923326288)))
		{
			if (!(lowered == ResourceStrings2.GetString(-923517769)))
			{
				if (lowered == ResourceStrings2.GetString(-923517764))
				{
					result = (adau)2;
					return true;
				}
			}
			else
			{
				result = (adau)1;
				return true;
			}
		}
		else
		{
			result = (adau)0;
			return true;
		}
		// Text that matches none of the strings throws, so TryParse never returns false.
		throw new ArgumentException(ResourceStrings2.GetString(-923431729));
	}
}
