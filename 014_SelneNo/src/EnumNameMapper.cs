/*
 * Converts the five ezx values 0 to 4 to decoded strings and back. Encode throws ArgumentException
 * for any other value, and TryParse throws instead of returning false when no string matches.
 */
using System;

internal sealed class EnumNameMapper : ValueConverter<ezx>
{
	public override string Encode(ezx value)
	{
		switch (value)
		{
		case (ezx)0:
			return StringDecoder.DecodeString(312694361);
		case (ezx)1:
			return StringDecoder.DecodeString(312694427);
		case (ezx)2:
			return StringDecoder.DecodeString(312694383);
		case (ezx)3:
			return StringDecoder.DecodeString(312694368);
		case (ezx)4:
			return StringDecoder.DecodeString(312694391);
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string text, out ezx value)
	{
		// The comparison uses the lowercased input, so text differing only in letter case maps to
		// the same value; null text fails here before any comparison.
		string lowered = text.ToLower();
		if (lowered == StringDecoder.DecodeString(312694361))
		{
			value = (ezx)0;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312694427))
		{
			value = (ezx)1;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312694383))
		{
			value = (ezx)2;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312694368))
		{
			value = (ezx)3;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312694391))
		{
			value = (ezx)4;
			return true;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312694503));
	}
}
