/*
 * Turns drawing values into small integer forms. It rounds floats to 16-bit integers, maps line
 * caps and joins to codes, pads dash arrays to even length, and looks up paper sizes. The static
 * constructor fills PaperSizes, indexed by kby value, before any member runs. FindPaperSize then
 * scans that table for a requested width and height within Tolerance.
 */
using System;
using System.Drawing;

internal static class DrawingConverter
{
    static DrawingConverter()
    {
        Tolerance = PointConverter.dosf(2D);
        // The length comes from EnumLength.czko for kby, with 20 passed. FindPaperSize reads each
        // index as a kby value. Entries are built with either dosl or dosg, and index 13 is never
        // assigned, so it keeps the default empty Size.
        PaperSizes = new Size[EnumLength.czko(kby.LetterPaper.GetType(), 20)];
        PaperSizes[0] = PointConverter.dosl(8.5D, 11D);
        PaperSizes[1] = PointConverter.dosl(8.5D, 14.0D);
        PaperSizes[2] = PointConverter.dosg(210.0D, 297.0D);
        PaperSizes[3] = PointConverter.dosl(7.25D, 10.5D);
        PaperSizes[4] = PointConverter.dosl(17D, 11.0D);
        PaperSizes[5] = PointConverter.dosg(297.0D, 420.0D);
        PaperSizes[6] = PointConverter.dosl(4.1D, 9.5D);
        PaperSizes[7] = PointConverter.dosl(3.875D, 7.5D);
        PaperSizes[8] = PointConverter.dosg(162.0D, 229.0D);
        PaperSizes[9] = PointConverter.dosg(110.0D, 220.0D);
        PaperSizes[10] = PointConverter.dosg(257.0D, 364.0D);
        PaperSizes[11] = PointConverter.dosg(182.0D, 257.0D);
        PaperSizes[12] = PointConverter.dosg(176.0D, 250.0D);
        PaperSizes[14] = PointConverter.dosg(100.0D, 148.0D);
        PaperSizes[15] = PointConverter.dosg(200.0D, 148.0D);
        PaperSizes[16] = PointConverter.dosg(148.0D, 210.0D);
        PaperSizes[17] = PointConverter.dosg(105.0D, 148.0D);
        PaperSizes[18] = PointConverter.dosg(128.0D, 182.0D);
    }

    /// <summary>
    /// Convert.ToUInt16 rounds to the nearest integer, with halves going to even (2.5 gives 2, 3.5
    /// gives 4). It throws OverflowException outside 0 to 65535.
    /// </summary>
    internal static ushort ToUInt16(float value)
    {
        return Convert.ToUInt16(value);
    }

    internal static short[] ToInt16Pair(PointF point)
    {
        // Each coordinate is rounded the same way, with OverflowException outside the short range.
        return new short[] { Convert.ToInt16(point.X), Convert.ToInt16(point.Y) };
    }

    internal static byte GetCapCode(StrokeStyle style)
    {
        byte code;
        switch (style.eiak())
        {
            case System.Drawing.Drawing2D.LineCap.Flat:
            case System.Drawing.Drawing2D.LineCap.NoAnchor:
            case System.Drawing.Drawing2D.LineCap.DiamondAnchor:
            case System.Drawing.Drawing2D.LineCap.ArrowAnchor:
            case System.Drawing.Drawing2D.LineCap.AnchorMask:
            case System.Drawing.Drawing2D.LineCap.Custom:
                code = 0;
                break;
            case System.Drawing.Drawing2D.LineCap.Round:
            case System.Drawing.Drawing2D.LineCap.RoundAnchor:
                code = 1;
                break;
            case System.Drawing.Drawing2D.LineCap.Square:
            case System.Drawing.Drawing2D.LineCap.SquareAnchor:
                code = 2;
                break;
            case System.Drawing.Drawing2D.LineCap.Triangle:
                code = 3;
                break;
            // Cap values not listed fall back to 2, the same code as square.
            default:
                code = 2;
                break;
        }
        return code;
    }

    internal static byte GetJoinCode(StrokeStyle style)
    {
        byte code;
        switch (style.eial())
        {
            case System.Drawing.Drawing2D.LineJoin.Round:

                code = 1;
                break;
            case System.Drawing.Drawing2D.LineJoin.Bevel:

                code = 2;
                break;
            case System.Drawing.Drawing2D.LineJoin.Miter:
            case System.Drawing.Drawing2D.LineJoin.MiterClipped:

                code = 0;
                break;
            // All four LineJoin members are listed above, so 3 comes only from a value outside the
            // enum.
            default:

                code = 3;
                break;
        }
        return code;
    }

    internal static ushort[] GetDashPattern(StrokeStyle style)
    {
        int count;
        count = style.eias().Length;
        int paddedCount;
        // An odd-length pattern gets one extra entry of 0, so the result always has even length.
        // For example, 3, 1, 2 becomes 3, 1, 2, 0.
        paddedCount = count % 2 == 1 ? count + 1 : count;
        ushort[] pattern;
        pattern = new ushort[paddedCount];
        for (int i = 0; i < count; i++)
        {
            pattern[i] = ToUInt16(style.eias()[i]);
        }

        if (count != paddedCount)
        {
            pattern[count] = 0;
        }
        return pattern;
    }

    internal static kby FindPaperSize(int width, int height, bool allowRotation)
    {
        // The first match wins. Sizes are compared by GeometryUtil.bplv within Tolerance, with
        // allowRotation passed through, and index 19 is skipped. The index is cast straight to
        // kby, so the array order must follow the enum.
        for (int index = 0; index < PaperSizes.Length; index++)
        {
            if (index != 19)
            {
                Size size;
                size = PaperSizes[index];
                if (GeometryUtil.bplv(new SizeF(size.Width, size.Height), new SizeF(width, height), allowRotation, Tolerance))
                {
                    return (kby)index;
                }
            }
        }
        return kby.Unknown;
    }

    private static readonly Size[] PaperSizes;
    private static readonly int Tolerance;
}
