/*
 * Converts ToggleState to and from two decoded keywords. Encode maps Off and On, and TryParse
 * lower-cases the input with the current culture before comparing. Any other state or text throws
 * ArgumentException, so TryParse never returns false.
 */
using System;

internal sealed class ToggleConverter : ValueConverter<ToggleState>
{
    public override string Encode(ToggleState value)
    {
        if (value == ToggleState.Off)
        {
            return StringDecoder.DecodeString(312696496);
        }

        if (value == ToggleState.On)
        {
            return StringDecoder.DecodeString(312696509);
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string text, out ToggleState value)
    {
        string lowered = text.ToLower();
        if (lowered == StringDecoder.DecodeString(312696509))
        {
            value = ToggleState.On;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312696496))
        {
            value = ToggleState.Off;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
