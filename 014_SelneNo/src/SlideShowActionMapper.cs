/*
 * Maps eight ObjectValue members to and from text for the EnumValueMapper table. ParseValue
 * compares the upper-cased input against one string per member in turn and returns the first
 * match. FormatValue picks the output string for each member through a switch, using decoder ids
 * that differ from the ones used for parsing.
 */
using System;

internal sealed class SlideShowActionMapper : EnumValueMapper {
    /// <summary>
    /// A null value throws at the upper-casing step, before any comparison.
    /// </summary>
    protected override Enum ParseValue(string value) {
        // Input is upper-cased with the invariant culture before comparing, so letter case in the
        // input does not matter.
        string upper = value.ToUpperInvariant();
        if (upper == StringDecoder.DecodeString(312809849))
            return ObjectValue.NoJump;
        if (upper == StringDecoder.DecodeString(312809738))
            return ObjectValue.NextPage;
        if (upper == StringDecoder.DecodeString(312809772))
            return ObjectValue.PreviousPage;
        if (upper == StringDecoder.DecodeString(312809787))
            return ObjectValue.FirstPage;
        if (upper == StringDecoder.DecodeString(312809757))
            return ObjectValue.LastPage;
        if (upper == StringDecoder.DecodeString(312809675))
            return ObjectValue.LastSlideViewed;
        if (upper == StringDecoder.DecodeString(312809685))
            return ObjectValue.EndShow;
        if (upper == StringDecoder.DecodeString(312809703))
            return ObjectValue.PageNum;

        // Input that matches none of the strings raises ArgumentException with no message.
        throw new ArgumentException();
    }

    protected override string FormatValue(Enum value) {
        switch ((ObjectValue)value) {
            case ObjectValue.NoJump:
                return StringDecoder.DecodeString(312809721);
            case ObjectValue.NextPage:
                return StringDecoder.DecodeString(312516546);
            case ObjectValue.PreviousPage:
                return StringDecoder.DecodeString(312516490);
            case ObjectValue.FirstPage:
                return StringDecoder.DecodeString(312515693);
            case ObjectValue.LastPage:
                return StringDecoder.DecodeString(312515606);
            case ObjectValue.LastSlideViewed:
                return StringDecoder.DecodeString(312809610);
            case ObjectValue.EndShow:
                return StringDecoder.DecodeString(312809620);
            case ObjectValue.PageNum:
                return StringDecoder.DecodeString(312809638);
        }

        // Any value outside the eight listed members, such as an undefined number, raises
        // ArgumentException.
        throw new ArgumentException();
    }
}
