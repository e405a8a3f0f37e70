/*
 * Abstract base that turns strings into struct values: subclasses supply Encode and TryParse,
 * Decode throws ArgumentException when TryParse fails, and the explicit IStringConverter members
 * box and unbox so that object-based callers reach the same logic.
 */
using System;

internal abstract class ValueConverter<TValue> : IStringEnumMapper<TValue>, IStringConverter where TValue : struct
{
	public TValue Decode(string text)
	{
		if (TryParse(text, out var enumValue))
		{
			return enumValue;
		}
		throw new ArgumentException(StringDecoder.DecodeString(312690325));
	}

	string IStringConverter.Encode(object value)
	{
		// Unboxing throws for null or for a value of another type.
		return Encode((TValue)value);
	}

	object IStringConverter.Decode(string text)
	{
		return Decode(text);
	}

	public abstract string Encode(TValue value);

	public abstract bool TryParse(string text, out TValue value);
}
