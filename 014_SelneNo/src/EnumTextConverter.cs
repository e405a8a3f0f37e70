/*
 * Converts DecorationSkipMode values to text and back through decoded string constants, with the
 * same constant used for a mode in both directions.
 */
using System;

internal sealed class EnumTextConverter : ValueConverter<DecorationSkipMode>
{
    public override string Encode(DecorationSkipMode data)
    {
        switch (data)
        {
            // The position of the default label does not affect matching, so only values outside
            // the six named modes reach this throw.
            default: throw new ArgumentException(StringDecoder.DecodeString(312690325));
            case DecorationSkipMode.None: return StringDecoder.DecodeString(312699787);
            case DecorationSkipMode.Objects: return StringDecoder.DecodeString(312699805);
            case DecorationSkipMode.Spaces: return StringDecoder.DecodeString(312699792);
            case DecorationSkipMode.Ink: return StringDecoder.DecodeString(312699815);
            case DecorationSkipMode.Edges: return StringDecoder.DecodeString(312699829);
            case DecorationSkipMode.BoxDecoration: return StringDecoder.DecodeString(312699713);
        }
    }

    public override bool TryParse(string text, out DecorationSkipMode attenuation)
    {
        // The input is lowercased with the current culture before it is compared, and a null text
        // throws a NullReferenceException on this line.
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312699787)) { attenuation = DecorationSkipMode.None; return true; }
        if (lower == StringDecoder.DecodeString(312699805)) { attenuation = DecorationSkipMode.Objects; return true; }
        if (lower == StringDecoder.DecodeString(312699792)) { attenuation = DecorationSkipMode.Spaces; return true; }
        if (lower == StringDecoder.DecodeString(312699815)) { attenuation = DecorationSkipMode.Ink; return true; }
        if (lower == StringDecoder.DecodeString(312699829)) { attenuation = DecorationSkipMode.Edges; return true; }
        if (lower == StringDecoder.DecodeString(312699713)) { attenuation = DecorationSkipMode.BoxDecoration; return true; }
        // When nothing matches, the method throws ArgumentException instead of returning false, so
        // a caller never gets a false result back.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
