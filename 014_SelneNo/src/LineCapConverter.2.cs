/*
 * Converts PenLineCap to LineCap and back for three pairs: Butt and Flat, Round and Round,
 * ProjectingSquare and Square.
 */
using System;
using System.Drawing.Drawing2D;

internal static class LineCapConverter
{
    public static LineCap ToLineCap(PenLineCap penLineCap)
    {
        switch (penLineCap)
        {
            case PenLineCap.Butt:
                return LineCap.Flat;
            case PenLineCap.Round:
                return LineCap.Round;
            case PenLineCap.ProjectingSquare:
                return LineCap.Square;
            default:
                throw new NotSupportedException(string.Format(StringTable.GetString(1522694807), penLineCap));
        }
    }

    public static PenLineCap ToCapStyle(LineCap lineCap)
    {
        switch (lineCap)
        {
            case LineCap.Flat:
                return PenLineCap.Butt;
            case LineCap.Round:
                return PenLineCap.Round;
            case LineCap.Square:
                return PenLineCap.ProjectingSquare;
            // Any other LineCap throws NotSupportedException with the value formatted into a
            // string-table message; ToLineCap does the same for unmatched PenLineCap values.
            default:
                throw new NotSupportedException(string.Format(StringTable.GetString(1522694807), lineCap));
        }
    }
}
