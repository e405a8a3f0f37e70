/*
 * Turns trimmed text that ends in one of four suffixes into a float angle. The number is scaled by
 * 1, 0.9, 180/π or 360, depending on which suffix is checked and matched first. Without a match it
 * returns false and sets angle to 0.
 */
using System;
using System.Globalization;

internal sealed class NumberParser2
{
	public static bool TryParseAngle(string text, out float angle)
	{
		text = text.Trim();
		// Replace removes every occurrence of the suffix and of the second string, not only the
		// trailing one, before the invariant-culture parse.
		if (text.EndsWith(StringPool.Lookup(-187710771)))
		{
			angle = Convert.ToSingle(text.Replace(StringPool.Lookup(-187710771), string.Empty).Replace(StringPool.Lookup(-187793979), string.Empty).Trim(), CultureInfo.InvariantCulture);
			return true;
		}
		if (text.EndsWith(StringPool.Lookup(-188053969)))
		{
			// Factor 0.9: text 100 gives 90.
			angle = 0.9f * Convert.ToSingle(text.Replace(StringPool.Lookup(-188053969), string.Empty).Replace(StringPool.Lookup(-187793979), string.Empty).Trim(), CultureInfo.InvariantCulture);
			return true;
		}
		if (text.EndsWith(StringPool.Lookup(-187710725)))
		{
			// Multiplies in double by 180/π, so 1 gives about 57.2958.
			angle = (float)((double)Convert.ToSingle(text.Replace(StringPool.Lookup(-187710725), string.Empty).Replace(StringPool.Lookup(-187793979), string.Empty).Trim(), CultureInfo.InvariantCulture) * 57.29577951308232);
			return true;
		}
		if (text.EndsWith(StringPool.Lookup(-188053968)))
		{
			angle = 360f * Convert.ToSingle(text.Replace(StringPool.Lookup(-188053968), string.Empty).Replace(StringPool.Lookup(-187793979), string.Empty).Trim(), CultureInfo.InvariantCulture);
			return true;
		}
		angle = 0f;
		return false;
	}
}
