/*
 * Maps each ElementKind2 constant to a text token obtained from StringDecoder, and maps such text
 * back to the constant. Encode picks the token for a value. TryParse lower-cases the input and
 * compares it with the same seven tokens in the same order. Both methods use the same decoded ids,
 * so a token changed in one must be changed in the other or round-tripping breaks.
 */
using System;

internal sealed class ElementKindConverter : ValueConverter<ElementKind2>
{
    public override string Encode(ElementKind2 value)
    {
        // Only the seven listed constants have a token; any other value, such as one cast from an
        // unlisted integer, falls through the switch to the exception.
        switch (value)
        {
            case ElementKind2.Unitless:
                return StringDecoder.DecodeString(312694298);
            case ElementKind2.Inches:
                return StringDecoder.DecodeString(312695084);
            case ElementKind2.Feet:
                return StringDecoder.DecodeString(312700896);
            case ElementKind2.Miles:
                return StringDecoder.DecodeString(312700913);
            case ElementKind2.Millimeters:
                return StringDecoder.DecodeString(312700827);
            case ElementKind2.Centimeters:
                return StringDecoder.DecodeString(312700839);
            case ElementKind2.Meters:
                return StringDecoder.DecodeString(312700852);
        }
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Converts a string to its equivalent enumerated constant.
    /// </summary>
    /// <param name="result">When this method returns, contains an out parameter that will hold the resulting enumerated field.</param>
    public override bool TryParse(string text, out ElementKind2 result)
    {
        // Matching ignores case only if the decoded tokens are themselves lower case. ToLower uses
        // the current culture, and a null text throws here before any comparison.
        var value = text.ToLower();
        if (value == StringDecoder.DecodeString(312694298))
        {
            result = ElementKind2.Unitless;
            return true;
        }
        if (value == StringDecoder.DecodeString(312695084))
        {
            result = ElementKind2.Inches;
            return true;
        }
        if (value == StringDecoder.DecodeString(312700896))
        {
            result = ElementKind2.Feet;
            return true;
        }
        if (value == StringDecoder.DecodeString(312700913))
        {
            result = ElementKind2.Miles;
            return true;
        }
        if (value == StringDecoder.DecodeString(312700827))
        {
            result = ElementKind2.Millimeters;
            return true;
        }
        if (value == StringDecoder.DecodeString(312700839))
        {
            result = ElementKind2.Centimeters;
            return true;
        }
        if (value == StringDecoder.DecodeString(312700852))
        {
            result = ElementKind2.Meters;
            return true;
        }
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
