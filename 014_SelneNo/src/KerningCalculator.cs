/*
 * Computes a horizontal kerning value for two pieces of text: only the Xz plane measures text, Yz
 * and Xy yield 0, and any other plane kind throws PsdFormatException2.
 */
using SelneNo;

[Label]
internal sealed class KerningCalculator
{
    public static int ComputeKerning(LineStyleKind planeType, string leftText, string rightText, Font leftTextFont, Font rightTextFont)
    {
        switch (planeType)
        {
            case LineStyleKind.Xz:
                return MeasureKerning(leftText, rightText, leftTextFont, rightTextFont);
            case LineStyleKind.Yz:
                return 0;
            case LineStyleKind.Xy:
                return 0;
            default:
                throw new PsdFormatException2(StringTable.GetString(1522714094));
        }
    }

    private static int MeasureKerning(string leftText, string rightText, Font leftTextFont, Font rightTextFont)
    {
        // Returns −1 without measuring when the two fonts differ.
        if (!leftTextFont.Equals(rightTextFont))
        {
            return -1;
        }

        Rectangle leftBounds = ItemTrimmer.MeasureTextBounds(leftText, leftTextFont);
        Rectangle rightBounds = ItemTrimmer.MeasureTextBounds(rightText, rightTextFont);
        Rectangle combinedBounds = ItemTrimmer.MeasureTextBounds(rightText + leftText, rightTextFont);
        // Kerning is the sum of the separate widths minus the joined width; for example, left 40,
        // right 30 and joined 65 give −(65 − 70) = 5. The joined text is right followed by left.
        int kerning = -(combinedBounds.Width - (rightBounds.Width + leftBounds.Width));
        return kerning;
    }
}
