/*
 * Maps each of five fe values to a string from StringDecoder and back. TryParse lowercases its
 * input and compares it with the same strings Encode returns.
 */
using System;

internal sealed class DisposalTypeConverter : ValueConverter<fe>
{
	public override string Encode(fe value)
	{
		switch (value)
		{
		case fe.Unspecified:
			return StringDecoder.DecodeString(312695084);
		case fe.DoNotDispose:
			return StringDecoder.DecodeString(312700137);
		case fe.RestoreBackground:
			return StringDecoder.DecodeString(312700153);
		case fe.RevertToPrevious:
			return StringDecoder.DecodeString(312700040);
		case fe.ToBePrevious:
			return StringDecoder.DecodeString(312700055);
		default:
			// Any value outside the five listed cases throws instead of falling back to a string.
			throw new ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	public override bool TryParse(string valueString, out fe value)
	{
		// ToLower uses the current culture, and a null valueString throws NullReferenceException
		// here.
		string lower = valueString.ToLower();
		if (lower == StringDecoder.DecodeString(312695084))
		{
			value = fe.Unspecified;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312700137))
		{
			value = fe.DoNotDispose;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312700153))
		{
			value = fe.RestoreBackground;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312700040))
		{
			value = fe.RevertToPrevious;
			return true;
		}
		if (lower == StringDecoder.DecodeString(312700055))
		{
			value = fe.ToBePrevious;
			return true;
		}
		// Text that matches no case throws ArgumentException, so the method never returns false.
		throw new ArgumentException(StringDecoder.DecodeString(312694503));
	}
}
