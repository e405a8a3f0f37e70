/*
 * Converts the five PixelKind values to fixed decoded names and back; Encode's switch and
 * TryParse's chain of tests use the same five string ids in the same order.
 */
using System;

internal sealed class KindNameConverter2 : ValueConverter<PixelKind>
{
	public override string Encode(PixelKind value)
	{
		switch (value)
		{
			case PixelKind.First:
				return StringDecoder.DecodeString(312694523);
			case PixelKind.Second:
				return StringDecoder.DecodeString(312694408);
			case PixelKind.Third:
				return StringDecoder.DecodeString(312694427);
			case PixelKind.Fourth:
				return StringDecoder.DecodeString(312694444);
			case PixelKind.Fifth:
				return StringDecoder.DecodeString(312694456);
			default:
				throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string text, out PixelKind value)
	{
		// Only the input is lowercased before the exact comparison, and null text throws here.
		// Text matching no name throws ArgumentException, so the method either returns true or
		// throws.
		var lower = text.ToLower();
		if (lower == StringDecoder.DecodeString(312694523)) { value = PixelKind.First; return true; }
		if (lower == StringDecoder.DecodeString(312694408)) { value = PixelKind.Second; return true; }
		if (lower == StringDecoder.DecodeString(312694427)) { value = PixelKind.Third; return true; }
		if (lower == StringDecoder.DecodeString(312694444)) { value = PixelKind.Fourth; return true; }
		if (lower == StringDecoder.DecodeString(312694456)) { value = PixelKind.Fifth; return true; }
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}
