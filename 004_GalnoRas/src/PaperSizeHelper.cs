/*
 * Maps pen styles to small numeric codes, converts float drawing values to 16-bit integers, and
 * matches a page size against a static table of paper sizes built through UnitConverter5. The
 * static constructor fills that table, indexed by PaperSize2 value, together with a 2 mm tolerance
 * before any lookup runs. FindPaperSize returns the first index whose size matches.
 */
using System;
using System.Drawing;

internal sealed class PaperSizeHelper
{
    private static readonly Size[] paperSizes;
    private static readonly int tolerance;

    static PaperSizeHelper()
    {
        tolerance = UnitConverter5.MillimetersToTwips(2d);

        // Slot 19 is left unassigned and is skipped by FindPaperSize.
        paperSizes = new Size[EnumHelper2.GetEffectiveArrayLength(PaperSize2.LetterPaper.GetType(), 20)];
        paperSizes[0] = UnitConverter5.InchSizeToTwips(8.5, 11d);
        paperSizes[1] = UnitConverter5.InchSizeToTwips(8.5, 14d);
        paperSizes[2] = UnitConverter5.MillimeterSizeToTwips(210d, 297d);
        paperSizes[3] = UnitConverter5.InchSizeToTwips(7.25, 10.5);
        paperSizes[4] = UnitConverter5.InchSizeToTwips(17d, 11d);
        paperSizes[5] = UnitConverter5.MillimeterSizeToTwips(297d, 420d);
        paperSizes[6] = UnitConverter5.InchSizeToTwips(4.1, 9.5);
        paperSizes[7] = UnitConverter5.InchSizeToTwips(3.875, 7.5);
        paperSizes[8] = UnitConverter5.MillimeterSizeToTwips(162d, 229d);
        paperSizes[9] = UnitConverter5.MillimeterSizeToTwips(110d, 220d);
        paperSizes[10] = UnitConverter5.MillimeterSizeToTwips(257d, 364d);
        paperSizes[11] = UnitConverter5.MillimeterSizeToTwips(182d, 257d);
        paperSizes[12] = UnitConverter5.MillimeterSizeToTwips(176d, 250d);
        paperSizes[14] = UnitConverter5.MillimeterSizeToTwips(100d, 148d);
        paperSizes[15] = UnitConverter5.MillimeterSizeToTwips(200d, 148d);
        paperSizes[16] = UnitConverter5.MillimeterSizeToTwips(148d, 210d);
        paperSizes[17] = UnitConverter5.MillimeterSizeToTwips(105d, 148d);
        paperSizes[18] = UnitConverter5.MillimeterSizeToTwips(128d, 182d);
    }

    internal static ushort ToUnsignedShort(float value)
    {
        // Convert.ToUInt16 rounds to the nearest integer with ties to even, so 2.5 becomes 2 and
        // 3.5 becomes 4, and it throws OverflowException outside 0 to 65535.
        return System.Convert.ToUInt16(value);
    }

    internal static short[] ToShortPair(PointF point)
    {
        // Each coordinate is rounded the same way and must lie within the Int16 range.
        return new[] { Convert.ToInt16(point.X), Convert.ToInt16(point.Y) };
    }

    internal static byte GetLineCapCode(Pen2 pen)
    {
        // Only StartCap is read. Flat and the anchor caps other than Round and Square map to 0,
        // and any cap not listed falls to 2 along with Square.
        switch (pen.StartCap)
        {
            case System.Drawing.Drawing2D.LineCap.Flat:
            case System.Drawing.Drawing2D.LineCap.NoAnchor:
            case System.Drawing.Drawing2D.LineCap.DiamondAnchor:
            case System.Drawing.Drawing2D.LineCap.ArrowAnchor:
            case System.Drawing.Drawing2D.LineCap.AnchorMask:
            case System.Drawing.Drawing2D.LineCap.Custom:
                return 0x00;
            case System.Drawing.Drawing2D.LineCap.Round:
            case System.Drawing.Drawing2D.LineCap.RoundAnchor:
                return 0x01;
            case System.Drawing.Drawing2D.LineCap.Square:
            case System.Drawing.Drawing2D.LineCap.SquareAnchor:
            default:
                return 0x02;
            case System.Drawing.Drawing2D.LineCap.Triangle:
                return 0x03;
        }
    }

    internal static byte GetLineJoinCode(Pen2 pen)
    {
        // Miter and MiterClipped share code 0; any join not listed maps to 3.
        switch (pen.LineJoin)
        {
            case System.Drawing.Drawing2D.LineJoin.Miter:
            case System.Drawing.Drawing2D.LineJoin.MiterClipped:
                return 0x00;
            case System.Drawing.Drawing2D.LineJoin.Round:
                return 0x01;
            case System.Drawing.Drawing2D.LineJoin.Bevel:
                return 0x02;
            default:
                return 0x03;
        }
    }

    internal static ushort[] GetDashArray(Pen2 pen)
    {
        int count = pen.DashPattern.Length;
        // An odd number of dash entries is padded to an even count with a trailing 0, so {3, 1, 2}
        // becomes {3, 1, 2, 0}; an empty pattern gives an empty array.
        int size = count % 2 == 1 ? count + 1 : count;
        ushort[] data = new ushort[size];

        for (int t = 0; t < count; t++)
        {
            data[t] = ToUnsignedShort(pen.DashPattern[t]);
        }

        if (count != size)
        {
            data[count] = ((ushort)(0));
        }

        return data;
    }

    internal static PaperSize2 FindPaperSize(int width, int height, bool landscape)
    {
        int recCount = paperSizes.Length;

        for (int i = 0; i < recCount; i++)
        {
            if (i != 19)
            {
                Size paper = paperSizes[i];
                // The first slot within tolerance wins, with landscape passed through to
                // GeometryHelpers.AreSizesEqual; the loop index is cast back to PaperSize2, so
                // slot positions must match the enum values.
                if (GeometryHelpers.AreSizesEqual(new SizeF(paper.Width, paper.Height), new SizeF(width, height), landscape, tolerance))
                {
                    return (PaperSize2)i;
                }
            }
        }

        return PaperSize2.Unknown;
    }
}
