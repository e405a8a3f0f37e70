/*
 * Converts between the three cap styles in both directions: Butt and Flat, Round and Round,
 * ProjectingSquare and Square. Any other value throws NotSupportedException, so only these three
 * round-trip.
 */
using System.Drawing.Drawing2D;

internal static class LineCapConverter
{
    public static LineCap ToLineCap(LineCapStyle2 penLineCap)
    {
        switch (penLineCap)
        {
            case LineCapStyle2.Butt:
                return LineCap.Flat;
            case LineCapStyle2.Round:
                return LineCap.Round;
            case LineCapStyle2.ProjectingSquare:
                return LineCap.Square;
            default:
                throw new System.NotSupportedException(string.Format(StringDecoder.DecodeString(312943889), penLineCap));
        }
    }

    public static LineCapStyle2 FromLineCap(LineCap penLineCap)
    {
        switch (penLineCap)
        {
            case LineCap.Flat:
                return LineCapStyle2.Butt;
            case LineCap.Round:
                return LineCapStyle2.Round;
            case LineCap.Square:
                return LineCapStyle2.ProjectingSquare;
            // LineCap values outside the three above, such as the anchor and custom caps, end up
            // here.
            default:
                throw new System.NotSupportedException(string.Format(StringDecoder.DecodeString(312943889), penLineCap));
        }
    }
}
