/*
 * Maps each of the four OptionKind3 values to a fixed decoded string and back; Encode and TryParse
 * use the same four string ids and pair Fourth and Third the same way in both directions.
 */
using System;

internal sealed class ChannelNameConverter : ValueConverter<OptionKind3>
{
	public override string Encode(OptionKind3 value)
	{
		switch (value)
		{
			case OptionKind3.First:
				return StringDecoder.DecodeString(312700015);
			case OptionKind3.Second:
				return StringDecoder.DecodeString(312700002);
			case OptionKind3.Fourth:
				return StringDecoder.DecodeString(312694368);
			case OptionKind3.Third:
				return StringDecoder.DecodeString(312694391);
			default:
				throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string text, out OptionKind3 value)
	{
		// Only the input is lowercased, using the current culture, before the exact comparisons,
		// and null text throws at this call. Text that matches no name throws ArgumentException,
		// so the method either returns true or throws.
		var lower = text.ToLower();
		if (lower == StringDecoder.DecodeString(312700015)) { value = OptionKind3.First; return true; }
		if (lower == StringDecoder.DecodeString(312700002)) { value = OptionKind3.Second; return true; }
		if (lower == StringDecoder.DecodeString(312694368)) { value = OptionKind3.Fourth; return true; }
		if (lower == StringDecoder.DecodeString(312694391)) { value = OptionKind3.Third; return true; }
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}
