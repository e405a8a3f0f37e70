/*
 * Maps each of five iho values to a string from StringDecoder and back. TryParse lowercases its
 * input before comparing it with the same strings Encode produces.
 */
using System;

internal sealed class DownSamplingTypeConverter : ValueConverter<iho>
{
	public override string Encode(iho value)
	{
		switch (value)
		{
		case iho.Default:
			return StringDecoder.DecodeString(312695488);
		case iho.Fast:
			return StringDecoder.DecodeString(312694298);
		case iho.Bilinear:
			return StringDecoder.DecodeString(312695509);
		case iho.Bicubic:
			return StringDecoder.DecodeString(312694368);
		case iho.BoxAveraging:
			return StringDecoder.DecodeString(312694391);
		default:
			// Values other than the five listed throw ArgumentException.
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string valueString, out iho value)
	{
		// A null input throws NullReferenceException from ToLower, and the lowercasing is
		// culture-sensitive.
		string lower = valueString.ToLower();
		if (lower == StringDecoder.DecodeString(312695488))
		{
			value = iho.Default;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312694298))
		{
			value = iho.Fast;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312695509))
		{
			value = iho.Bilinear;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312694368))
		{
			value = iho.Bicubic;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312694391))
		{
			value = iho.BoxAveraging;
			return true;
		}
		// Unmatched text throws, so true is the only value this method ever returns.
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}
