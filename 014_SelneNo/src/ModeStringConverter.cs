/*
 * Maps the seven WarpStyle values to fixed strings and back. Encode picks a string with a switch,
 * and TryParse lower-cases its input and compares it with the same strings, so a value survives
 * the round trip only when its string is all lowercase. Both methods throw ArgumentException for
 * anything they do not know, so TryParse returns true or throws and never returns false.
 */
using System;

/// <summary>
/// Converts warp style values to and from strings.
/// </summary>
internal sealed class ModeStringConverter : ValueConverter<WarpStyle>
{
    /// <summary>
    /// Convert value to string.
    /// </summary>
    /// <param name="val">Value to convert.</param>
    /// <returns>Returns string representation.</returns>
    public override string Encode(WarpStyle val)
    {
        // The default branch catches values outside the seven named members, for example an
        // integer cast to WarpStyle.
        switch (val)
        {
            case WarpStyle.Off:
                return StringDecoder.DecodeString(312695121);
            case WarpStyle.Squeeze:
                return StringDecoder.DecodeString(312697077);
            case WarpStyle.Twist:
                return StringDecoder.DecodeString(312696962);
            case WarpStyle.Fisheye:
                return StringDecoder.DecodeString(312697007);
            case WarpStyle.Bubble:
                return StringDecoder.DecodeString(312697021);
            case WarpStyle.ArcLower:
                return StringDecoder.DecodeString(312696903);
            case WarpStyle.ArcUpper:
                return StringDecoder.DecodeString(312696914);
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    /// <summary>
    /// Try parse string.
    /// </summary>
    /// <param name="strVal">String to parse.</param>
    /// <param name="val">Value.</param>
    /// <returns>True if parsed.</returns>
    public override bool TryParse(string strVal, out WarpStyle val)
    {
        // Lower-casing makes the match case-insensitive; a null strVal throws
        // NullReferenceException here before any comparison.
        var lower = strVal.ToLower();
        if (lower == StringDecoder.DecodeString(312695121))
        {
            val = WarpStyle.Off;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697077))
        {
            val = WarpStyle.Squeeze;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696962))
        {
            val = WarpStyle.Twist;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697007))
        {
            val = WarpStyle.Fisheye;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697021))
        {
            val = WarpStyle.Bubble;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696903))
        {
            val = WarpStyle.ArcLower;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696914))
        {
            val = WarpStyle.ArcUpper;
            return true;
        }

        // Unmatched text throws instead of returning false, so callers cannot use the return value
        // to test whether a string is valid.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
