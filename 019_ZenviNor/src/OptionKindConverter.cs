/*
 * Converts the four OptionKind figure-end values to lower-case names and back; parsing lower-cases
 * its input first, so matching ignores case.
 */
using System;

internal sealed class OptionKindConverter : EnumConverterBase<OptionKind>
{
    public override string Encode(OptionKind value)
    {
        switch (value)
        {
            case OptionKind.FigureEndOpen:
                return "figureendopen";
            case OptionKind.FigureEndClosed:
                return "figureendclosed";
            case OptionKind.FigureEndFillet:
                return "figureendfillet";
            case OptionKind.FigureEndSlant:
                return "figureendslant";
            default:
                // Values other than the four listed throw ArgumentException.
                throw (new ArgumentException("value"));
        }
    }

    public override bool TryParse(string text, out OptionKind result)
    {
        // text must not be null because ToLower is called on it directly.
        string lowered = text.ToLower();
        switch (lowered)
        {
            case "figureendopen":
                result = OptionKind.FigureEndOpen;
                return true;
            case "figureendclosed":
                result = OptionKind.FigureEndClosed;
                return true;
            case "figureendfillet":
                result = OptionKind.FigureEndFillet;
                return true;
            case "figureendslant":
                result = OptionKind.FigureEndSlant;
                return true;
            // An unrecognised name does not return false; it throws ArgumentException, so callers
            // must handle the exception rather than test the result.
            default:
                throw (new ArgumentException("value"));
        }
    }
}
