/*
 * Converts the two Switch2 byte-order values to and from text, using one decoded string per value
 * in both directions. Unknown values and unmatched input raise ArgumentException instead of
 * returning false.
 */
using System;

internal sealed class SwitchConverter : ValueConverter<Switch2>
{
	public override string Encode(Switch2 value)
	{
		switch (value)
		{
		case Switch2.LittleEndian:
			return StringDecoder.DecodeString(312700460);
		case Switch2.BigEndian:
			return StringDecoder.DecodeString(312700451);
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string value, out Switch2 result)
	{
		// Matching is done on the lowercased input.
		string lowered = value.ToLower();
		if (lowered == StringDecoder.DecodeString(312700460))
		{
			result = Switch2.LittleEndian;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312700451))
		{
			result = Switch2.BigEndian;
			return true;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}
