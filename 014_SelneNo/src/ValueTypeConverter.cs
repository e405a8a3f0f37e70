/*
 * Converts the four evz values Reserved, Default, Flat and Sketch to and from text, using the same
 * decoded strings in both directions; Encode throws ArgumentException for any other value.
 */
using System;
using System.Runtime.CompilerServices;
internal sealed class ValueTypeConverter : ValueConverter<evz>
{
	public override string Encode(evz value)
	{
		return value switch
		{
			evz.Reserved => StringDecoder.DecodeString(312695798), 
			evz.Default => StringDecoder.DecodeString(312699765), 
			evz.Flat => StringDecoder.DecodeString(312699652), 
			evz.Sketch => StringDecoder.DecodeString(312699671), 
			_ => throw new ArgumentException(StringDecoder.DecodeString(312690325)), 
		};
	}

	public override bool TryParse(string text, out evz result)
	{
		// Lower-casing with the current culture makes matching case-insensitive. Null text throws
		// here, and an unknown word throws ArgumentException instead of returning false.
		string lowered = text.ToLower();
		if (!(lowered == StringDecoder.DecodeString(312695798)))
		{
			if (lowered == StringDecoder.DecodeString(312699765))
			{
				result = evz.Default;
				return true;
			}
			if (lowered == StringDecoder.DecodeString(312699652))
			{
				result = evz.Flat;
				return true;
			}
			if (lowered == StringDecoder.DecodeString(312699671))
			{
				result = evz.Sketch;
				return true;
			}
			throw new ArgumentException(StringDecoder.DecodeString(312694503));
		}
		result = evz.Reserved;
		return true;
	}
}
