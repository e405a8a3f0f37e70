/*
 * Maps each of six ejw values to a string from StringDecoder and back. TryParse lowercases its
 * input and tests the strings in the same order Encode lists them.
 */
using System;

internal sealed class EpsTiffFormatConverter : ValueConverter<ejw>
{
	public override string Encode(ejw value)
	{
		switch (value)
		{
		case ejw.NoTiff:
			return StringDecoder.DecodeString(312694289);
		case ejw.TiffFiveBits:
			return StringDecoder.DecodeString(312694335);
		case ejw.TiffBFiveBits:
			return StringDecoder.DecodeString(312695238);
		case ejw.TiffFourBits:
			return StringDecoder.DecodeString(312695256);
		case ejw.TiffEightBits:
			return StringDecoder.DecodeString(312695203);
		case ejw.TiffBEightBits:
			return StringDecoder.DecodeString(312695221);
		default:
			// Values other than the six listed throw ArgumentException.
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string valueString, out ejw value)
	{
		// A null input throws NullReferenceException from ToLower, and the lowercasing follows the
		// current culture.
		string lower = valueString.ToLower();
		if (lower == StringDecoder.DecodeString(312694289))
		{
			value = ejw.NoTiff;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312694335))
		{
			value = ejw.TiffFiveBits;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312695238))
		{
			value = ejw.TiffBFiveBits;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312695256))
		{
			value = ejw.TiffFourBits;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312695203))
		{
			value = ejw.TiffEightBits;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312695221))
		{
			value = ejw.TiffBEightBits;
			return true;
		}
		// Unmatched text throws ArgumentException rather than returning false, so callers get an
		// exception, not a false result.
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}
