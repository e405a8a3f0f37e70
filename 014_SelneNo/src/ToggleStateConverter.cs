/*
 * Converts ToggleState2 values to and from strings produced by StringDecoder, using the same key
 * for each value in both directions. Values other than Yes and No throw when encoded.
 */
using System;

internal sealed class ToggleStateConverter : ValueConverter<ToggleState2>
{
	public override string Encode(ToggleState2 entryValue)
	{
		switch (entryValue)
		{
			case ToggleState2.No:
				return StringDecoder.DecodeString(312699500);
			case ToggleState2.Yes:
				return StringDecoder.DecodeString(312699431);
			default:
				throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string argAlpha, out ToggleState2 argEnum)
	{
		// The input is lowercased with the current culture before comparison; null input throws
		// here, and unmatched text throws instead of returning false.
		string text = argAlpha.ToLower();
		if (text == StringDecoder.DecodeString(312699431))
		{
			argEnum = ToggleState2.Yes;
			return true;
		}
		if (text == StringDecoder.DecodeString(312699500))
		{
			argEnum = ToggleState2.No;
			return true;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312694503));
	}
}
