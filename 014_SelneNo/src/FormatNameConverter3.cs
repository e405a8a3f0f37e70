/*
 * Converts between the twelve ImageFormat4 values and fixed decoded names. Encode switches on the
 * value, and TryParse lowercases the input and tests it against the same twelve string ids in enum
 * order, returning the first match.
 */
using System;

internal sealed class FormatNameConverter3 : ValueConverter<ImageFormat4>
{
	/// <summary>
	/// Each case returns the string whose id TryParse maps back to the same member, so an id must
	/// be changed in both places.
	/// </summary>
	public override string Encode(ImageFormat4 value)
	{
		switch (value)
		{
			case ImageFormat4.First:
				return StringDecoder.DecodeString(312694283);
			case ImageFormat4.Second:
				return StringDecoder.DecodeString(312695104);
			case ImageFormat4.Third:
				return StringDecoder.DecodeString(312694289);
			case ImageFormat4.Fourth:
				return StringDecoder.DecodeString(312694335);
			case ImageFormat4.Fifth:
				return StringDecoder.DecodeString(312695277);
			case ImageFormat4.Sixth:
				return StringDecoder.DecodeString(312695290);
			case ImageFormat4.Seventh:
				return StringDecoder.DecodeString(312695238);
			case ImageFormat4.Eighth:
				return StringDecoder.DecodeString(312695256);
			case ImageFormat4.Ninth:
				return StringDecoder.DecodeString(312695172);
			case ImageFormat4.Tenth:
				return StringDecoder.DecodeString(312695186);
			case ImageFormat4.Eleventh:
				return StringDecoder.DecodeString(312695203);
			case ImageFormat4.Twelfth:
				return StringDecoder.DecodeString(312695221);
			default:
				// Values outside the twelve named members, such as an integer cast to the enum,
				// reach this branch.
				throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string text, out ImageFormat4 value)
	{
		// Only the input is lowercased, using the current culture, so a name matches only when its
		// decoded form is exactly equal to the lowercased input; null text throws here.
		var lower = text.ToLower();
		if (lower == StringDecoder.DecodeString(312694283)) { value = ImageFormat4.First; return true; }
		if (lower == StringDecoder.DecodeString(312695104)) { value = ImageFormat4.Second; return true; }
		if (lower == StringDecoder.DecodeString(312694289)) { value = ImageFormat4.Third; return true; }
		if (lower == StringDecoder.DecodeString(312694335)) { value = ImageFormat4.Fourth; return true; }
		if (lower == StringDecoder.DecodeString(312695277)) { value = ImageFormat4.Fifth; return true; }
		if (lower == StringDecoder.DecodeString(312695290)) { value = ImageFormat4.Sixth; return true; }
		if (lower == StringDecoder.DecodeString(312695238)) { value = ImageFormat4.Seventh; return true; }
		if (lower == StringDecoder.DecodeString(312695256)) { value = ImageFormat4.Eighth; return true; }
		if (lower == StringDecoder.DecodeString(312695172)) { value = ImageFormat4.Ninth; return true; }
		if (lower == StringDecoder.DecodeString(312695186)) { value = ImageFormat4.Tenth; return true; }
		if (lower == StringDecoder.DecodeString(312695203)) { value = ImageFormat4.Eleventh; return true; }
		if (lower == StringDecoder.DecodeString(312695221)) { value = ImageFormat4.Twelfth; return true; }
		// Unknown text throws ArgumentException with a message id different from the one Encode
		// uses, so this method either returns true or throws.
		throw new ArgumentException(StringDecoder.DecodeString(312694503));
	}
}
