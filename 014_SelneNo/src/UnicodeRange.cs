using Newtonsoft.Json;

/// <summary>
/// Unicode ranges RegEx implementation.
/// 
/// https://www.unicode.org/charts/PDF/Unicode-3.2/UnicodeCharts.html
/// Chart files - https://www.unicode.org/charts/PDF/Unicode-3.2.0/
/// 
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class UnicodeRange
{
	/// <summary>
	/// The first unicode value of range.
	/// </summary>
	[JsonProperty] private int firstUnicodeValue;
	/// <summary>
	/// The last unicode value of range.
	/// </summary>
	[JsonProperty] private int lastUnicodeValue;

	public UnicodeRange(string rangeValue)
	{
		// Without the prefix, or with nothing after it, the range becomes -1..-1. A null input
		// throws here.
		if (rangeValue.StartsWith(StringDecoder.DecodeString(312713121)) && (rangeValue.Length > 2))
		{
			rangeValue = rangeValue.Substring(2);
			int splitterPosition = rangeValue.IndexOf('-');
			string firstUnicodeChar;
			string lastUnicodeChar;
			if (splitterPosition != -1)
			{
				firstUnicodeChar = rangeValue.Substring(0, splitterPosition);
				lastUnicodeChar = rangeValue.Substring(splitterPosition + 1);
			}
			else
			{
				firstUnicodeChar = rangeValue;
				lastUnicodeChar = rangeValue;

				// Wildcards apply only to a single value. '?' becomes 0 at the low end and F at
				// the high end, so 4?? covers 0x400 to 0x4FF. A '?' next to '-' stays and fails
				// parsing.
				if (rangeValue.IndexOf('?') != -1)
				{
					firstUnicodeChar = firstUnicodeChar.Replace('?', '0');
					lastUnicodeChar = lastUnicodeChar.Replace('?', 'F');
				}
			}

			try
			{
				firstUnicodeValue = System.Convert.ToInt32(firstUnicodeChar, 16);
				lastUnicodeValue = System.Convert.ToInt32(lastUnicodeChar, 16);
			}
			catch (System.Exception ex)
			{
				// Bad hex, or a value beyond int range, also gives -1..-1.
				firstUnicodeValue = -1;
				lastUnicodeValue = -1;
				System.Diagnostics.Debug.WriteLine(ex.Message);
			}
		}
		else
		{
			firstUnicodeValue = -1;
			lastUnicodeValue = -1;
		}
	}

	/// <summary>
	/// Determines whether text match to range or not.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <returns>true - if text matches to range, otherwise false.</returns>
	public bool ContainsText(string text)
	{
		// Only a single UTF-16 unit is tested. A surrogate pair has length 2 and never matches.
		if (text.Length == 1)
		{
			return ContainsCodePoint(text[0]);
		}

		return false;
	}

	/// <summary>
	/// Determines whether character value matches to range or not.
	/// </summary>
	/// <param name="keyChar">The key character value.</param>
	/// <returns>true - if character match to range, otherwise false.</returns>
	public bool ContainsCodePoint(int keyChar)
	{
		// Both ends are inclusive. A -1..-1 range matches no char, since chars are never negative.
		if ((keyChar >= firstUnicodeValue))
		{
			return keyChar <= lastUnicodeValue;
		}

		return false;
	}
}
