/*
 * Converts ParseMode values to and from text, using the same four decoded strings in both
 * directions.
 */
using System;

#pragma warning disable

internal sealed class ModeStringConverter4 : ValueConverter<ParseMode>
{
    public override string Encode(ParseMode val)
    {
        switch (val)
        {
            case ParseMode.Color: return StringDecoder.DecodeString(312694343);
            case ParseMode.BetterColor: return StringDecoder.DecodeString(312695798);
            case ParseMode.Good: return StringDecoder.DecodeString(312695691);
            case ParseMode.Better: return StringDecoder.DecodeString(312695711);
            default:
                throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }
    public override bool TryParse(string val, out ParseMode resVal)
    {
        // Input is lowercased before each comparison, so Encode's output parses back only if those
        // decoded strings have no upper-case letters. A null val throws here.
        string lower = val.ToLower(); // ignore case
        if (lower == StringDecoder.DecodeString(312694343)) { resVal = ParseMode.Color; return true; }
        if (lower == StringDecoder.DecodeString(312695798)) { resVal = ParseMode.BetterColor; return true; }
        if (lower == StringDecoder.DecodeString(312695691)) { resVal = ParseMode.Good; return true; }
        if (lower == StringDecoder.DecodeString(312695711)) { resVal = ParseMode.Better; return true; }
        // Input that matches no string throws ArgumentException instead of returning false.
        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
