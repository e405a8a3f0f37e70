/*
 * Maps each of six ChannelOrder values to a decoded string and back. Encode and TryParse share the
 * same string ids, so every value round-trips, and an unknown enum value throws ArgumentException.
 */
using System;

internal sealed class ModeStringConverter3 : ValueConverter<ChannelOrder>
{
	public override string Encode(ChannelOrder value)
	{
		return value switch
		{
			ChannelOrder.Default => StringDecoder.DecodeString(312701356), 
			ChannelOrder.Bezier => StringDecoder.DecodeString(312701345), 
			ChannelOrder.Round => StringDecoder.DecodeString(312701362), 
			ChannelOrder.Miter => StringDecoder.DecodeString(312694573), 
			ChannelOrder.Square => StringDecoder.DecodeString(312701257), 
			ChannelOrder.Bevel => StringDecoder.DecodeString(312701276), 
			_ => throw new ArgumentException(StringDecoder.DecodeString(312690325)), 
		};
	}

	public override bool TryParse(string repr, out ChannelOrder value)
	{
		// The input is lowercased with the current culture before comparing. A null string throws
		// here, and an unmatched string throws ArgumentException, so TryParse only ever returns
		// true.
		string text = repr.ToLower();
		if (text == StringDecoder.DecodeString(312701356))
		{
			value = ChannelOrder.Default;
		}
		else if (text == StringDecoder.DecodeString(312701345))
		{
			value = ChannelOrder.Bezier;
		}
		else if (text == StringDecoder.DecodeString(312701362))
		{
			value = ChannelOrder.Round;
		}
		else if (text == StringDecoder.DecodeString(312694573))
		{
			value = ChannelOrder.Miter;
		}
		else if (text == StringDecoder.DecodeString(312701257))
		{
			value = ChannelOrder.Square;
		}
		else if (text == StringDecoder.DecodeString(312701276))
		{
			value = ChannelOrder.Bevel;
		}
		else
		{
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
		return true;
	}
}
