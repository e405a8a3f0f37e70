/*
 * Converts the three chm values Black, White and Gray to and from text, using the same decoded
 * strings in both directions; Encode throws ArgumentException for any other value.
 */
using System;
using System.Runtime.CompilerServices;
internal sealed class CodeTypeConverter : ValueConverter<chm>
{
	public override string Encode(chm value)
	{
		return value switch
		{
			chm.Black => StringDecoder.DecodeString(312695121), 
			chm.White => StringDecoder.DecodeString(312701423), 
			chm.Gray => StringDecoder.DecodeString(312701411), 
			_ => throw new ArgumentException(StringDecoder.DecodeString(312690325)), 
		};
	}

	public override bool TryParse(string text, out chm result)
	{
		// Matching is case-insensitive through current-culture ToLower, and an unknown word throws
		// ArgumentException rather than returning false.
		string lowered = text.ToLower();
		if (!(lowered == StringDecoder.DecodeString(312695121)))
		{
			if (lowered == StringDecoder.DecodeString(312701423))
			{
				result = chm.White;
				return true;
			}
			if (lowered == StringDecoder.DecodeString(312701411))
			{
				result = chm.Gray;
				return true;
			}
			throw new ArgumentException(StringDecoder.DecodeString(312694503));
		}
		result = chm.Black;
		return true;
	}
}
