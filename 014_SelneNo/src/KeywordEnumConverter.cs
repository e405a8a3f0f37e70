/*
 * Maps the three KeywordKind values to and from decoded keyword strings. TryParse compares against
 * the same ids that Encode returns, so any Encode output parses back to its value.
 */
using System;
internal sealed class KeywordEnumConverter : ValueConverter<KeywordKind>
{
	public override string Encode(KeywordKind value)
	{
		switch (value)
		{
		case KeywordKind.First:
		{
			return StringDecoder.DecodeString(312695121);
		}
		case KeywordKind.Second:
		{
			return StringDecoder.DecodeString(312694818);
		}
		case KeywordKind.Third:
		{
			return StringDecoder.DecodeString(312694840);
		}
		default:
		{
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
		}
	}
	public override bool TryParse(string text, out KeywordKind value)
	{
		// Lowercases with the current culture before comparing; a null text throws here.
		string lowered = text.ToLower();
		if (lowered == StringDecoder.DecodeString(312695121))
		{
			value = KeywordKind.First;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312694818))
		{
			value = KeywordKind.Second;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312694840))
		{
			value = KeywordKind.Third;
			return true;
		}
		// TryParse never returns false: unmatched text throws the same exception that Encode uses
		// for an unknown value.
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}
}
