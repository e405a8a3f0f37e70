/*
 * Maps AnchorPosition values to strings and back. ParseValue upper-cases the input and compares it
 * with five decoded strings, returning the matching position. FormatValue switches on the position
 * and returns a decoded string for it. Both methods throw ArgumentException when nothing matches.
 */
using System;
using System.Linq;

/// <summary>Converts anchor position values to and from strings.</summary>
internal sealed class BorderAlignmentConverter : EnumValueMapper
{
    /// <summary>Get Enum from string.</summary>
    /// <param name="val">The value.</param>
    /// <returns>An enumerated type value.</returns>
    protected override Enum ParseValue(string val)
    {
        // A null val throws here. The match ignores case only if the decoded constants are
        // themselves upper case.
        string upper = val.ToUpper();
        if (upper == StringDecoder.DecodeString(312809656))
            return AnchorPosition.Center;
        if (upper == StringDecoder.DecodeString(312809549))
            return AnchorPosition.Inset;
        if (upper == StringDecoder.DecodeString(312809537))
            return AnchorPosition.Outset;
        if (upper == StringDecoder.DecodeString(312809554))
            return AnchorPosition.Left;
        if (upper == StringDecoder.DecodeString(312809577))
            return AnchorPosition.Right;
        // Reached when none of the five comparisons matched; the exception carries no message.
        throw new ArgumentException();
    }

    /// <summary>Enum to string.</summary>
    /// <param name="val">The value.</param>
    /// <returns>String contained in enum.</returns>
    protected override string FormatValue(Enum val)
    {

        // Unboxing throws InvalidCastException if val is an enum of some other type.
        switch ((AnchorPosition)val)
        {
            case AnchorPosition.Center:
                return StringDecoder.DecodeString(312809597);
            case AnchorPosition.Inset:
                return StringDecoder.DecodeString(312809486);
            case AnchorPosition.Outset:
                return StringDecoder.DecodeString(312809474);
            case AnchorPosition.Left:
                return StringDecoder.DecodeString(312971116);
            case AnchorPosition.Right:
                return StringDecoder.DecodeString(312887697);
            default:
                // Any AnchorPosition value outside the five listed cases ends here.
                throw new ArgumentException();
        }
    }
}
