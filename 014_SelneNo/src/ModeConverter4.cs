/*
 * Converts Mode values to and from text using one decoded string per value in both directions. Any
 * unlisted value or unmatched input raises ArgumentException.
 */
using System;

internal sealed class ModeConverter4 : ValueConverter<Mode>
{
	public override string Encode(Mode value)
	{
		switch (value)
		{
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		case Mode.FitAll:
			return StringDecoder.DecodeString(312695764);
		case Mode.FitWithCrop:
			return StringDecoder.DecodeString(312694801);
		case Mode.FitWithAttention:
			return StringDecoder.DecodeString(312694815);
		}
	}

	public override bool TryParse(string value, out Mode result)
	{
		// Input is lowercased before comparison, so a null value fails here; no path returns
		// false.
		string lowered = value.ToLower();
		if (lowered == StringDecoder.DecodeString(312695764))
		{
			result = Mode.FitAll;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312694801))
		{
			result = Mode.FitWithCrop;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312694815))
		{
			result = Mode.FitWithAttention;
			return true;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}
