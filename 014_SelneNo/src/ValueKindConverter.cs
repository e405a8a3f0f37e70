/*
 * Maps three ValueKind2 members to encoded text and back. TryParse lowercases its input and
 * compares it with the same three decoded strings that Encode returns.
 */
using System;

/// <summary>
/// Converts value kinds to and from their text form.
/// </summary>
internal sealed class ValueKindConverter : ValueConverter<ValueKind2>
{
    public override string Encode(ValueKind2 value)
    {
        switch (value)
        {
            case ValueKind2.Default:
                return StringDecoder.DecodeString(312695764);
            case ValueKind2.Primary:
                return StringDecoder.DecodeString(312700728);
            case ValueKind2.Secondary:
                return StringDecoder.DecodeString(312700619);
            // Any member other than the three listed raises ArgumentException.
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string text, out ValueKind2 value)
    {
        string lowered = text.ToLower();
        if (lowered == StringDecoder.DecodeString(312695764))
        {
            value = ValueKind2.Default;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312700728))
        {
            value = ValueKind2.Primary;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312700619))
        {
            value = ValueKind2.Secondary;
            return true;
        }

        // When nothing matches, this throws ArgumentException, so this TryParse either returns
        // true or throws and never returns false.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
