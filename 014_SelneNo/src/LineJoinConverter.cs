/*
 * Translates between the library's LineJoinStyle and System.Drawing's LineJoin for Miter, Round
 * and Bevel, in both directions. Any other value, such as LineJoin.MiterClipped, throws
 * NotSupportedException with the value formatted into a message from the string table.
 */
using System;
using System.Drawing.Drawing2D;

internal static class LineJoinConverter
{
    public static LineJoin ToLineJoin(LineJoinStyle style)
    {
        switch (style)
        {
            case LineJoinStyle.Miter:
                return LineJoin.Miter;
            case LineJoinStyle.Round:
                return LineJoin.Round;
            case LineJoinStyle.Bevel:
                return LineJoin.Bevel;
            default:
                throw new NotSupportedException(string.Format(StringTable.GetString(1522693501), style));
        }
    }

    public static LineJoinStyle FromLineJoin(LineJoin lineJoin)
    {
        switch (lineJoin)
        {
            case LineJoin.Miter:
                return LineJoinStyle.Miter;
            case LineJoin.Round:
                return LineJoinStyle.Round;
            case LineJoin.Bevel:
                return LineJoinStyle.Bevel;
            default:
                throw new NotSupportedException(string.Format(StringTable.GetString(1522693501), lineJoin));
        }
    }
}
