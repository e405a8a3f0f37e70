/*
 * Combines source, destination and pattern colors pixel by pixel, and adds a few geometry and
 * image-copy helpers. Or, And and Not work on the red, green and blue channels bitwise. When an
 * operand is a ColorWithFlags, they also apply flag and brightness rules that can produce a
 * transparent or white color. Nand and Xor are built only from those three. ApplyRasterOperation
 * maps each RasterOperation value to a nested expression over them. CombineImages locks three
 * images, runs that expression on every 32-bit pixel and writes the results back into the
 * destination image.
 */
using System;

/// <summary>
/// Represents Raster Operation functions
/// </summary>
internal sealed class RasterOperations
{
    /// <summary>
    /// Special color for Not. An input equal to it becomes transparent. A flagged input whose
    /// ToColor() transparency reads 0 is mapped to this same field.
    /// </summary>
    private static Color32 Black = new Color32(242, 244, 243);

    /// <summary>
    /// ORs the channels of a and b. When neither or both operands are flagged, the result follows
    /// directly from that. When exactly one is flagged, its flags decide whether the other
    /// operand's brightness is tested.
    /// </summary>
    internal static Color32 Or(Color32 a, Color32 b)
    {
        // The channels are combined bitwise first, for example 0x0F | 0x3C = 0x3F. Every
        // non-transparent result below is built from these three values.
        byte red = (byte)(a.GetRed() | b.GetRed());
        byte green = (byte)(a.GetGreen() | b.GetGreen());
        byte blue = (byte)(a.GetBlue() | b.GetBlue());

        // Which operand, if any, is a ColorWithFlags picks the branch. A pair of plain Color32
        // values falls through to the last return.
        if (a is ColorWithFlags)
        {
            // Only when both operands are flagged does the result stay flagged. In that case the
            // flag bytes are ORed as well.
            if (b is ColorWithFlags)
                return new ColorWithFlags((byte)((a as ColorWithFlags).GetFlags() | (b as ColorWithFlags).GetFlags()), red, green, blue);
            // A flagged a with flags 0 makes the result depend on b's brightness. With nonzero
            // flags, the flags are dropped and a plain ORed Color32 is returned.
            if ((a as ColorWithFlags).GetFlags() == 0)
            {
                // This is the integer mean of b's channels. For (200, 200, 200) the mean is 200 >
                // 128, so the ORed color is kept. For (100, 100, 100) the mean is 100, which gives
                // a transparent ColorWithFlags. A mean of exactly 128 also counts as dark.
                byte tmp = (byte)(((b.GetRed() + b.GetGreen() + b.GetBlue()) / 3) > 128 ? 255 : 0);
                return tmp == 0 ? new ColorWithFlags(Color2.Transparent) : new Color32(red, green, blue);
            }
            return new Color32(red, green, blue);
        }
        else if (b is ColorWithFlags)
        {
            // This mirrors the branch above with the roles swapped: b carries the flags and a
            // supplies the brightness test.
            if ((b as ColorWithFlags).GetFlags() == 0)
            {
                byte tmp = (byte)(((a.GetRed() + a.GetGreen() + a.GetBlue()) / 3) > 128 ? 255 : 0);
                return tmp == 0 ? new ColorWithFlags(Color2.Transparent) : new Color32(red, green, blue);
            }
            return new Color32(red, green, blue);
        }

        // Two plain Color32 operands give a plain bitwise OR with no transparency check.
        return new Color32(red, green, blue);
    }

    /// <summary>
    /// Uses the same structure as Or, but combines the channels with &amp; and uses a different
    /// brightness threshold when one flagged operand has flags 0.
    /// </summary>
    internal static Color32 And(Color32 a, Color32 b)
    {
        // For example, 0x0F & 0x3C = 0x0C. The non-transparent results below all reuse these
        // channels.
        byte red = (byte)(a.GetRed() & b.GetRed());
        byte green = (byte)(a.GetGreen() & b.GetGreen());
        byte blue = (byte)(a.GetBlue() & b.GetBlue());

        if (a is ColorWithFlags)
        {
            // When both operands are flagged, the flag bytes are ANDed, so a flag bit survives
            // only if both operands set it.
            if (b is ColorWithFlags)
                return new ColorWithFlags((byte)((a as ColorWithFlags).GetFlags() & (b as ColorWithFlags).GetFlags()), red, green, blue);
            if ((a as ColorWithFlags).GetFlags() == 0)
            {
                // Division binds before subtraction, so this is 255 minus the integer mean. It
                // reaches 0 only when the mean is 255. For (255, 255, 255), 765/3 = 255, so the
                // result is transparent. For (254, 255, 255), 764/3 = 254, leaving 1 > 0, so the
                // ANDed color is kept.
                byte tmp = (byte)(((255 - (b.GetRed() + b.GetGreen() + b.GetBlue()) / 3)) > 0 ? 255 : 0);
                return tmp == 0 ? new ColorWithFlags(Color2.Transparent) : new Color32(red, green, blue);
            }
            // A flagged a with nonzero flags loses its flags here.
            return new Color32(red, green, blue);
        }
        else if (b is ColorWithFlags)
        {
            // This is the same test with a flagged b whose flags are 0; a supplies the mean.
            if ((b as ColorWithFlags).GetFlags() == 0)
            {
                byte tmp = (byte)(((255 - (a.GetRed() + a.GetGreen() + a.GetBlue()) / 3)) > 0 ? 255 : 0);
                return tmp == 0 ? new ColorWithFlags(Color2.Transparent) : new Color32(red, green, blue);
            }
            return new Color32(red, green, blue);
        }

        // Two plain operands give a plain bitwise AND.
        return new Color32(red, green, blue);
    }

    /// <summary>
    /// This is the negation of And, so the branches of both And and Not apply. An intermediate that
    /// is transparent, or equal to Black, reaches Not's special cases.
    /// </summary>
    internal static Color32 Nand(Color32 a, Color32 b)
    {
        Color32 c1 = a;

        Color32 c2 = b;
        // And runs first. Its result, which may already be transparent or flagged, decides which
        // branch of Not is taken.
        Color32 c3 = Not(And(c1, c2));
        return c3;
    }

    /// <summary>
    /// Builds exclusive OR from four Nand calls instead of using ^ on the channels. For plain
    /// colors with every channel 15 and 60: Nand(a, b) = ~(15&amp;60) = 243, c1 = ~(15&amp;243) =
    /// 252, c2 = ~(60&amp;243) = 207, and c3 = ~(252&amp;207) = 51, which equals 15^60. With
    /// flagged inputs, every stage passes through the flag and transparency branches of And and
    /// Not.
    /// </summary>
    internal static Color32 Xor(Color32 a, Color32 b)
    {
        // Nand(a, b) is evaluated again for c2 rather than reused, so each Xor costs four And and
        // four Not calls.
        Color32 c1 = Nand(a, Nand(a, b));
        Color32 c2 = Nand(b, Nand(a, b));
        // The final Nand of the two halves gives the result.
        Color32 c3 = Nand(c1, c2);

        return c3;
    }

    /// <summary>
    /// Inverts a color. The equality check, the flag tests and the brightness test are applied in
    /// that order.
    /// </summary>
    internal static Color32 Not(Color32 a)
    {
        // This is checked before anything else. An input equal to Black becomes a transparent
        // ColorWithFlags whatever its type or flags.
        if (a.Equals(Black))
            return new ColorWithFlags(Color2.Transparent);

        // This is a per-channel complement, so 50 becomes 205. The cast keeps the low eight bits
        // of the int that ~ produces.
        byte red = (byte)~a.GetRed();
        byte green = (byte)~a.GetGreen();
        byte blue = (byte)~a.GetBlue();

        if (a is ColorWithFlags)
        {
            // A flagged color whose ToColor() transparency reads 0 returns the Black field itself,
            // not an inverted color.
            if (a.ToColor().GetTransparency() == 0)
                return Black;
            // Nonzero flags keep the inverted color only when it is bright enough. Flags of 0 take
            // the else branch.
            if ((a as ColorWithFlags).GetFlags() != 0)
            {
                // Takes the mean of the inverted channels scaled to 0..1, then scales it back to
                // 0..255 and truncates it to a byte. Input (50, 50, 50) inverts to 205s, and 205 >
                // 128 gives an opaque inverted Color32. Input (200, 200, 200) inverts to 55s and
                // becomes transparent.
                float rgb = ((red + green + blue) / 3f) / 255f;
                return (byte)(255f * rgb) > 128 ? new Color32(red, green, blue) : new ColorWithFlags(Color2.Transparent);
            }
            else
            {
                // Flags of 0 ignore the inverted channels and return white as a plain Color32.
                return new Color32(Color2.GetWhite());
            }
        }

        // A plain Color32 input is simply inverted per channel.
        return new Color32(red, green, blue);
    }
    
    /// <summary>
    /// Performs raster operations
    /// </summary>
    /// <param name="a">Source pixel color</param>
    /// <param name="b">Destination pixel color</param>
    /// <param name="c">Pattern pixel color</param>
    /// <param name="rasterOperation">Raster operation</param>
    internal static Color32 ApplyRasterOperation(Color32 a, Color32 b, Color32 c, RasterOperation rasterOperation)
    {
        // Starting from b means any value without a case below returns the destination color
        // unchanged. Here a is the source, b the destination and c the pattern. Each case nests
        // calls to Or, And, Not and Xor, so their flag and transparency rules apply at every level
        // of nesting, not only at the top.
        Color32 result = b;
        // There is no default case, so unmatched values keep the initial b.
        switch (rasterOperation)
        {
            // BLACKNESS and WHITENESS ignore all inputs and return a new ColorWithFlags built from
            // a fixed color. SRCCOPY, D and PATCOPY instead return one of the input objects
            // itself.
            case RasterOperation.BLACKNESS:
                result = new ColorWithFlags(Color2.GetBlack());
                break;
            // The innermost call runs first. Here c and a are ORed, that result is ORed with b,
            // and the whole is inverted.
            case RasterOperation.DPSOON:
                result = Not(Or(b, Or(c, a)));
                break;
            case RasterOperation.DPSONA:
                result = And(b, Not(Or(c, a)));
                break;
            case RasterOperation.PSON:
                result = Not(Or(c, a));
                break;
            case RasterOperation.SDPONA:
                // The pattern and destination are ORed and inverted, then ANDed with the source.
                // If the inverted value is transparent, And's flag branches apply.
                result = And(a, Not(Or(b, c)));
                break;
            case RasterOperation.DPON:
                result = Not(Or(b, c));
                break;
            case RasterOperation.PDSXNON:
                result = Not(Or(c, Not(Xor(b, a))));
                break;
            case RasterOperation.PDSAON:
                result = Not(Or(c, And(b, a)));
                break;
            case RasterOperation.SDPNAA:
                // Not(c) runs first. The destination and then the source are ANDed with it.
                result = And(a, And(b, Not(c)));
                break;
            case RasterOperation.PDSXON:
                result = Not(Or(c, Xor(b, a)));
                break;
            case RasterOperation.DPNA:
                result = And(b, Not(c));
                break;
            case RasterOperation.PSDNAON:
                result = Not(Or(c, And(a, Not(b))));
                break;
            case RasterOperation.SPNA:
                result = And(a, Not(c));
                break;
            case RasterOperation.PDSNAON:
                result = Not(Or(And(Not(a), b), c));
                break;
            case RasterOperation.PDSONON:
                result = Not(Or(Not(Or(b, a)), c));
                break;
            case RasterOperation.PN:
                result = Not(c);
                break;
            case RasterOperation.PDSONA:
                result = And(Not(Or(b, a)), c);
                break;
            // Only source and destination are used; the pattern c is ignored.
            case RasterOperation.NOTSRCERASE:
                result = Not(Or(a, b));
                break;
            case RasterOperation.SDPXNON:
                result = Not(Or(Not(Xor(c, b)), a));
                break;
            case RasterOperation.SDPAON:
                result = Not(Or(And(c, b), a));
                break;
            case RasterOperation.DPSXNON:
                result = Not(Or(Not(Xor(a, c)), b));
                break;
            case RasterOperation.DPSAON:
                result = Not(Or(And(a, c), b));
                break;
            // Each Xor here expands to four Nand calls. This case therefore runs many And and Not
            // calls per pixel, and each of them may apply the transparency rules.
            case RasterOperation.PSDPSANAXX:
                result = Xor(Xor(And(Not(And(a, c)), b), a), c);
                break;
            case RasterOperation.SSPXDSXAXN:
                result = Not(Xor(And(Xor(a, b), Xor(c, a)), a));
                break;
            case RasterOperation.SPXPDXA:
                result = And(Xor(b, c), Xor(c, a));
                break;
            case RasterOperation.SDPSANAXN:
                result = Not(Xor(And(Not(And(a, c)), b), a));
                break;
            case RasterOperation.PDSPAOX:
                result = Xor(Or(And(c, a), b), c);
                break;
            case RasterOperation.SDPSXAXN:
                result = Not(Xor(And(Xor(a, c), b), a));
                break;
            case RasterOperation.PSDPAOX:
                result = Xor(Or(And(c, b), a), c);
                break;
            case RasterOperation.DSPDXAXN:
                result = Not(Xor(And(Xor(b, c), a), b));
                break;
            case RasterOperation.PDSOX:
                result = Xor(Or(a, b), c);
                break;
            case RasterOperation.PDSOAN:
                result = Not(And(Or(a, b), c));
                break;
            case RasterOperation.DPSNAA:
                result = And(And(Not(a), c), b);
                break;
            case RasterOperation.SDPXON:
                result = Not(Or(Xor(c, b), a));
                break;
            case RasterOperation.DSNA:
                // The inverted source is ANDed with the destination, and the pattern is ignored.
                result = And(Not(a), b);
                break;
            case RasterOperation.SPDNAON:
                result = Not(Or(And(Not(b), c), a));
                break;
            case RasterOperation.SPXDSXA:
                result = And(Xor(a, b), Xor(c, a));
                break;
            case RasterOperation.PDSPANAXN:
                result = Not(Xor(And(Not(And(c, a)), b), c));
                break;
            case RasterOperation.SDPSAOX:
                result = Xor(Or(And(a, c), b), a);
                break;
            case RasterOperation.SDPSXNOX:
                result = Xor(Or(Not(Xor(a, c)), b), a);
                break;
            case RasterOperation.DPSXA:
                result = And(Xor(a, c), b);
                break;
            case RasterOperation.PSDPSAOXXN:
                result = Not(Xor(Xor(Or(And(a, c), b), a), c));
                break;
            case RasterOperation.DPSANA:
                result = And(Not(And(a, c)), b);
                break;
            case RasterOperation.SSPXPDXAXN:
                result = Not(Xor(And(Xor(b, c), Xor(c, a)), a));
                break;
            case RasterOperation.SPDSOAX:
                result = Xor(And(Or(a, b), c), a);
                break;
            case RasterOperation.PSDNOX:
                result = Xor(Or(Not(b), a), c);
                break;
            case RasterOperation.PSDPXOX:
                result = Xor(Or(Xor(c, b), a), c);
                break;
            case RasterOperation.PSDNOAN:
                result = Not(And(Or(Not(b), a), c));
                break;
            case RasterOperation.PSNA:
                result = And(Not(a), c);
                break;
            case RasterOperation.SDPNAON:
                result = Not(Or(And(Not(c), b), a));
                break;
            case RasterOperation.SDPSOOX:
                result = Xor(Or(Or(a, c), b), a);
                break;
            // The result depends only on the source. With a flagged source, Not's special cases
            // decide the outcome.
            case RasterOperation.NOTSRCCOPY:
                result = Not(a);
                break;
            case RasterOperation.SPDSAOX:
                result = Xor(Or(And(a, b), c), a);
                break;
            case RasterOperation.SPDSXNOX:
                result = Xor(Or(Not(Xor(a, b)), c), a);
                break;
            case RasterOperation.SDPOX:
                result = Xor(Or(c, b), a);
                break;
            case RasterOperation.SDPOAN:
                result = Not(And(Or(c, b), a));
                break;
            case RasterOperation.PSDPOAX:
                result = Xor(And(Or(c, b), a), c);
                break;
            case RasterOperation.SPDNOX:
                result = Xor(Or(Not(b), c), a);
                break;
            case RasterOperation.SPDSXOX:
                result = Xor(Or(Xor(a, b), c), a);
                break;
            case RasterOperation.SPDNOAN:
                result = Not(And(Or(Not(b), c), a));
                break;
            // The source is combined with the pattern through the Nand-based Xor; the destination
            // is ignored.
            case RasterOperation.PSX:
                result = Xor(a, c);
                break;
            case RasterOperation.SPDSONOX:
                result = Xor(Or(Not(Or(a, b)), c), a);
                break;
            case RasterOperation.SPDSNAOX:
                result = Xor(Or(And(Not(a), b), c), a);
                break;
            case RasterOperation.PSAN:
                result = Not(And(a, c));
                break;
            case RasterOperation.PSDNAA:
                result = And(And(Not(b), a), c);
                break;
            case RasterOperation.DPSXON:
                result = Not(Or(Xor(a, c), b));
                break;
            case RasterOperation.SDXPDXA:
                result = And(Xor(b, c), Xor(b, a));
                break;
            case RasterOperation.SPDSANAXN:
                result = Not(Xor(And(Not(And(a, b)), c), a));
                break;
            case RasterOperation.SRCERASE:
                result = And(Not(b), a);
                break;
            case RasterOperation.DPSNAON:
                result = Not(Or(And(Not(a), c), b));
                break;
            case RasterOperation.DSPDAOX:
                result = Xor(Or(And(b, c), a), b);
                break;
            case RasterOperation.PSDPXAXN:
                result = Not(Xor(And(Xor(c, b), a), c));
                break;
            case RasterOperation.SDPXA:
                result = And(Xor(c, b), a);
                break;
            case RasterOperation.PDSPDAOXXN:
                result = Not(Xor(Xor(Or(And(b, c), a), b), c));
                break;
            case RasterOperation.DPSDOAX:
                result = Xor(And(Or(b, a), c), b);
                break;
            case RasterOperation.PDSNOX:
                result = Xor(Or(Not(a), b), c);
                break;
            case RasterOperation.SDPANA:
                result = And(Not(And(c, b)), a);
                break;
            case RasterOperation.SSPXDSXOXN:
                result = Not(Xor(Or(Xor(a, b), Xor(c, a)), a));
                break;
            case RasterOperation.PDSPXOX:
                result = Xor(Or(Xor(c, a), b), c);
                break;
            case RasterOperation.PDSNOAN:
                result = Not(And(Or(Not(a), b), c));
                break;
            case RasterOperation.PDNA:
                result = And(Not(b), c);
                break;
            case RasterOperation.DSPNAON:
                result = Not(Or(And(Not(c), a), b));
                break;
            case RasterOperation.DPSDAOX:
                result = Xor(Or(And(b, a), c), b);
                break;
            case RasterOperation.SPDSXAXN:
                result = Not(Xor(And(Xor(a, b), c), a));
                break;
            case RasterOperation.DPSONON:
                result = Not(Or(Not(Or(a, c)), b));
                break;
            // When called from CombineImages, b is always a ColorWithFlags. This case therefore
            // goes through Not's flagged branches, not the plain inversion.
            case RasterOperation.DSTINVERT:
                result = Not(b);
                break;
            case RasterOperation.DPSOX:
                result = Xor(Or(a, c), b);
                break;
            case RasterOperation.DPSOAN:
                result = Not(And(Or(a, c), b));
                break;
            case RasterOperation.PDSPOAX:
                result = Xor(And(Or(c, a), b), c);
                break;
            case RasterOperation.DPSNOX:
                result = Xor(Or(Not(a), c), b);
                break;
            // The pattern is combined with the destination; the source is ignored.
            case RasterOperation.PATINVERT:
                result = Xor(c, b);
                break;
            case RasterOperation.DPSDONOX:
                result = Xor(Or(Not(Or(b, a)), c), b);
                break;
            case RasterOperation.DPSDXOX:
                result = Xor(Or(Xor(b, a), c), b);
                break;
            case RasterOperation.DPSNOAN:
                result = Not(And(Or(Not(a), c), b));
                break;
            case RasterOperation.DPSDNAOX:
                result = Xor(Or(And(Not(b), a), c), b);
                break;
            case RasterOperation.DPAN:
                result = Not(And(c, b));
                break;
            case RasterOperation.PDSXA:
                result = And(Xor(a, b), c);
                break;
            case RasterOperation.DSPDSAOXXN:
                result = Not(Xor(Xor(Or(And(a, b), c), a), b));
                break;
            case RasterOperation.DSPDOAX:
                result = Xor(And(Or(b, c), a), b);
                break;
            case RasterOperation.SDPNOX:
                result = Xor(Or(Not(c), b), a);
                break;
            case RasterOperation.SDPSOAX:
                result = Xor(And(Or(a, c), b), a);
                break;
            case RasterOperation.DSPNOX:
                result = Xor(Or(Not(c), a), b);
                break;
            // Source against destination through the Nand-based Xor. With plain channels 15 and
            // 60, it gives 51, as traced in Xor.
            case RasterOperation.SRCINVERT:
                result = Xor(a, b);
                break;
            case RasterOperation.SDPSONOX:
                result = Xor(Or(Not(Or(a, c)), b), a);
                break;
            case RasterOperation.DSPDSONOXXN:
                result = Not(Xor(Xor(Or(Not(Or(a, b)), c), a), b));
                break;
            case RasterOperation.PDSXXN:
                result = Not(Xor(Xor(a, b), c));
                break;
            case RasterOperation.DPSAX:
                result = Xor(And(a, c), b);
                break;
            case RasterOperation.PSDPSOAXXN:
                result = Not(Xor(Xor(And(Or(a, c), b), a), c));
                break;
            case RasterOperation.SDPAX:
                result = Xor(And(c, b), a);
                break;
            case RasterOperation.PDSPDOAXXN:
                result = Not(Xor(Xor(And(Or(b, c), a), b), c));
                break;
            case RasterOperation.SDPSNOAX:
                result = Xor(And(Or(Not(a), c), b), a);
                break;
            case RasterOperation.PDSxnan:
                result = Not(And(Not(Xor(a, b)), c));
                break;
            case RasterOperation.PDSANA:
                result = And(Not(And(a, b)), c);
                break;
            case RasterOperation.SSDXPDXAXN:
                result = Not(Xor(And(Xor(b, c), Xor(b, a)), a));
                break;
            case RasterOperation.SDPSXOX:
                result = Xor(Or(Xor(a, c), b), a);
                break;
            case RasterOperation.SDPNOAN:
                result = Not(And(Or(Not(c), b), a));
                break;
            case RasterOperation.DSPDXOX:
                result = Xor(Or(Xor(b, c), a), b);
                break;
            case RasterOperation.DSPNOAN:
                result = Not(And(Or(Not(c), a), b));
                break;
            case RasterOperation.SDPSNAOX:
                result = Xor(Or(And(Not(a), c), b), a);
                break;
            case RasterOperation.DSAN:
                result = Not(And(a, b));
                break;
            case RasterOperation.PDSAX:
                result = Xor(And(a, b), c);
                break;
            case RasterOperation.DSPDSOAXXN:
                result = Not(Xor(Xor(And(Or(a, b), c), a), b));
                break;
            case RasterOperation.DPSDNOAX:
                result = Xor(And(Or(Not(b), a), c), b);
                break;
            case RasterOperation.SDPXNAN:
                result = Not(And(Not(Xor(c, b)), a));
                break;
            case RasterOperation.SPDSNOAX:
                result = Xor(And(Or(Not(a), b), c), a);
                break;
            case RasterOperation.DPSXNAN:
                result = Not(And(Not(Xor(a, c)), b));
                break;
            case RasterOperation.SPXDSXO:
                result = Or(Xor(a, b), Xor(c, a));
                break;
            case RasterOperation.DPSAAN:
                result = Not(And(And(a, c), b));
                break;
            case RasterOperation.DPSAA:
                result = And(And(a, c), b);
                break;
            case RasterOperation.SPXDSXON:
                result = Not(Or(Xor(a, b), Xor(c, a)));
                break;
            case RasterOperation.DPSXNA:
                result = And(Not(Xor(a, c)), b);
                break;
            case RasterOperation.SPDSNOAXN:
                result = Not(Xor(And(Or(Not(a), b), c), a));
                break;
            case RasterOperation.SDPXNA:
                result = And(Not(Xor(c, b)), a);
                break;
            case RasterOperation.PDSPNOAXN:
                result = Not(Xor(And(Or(Not(c), a), b), c));
                break;
            case RasterOperation.DSPDSOAXX:
                result = Xor(Xor(And(Or(a, b), c), a), b);
                break;
            case RasterOperation.PDSAXN:
                result = Not(Xor(And(a, b), c));
                break;
            // When b is flagged and a is plain, And keeps the ANDed channels, except when b's
            // flags are 0 and a's integer mean is 255, which gives transparent.
            case RasterOperation.SRCAND:
                result = And(a, b);
                break;
            case RasterOperation.SDPSNAOXN:
                result = Not(Xor(Or(And(Not(a), c), b), a));
                break;
            case RasterOperation.DSPNOA:
                result = And(Or(Not(c), a), b);
                break;
            case RasterOperation.DSPDXOXN:
                result = Not(Xor(Or(Xor(b, c), a), b));
                break;
            case RasterOperation.SDPNOA:
                result = And(Or(Not(c), b), a);
                break;
            case RasterOperation.SDPSXOXN:
                result = Not(Xor(Or(Xor(a, c), b), a));
                break;
            case RasterOperation.SSDXPDXAX:
                result = Xor(And(Xor(b, c), Xor(b, a)), a);
                break;
            case RasterOperation.PDSANAN:
                result = Not(And(Not(And(a, b)), c));
                break;
            case RasterOperation.PDSXNA:
                result = And(Not(Xor(a, b)), c);
                break;
            case RasterOperation.SDPSNOAXN:
                result = Not(Xor(And(Or(Not(a), c), b), a));
                break;
            case RasterOperation.DPSDPOAXX:
                result = Xor(Xor(And(Or(c, b), a), c), b);
                break;
            case RasterOperation.SPDAXN:
                result = Not(Xor(And(b, c), a));
                break;
            case RasterOperation.PSDPSOAXX:
                result = Xor(Xor(And(Or(a, c), b), a), c);
                break;
            case RasterOperation.DPSAXN:
                result = Not(Xor(And(a, c), b));
                break;
            case RasterOperation.DPSXX:
                result = Xor(Xor(a, c), b);
                break;
            case RasterOperation.PSDPSONOXX:
                result = Xor(Xor(Or(Not(Or(a, c)), b), a), c);
                break;
            case RasterOperation.SDPSONOXN:
                result = Not(Xor(Or(Not(Or(a, c)), b), a));
                break;
            case RasterOperation.DSXN:
                result = Not(Xor(a, b));
                break;
            case RasterOperation.DPSNAX:
                result = Xor(And(Not(a), c), b);
                break;
            case RasterOperation.SDPSOAXN:
                result = Not(Xor(And(Or(a, c), b), a));
                break;
            case RasterOperation.SPDNAX:
                result = Xor(And(Not(b), c), a);
                break;
            case RasterOperation.DSPDOAXN:
                result = Not(Xor(And(Or(b, c), a), b));
                break;
            case RasterOperation.DSPDSAOXX:
                result = Xor(Xor(Or(And(a, b), c), a), b);
                break;
            case RasterOperation.PDSXAN:
                result = Not(And(Xor(a, b), c));
                break;
            case RasterOperation.DPA:
                result = And(c, b);
                break;
            case RasterOperation.PDSPNAOXN:
                result = Not(Xor(Or(And(Not(c), a), b), c));
                break;
            case RasterOperation.DPSNOA:
                result = And(Or(Not(a), c), b);
                break;
            case RasterOperation.DPSDXOXN:
                result = Not(Xor(Or(Xor(b, a), c), b));
                break;
            case RasterOperation.PDSPONOXN:
                result = Not(Xor(Or(Not(Or(c, a)), b), c));
                break;
            case RasterOperation.PDXN:
                result = Not(Xor(b, c));
                break;
            case RasterOperation.DSPNAX:
                result = Xor(And(Not(c), a), b);
                break;
            case RasterOperation.PDSPOAXN:
                result = Not(Xor(And(Or(c, a), b), c));
                break;
            case RasterOperation.DPSOA:
                result = And(Or(a, c), b);
                break;
            case RasterOperation.DPSOXN:
                result = Not(Xor(Or(a, c), b));
                break;
            // Returns the destination object as is, the same as the initial value.
            case RasterOperation.D:
                result = b;
                break;
            case RasterOperation.DPSONO:
                result = Or(Not(Or(a, c)), b);
                break;
            case RasterOperation.SPDSXAX:
                result = Xor(And(Xor(a, b), c), a);
                break;
            case RasterOperation.DPSDAOXN:
                result = Not(Xor(Or(And(b, a), c), b));
                break;
            case RasterOperation.DSPNAO:
                result = Or(And(Not(c), a), b);
                break;
            case RasterOperation.DPNO:
                result = Or(Not(c), b);
                break;
            case RasterOperation.PDSNOA:
                result = And(Or(Not(a), b), c);
                break;
            case RasterOperation.PDSPXOXN:
                result = Not(Xor(Or(Xor(c, a), b), c));
                break;
            case RasterOperation.SSPXDSXOX:
                result = Xor(Or(Xor(a, b), Xor(c, a)), a);
                break;
            case RasterOperation.SDPANAN:
                result = Not(And(Not(And(c, b)), a));
                break;
            case RasterOperation.PSDNAX:
                result = Xor(And(Not(b), a), c);
                break;
            case RasterOperation.DPSDOAXN:
                result = Not(Xor(And(Or(b, a), c), b));
                break;
            case RasterOperation.DPSDPAOXX:
                result = Xor(Xor(Or(And(c, b), a), c), b);
                break;
            case RasterOperation.SDPXAN:
                result = Not(And(Xor(c, b), a));
                break;
            case RasterOperation.PSDPXAX:
                result = Xor(And(Xor(c, b), a), c);
                break;
            case RasterOperation.DSPDAOXN:
                result = Not(Xor(Or(And(b, c), a), b));
                break;
            case RasterOperation.DPSNAO:
                result = Or(And(Not(a), c), b);
                break;
            // The source is inverted first, then ORed with the destination. A source equal to
            // Black therefore enters Or as a transparent flagged color.
            case RasterOperation.MERGEPAINT:
                result = Or(Not(a), b);
                break;
            case RasterOperation.SPDSANAX:
                result = Xor(And(Not(And(a, b)), c), a);
                break;
            case RasterOperation.SDXPDXAN:
                result = Not(And(Xor(b, c), Xor(b, a)));
                break;
            case RasterOperation.DPSXO:
                result = Or(Xor(a, c), b);
                break;
            case RasterOperation.DPSANO:
                result = Or(Not(And(a, c)), b);
                break;
            // The source is ANDed with the pattern; the destination is ignored.
            case RasterOperation.MERGECOPY:
                result = And(a, c);
                break;
            case RasterOperation.SPDSNAOXN:
                result = Not(Xor(Or(And(Not(a), b), c), a));
                break;
            case RasterOperation.SPDSONOXN:
                result = Not(Xor(Or(Not(Or(a, b)), c), a));
                break;
            case RasterOperation.PSXN:
                result = Not(Xor(a, c));
                break;
            case RasterOperation.SPDNOA:
                result = And(Or(Not(b), c), a);
                break;
            case RasterOperation.SPDSXOXN:
                result = Not(Xor(Or(Xor(a, b), c), a));
                break;
            case RasterOperation.SDPNAX:
                result = Xor(And(Not(c), b), a);
                break;
            case RasterOperation.PSDPOAXN:
                result = Not(Xor(And(Or(c, b), a), c));
                break;
            case RasterOperation.SDPOA:
                result = And(Or(c, b), a);
                break;
            case RasterOperation.SPDOXN:
                result = Not(Xor(Or(b, c), a));
                break;
            case RasterOperation.DPSDXAX:
                result = Xor(And(Xor(b, a), c), b);
                break;
            case RasterOperation.SPDSAOXN:
                result = Not(Xor(Or(And(a, b), c), a));
                break;
            // Returns the source object unchanged, so no flag or transparency rule runs.
            case RasterOperation.SRCCOPY:
                result = a;
                break;
            case RasterOperation.SDPONO:
                result = Or(Not(Or(c, b)), a);
                break;
            case RasterOperation.SDPNAO:
                result = Or(And(Not(c), b), a);
                break;
            case RasterOperation.SPNO:
                result = Or(Not(c), a);
                break;
            case RasterOperation.PSDNOA:
                result = And(Or(Not(b), a), c);
                break;
            case RasterOperation.PSDPXOXN:
                result = Not(Xor(Or(Xor(c, b), a), c));
                break;
            case RasterOperation.PDSNAX:
                result = Xor(And(Not(a), b), c);
                break;
            case RasterOperation.SPDSOAXN:
                result = Not(Xor(And(Or(a, b), c), a));
                break;
            case RasterOperation.SSPXPDXAX:
                result = Xor(And(Xor(b, c), Xor(c, a)), a);
                break;
            case RasterOperation.DPSANAN:
                result = Not(And(Not(And(a, c)), b));
                break;
            case RasterOperation.PSDPSAOXX:
                result = Xor(Xor(Or(And(a, c), b), a), c);
                break;
            case RasterOperation.DPSXAN:
                result = Not(And(Xor(a, c), b));
                break;
            case RasterOperation.PDSPXAX:
                result = Xor(And(Xor(c, a), b), c);
                break;
            case RasterOperation.SDPSAOXN:
                result = Not(Xor(Or(And(a, c), b), a));
                break;
            case RasterOperation.DPSDANAX:
                result = Xor(And(Not(And(b, a)), c), b);
                break;
            case RasterOperation.SPXDSXAN:
                result = Not(And(Xor(a, b), Xor(c, a)));
                break;
            case RasterOperation.SPDNAO:
                result = Or(And(Not(b), c), a);
                break;
            case RasterOperation.SDNO:
                result = Or(Not(b), a);
                break;
            case RasterOperation.SDPXO:
                result = Or(Xor(c, b), a);
                break;
            case RasterOperation.SDPANO:
                result = Or(Not(And(c, b)), a);
                break;
            case RasterOperation.PDSOA:
                result = And(Or(a, b), c);
                break;
            case RasterOperation.PDSOXN:
                result = Not(Xor(Or(a, b), c));
                break;
            case RasterOperation.DSPDXAX:
                result = Xor(And(Xor(b, c), a), b);
                break;
            case RasterOperation.PSDPAOXN:
                result = Not(Xor(Or(And(c, b), a), c));
                break;
            case RasterOperation.SDPSXAX:
                result = Xor(And(Xor(a, c), b), a);
                break;
            case RasterOperation.PDSPAOXN:
                result = Not(Xor(Or(And(c, a), b), c));
                break;
            case RasterOperation.SDPSANAX:
                result = Xor(And(Not(And(a, c)), b), a);
                break;
            case RasterOperation.SPXPDXAN:
                result = Not(And(Xor(b, c), Xor(c, a)));
                break;
            case RasterOperation.SSPXDSXAX:
                result = Xor(And(Xor(a, b), Xor(c, a)), a);
                break;
            case RasterOperation.DSPDSANAXXN:
                result = Not(Xor(Xor(And(Not(And(a, b)), c), a), b));
                break;
            case RasterOperation.DPSAO:
                result = Or(And(a, c), b);
                break;
            case RasterOperation.DPSXNO:
                result = Or(Not(Xor(a, c)), b);
                break;
            case RasterOperation.SDPAO:
                result = Or(And(c, b), a);
                break;
            case RasterOperation.SDPXNO:
                result = Or(Not(Xor(c, b)), a);
                break;
            // From CombineImages, b is flagged and a is plain. If b's flags are 0, a source with
            // an integer mean above 128 keeps the ORed color, and a darker source gives
            // transparent.
            case RasterOperation.SRCPAINT:
                result = Or(a, b);
                break;
            case RasterOperation.SDPNOO:
                result = Or(Or(Not(c), b), a);
                break;
            // Returns the pattern object unchanged.
            case RasterOperation.PATCOPY:
                result = c;
                break;
            case RasterOperation.PDSONO:
                result = Or(Not(Or(a, b)), c);
                break;
            case RasterOperation.PDSNAO:
                result = Or(And(Not(a), b), c);
                break;
            case RasterOperation.PSNO:
                result = Or(Not(a), c);
                break;
            case RasterOperation.PSDNAO:
                result = Or(And(Not(b), a), c);
                break;
            case RasterOperation.PDNO:
                result = Or(Not(b), c);
                break;
            case RasterOperation.PDSXO:
                result = Or(Xor(a, b), c);
                break;
            case RasterOperation.PDSANO:
                result = Or(Not(And(a, b)), c);
                break;
            case RasterOperation.PDSAO:
                result = Or(And(a, b), c);
                break;
            case RasterOperation.PDSXNO:
                result = Or(Not(Xor(a, b)), c);
                break;
            case RasterOperation.DPO:
                result = Or(c, b);
                break;
            case RasterOperation.PATPAINT:
                result = Or(Or(Not(a), c), b);
                break;
            case RasterOperation.PSO:
                result = Or(a, c);
                break;
            case RasterOperation.PSDNOO:
                result = Or(Or(Not(b), a), c);
                break;
            case RasterOperation.DPSOO:
                result = Or(Or(a, c), b);
                break;
            // This is the counterpart of BLACKNESS: it is wrapped as a ColorWithFlags, even though
            // Not's flag-0 branch returns white as a plain Color32.
            case RasterOperation.WHITENESS:
                result = new ColorWithFlags(Color2.GetWhite());
                break;
        }
        // The value is returned as the base Color32 type. CombineImages calls ToColor() on it to
        // get the bytes it stores.
        return result;
    }
    
    /// <summary>
    /// Performs raster operations in buffer
    /// </summary>
    /// <param name="argb1">Source pixels buffer</param>
    /// <param name="argb2">Pattern pixels buffer</param>
    /// <param name="argb3">Destination pixels buffer</param>
    /// <param name="rasterOperation">Raster operation</param>
    /// <param name="deviceContext">Device context</param>
    internal static RasterImage3 CombineImages(RasterImage3 argb1, RasterImage3 argb2, RasterImage3 argb3, RasterOperation rasterOperation, DeviceContext2 deviceContext)
    {   
        // Runs ApplyRasterOperation on every 32-bit pixel and overwrites argb3 with the results.
        // argb1 supplies a (source), argb3 supplies b (destination) and argb2 supplies c
        // (pattern). All three images are locked over argb3's full width and height, so argb1 and
        // argb2 must be at least that large. Only argb3 is locked for writing.
        int i,cmd2;
        byte[] pixels1, pixels2, pixels3;

        // Each lock requests Format32bppArgb, so every pixel in each buffer is 4 bytes in the
        // order the inner loop reads.
        IndexRecord2 img1 = argb1.LockBits( new IntRectangle(0,0, argb3.GetWidth(), argb3.GetHeight()), LockMode.ReadOnly, PixelFormat3.Format32bppArgb);
        IndexRecord2 img2 = argb2.LockBits(new IntRectangle(0, 0, argb3.GetWidth(), argb3.GetHeight()), LockMode.ReadOnly, PixelFormat3.Format32bppArgb);
        IndexRecord2 img3 = argb3.LockBits(new IntRectangle(0, 0,

argb3.GetWidth(), argb3.GetHeight()), LockMode.ReadWrite, PixelFormat3.Format32bppArgb);
        
        // scan0 walks argb1, scan02 walks argb3 and scan03 walks argb2. pixels1, pixels2 and
        // pixels3 below use the same pairing.
        IntPtr scan0 = img1.Handle();
        IntPtr scan02 = img3.Handle();
        IntPtr scan03 = img2.Handle();
        // The loop runs img1.SecondIndex() passes. Each pass copies Math.Abs(img1.ThirdIndex())
        // bytes from each buffer, then advances all three pointers by that same count. All three
        // buffers must therefore use img1's byte count per pass.
        for (int cnr = 0; cnr < img1.SecondIndex(); cnr++)
        {
            cmd2 = Math.Abs(img1.ThirdIndex());
            // Fresh arrays are allocated on every pass. Taking the absolute value ensures a
            // negative ThirdIndex() still gives a valid array length.
            pixels1 = new byte[cmd2];
            pixels2 = new byte[cmd2];
            pixels3 = new byte[cmd2];

            System.Runtime.InteropServices.Marshal.Copy(scan0, pixels1, 0, cmd2);
            // pixels2 holds destination bytes. It is read as b, overwritten in place with results,
            // and then copied back to the same address.
            System.Runtime.InteropServices.Marshal.Copy(scan02, pixels2, 0, cmd2);
            System.Runtime.InteropServices.Marshal.Copy(scan03, pixels3, 0, cmd2);

            // The loop steps 4 bytes per pixel. The byte count must be a multiple of 4, because i
            // + 3 is read on each step.
            for (i = 0; i < cmd2; i += 4)
            {
                // The bytes at i+3, i+2, i+1 and i are passed as the first to fourth FromArgb
                // arguments. The write-back below stores the result in the same positions: B at i,
                // G at i+1, R at i+2 and A at i+3.
                Color32 argb_1 = new Color32(Color2.FromArgb(pixels1[i + 3], pixels1[i + 2], pixels1[i + 1], pixels1[i]));
                // Only the destination is wrapped as a ColorWithFlags. This is what enables the
                // flag and transparency branches of Or, And and Not for operand b.
                Color32 argb_2 = new ColorWithFlags(Color2.FromArgb(pixels2[i + 3], pixels2[i + 2], pixels2[i + 1], pixels2[i]));
                Color32 argb_3 = new Color32(Color2.FromArgb(pixels3[i + 3], pixels3[i + 2], pixels3[i + 1], pixels3[i]));

                // ToColor() converts the Color32 or ColorWithFlags result into a Color2, whose
                // four channels replace the destination pixel.
                Color2 res = ApplyRasterOperation(argb_1, argb_2, argb_3, rasterOperation).ToColor();
                pixels2[i] = res.GetB();
                pixels2[i + 1] = res.GetG();
                pixels2[i + 2] = res.GetR();
                pixels2[i + 3] = res.GetA();
            }

            // The whole processed pass is written back into argb3's locked memory before the
            // pointers move on.
            System.Runtime.InteropServices.Marshal.Copy(pixels2, 0, scan02, cmd2);
            // Pointers advance through 64-bit addresses by the same byte count that was copied.
            scan0 = new IntPtr(scan0.ToInt64() + cmd2);
            scan02 = new IntPtr(scan02.ToInt64() + cmd2);
            scan03 = new IntPtr(scan03.ToInt64() + cmd2);
        }

        // Each image is unlocked with the record its own LockBits call returned.
        argb1.UnlockBits(img1);
        argb2.UnlockBits(img2);
        argb3.UnlockBits(img3);

        // argb3 has been modified in place and is returned as the same object.
        return argb3;
    }

    #region Wmf

    /// <summary>
    /// Returns three corners of rect: its location, the location moved by the width along x, and
    /// the location moved by the height along y. For a rectangle at (10, 20) sized 30 by 40, this
    /// gives (10, 20), (40, 20) and (10, 60). The fourth corner is not included.
    /// </summary>
    public static IntPoint[] ComputeVertices(IntRectangle rect)
    {
        IntPoint[] res = new IntPoint[3];
        IntPoint location = rect.GetLocation();
        res[0] = location;
        res[1] = new IntPoint(location.GetX() + rect.GetWidth(), location.GetY());
        res[2] = new IntPoint(location.GetX(), location.GetY() + rect.GetHeight());
        return res;
    }

    /// <summary>
    /// Delegates to IntRectangle.Intersect with rect as the first argument and region as the
    /// second. The locals hold the same two arguments.
    /// </summary>
    public static IntRectangle Intersect(IntRectangle region, IntRectangle rect)
    {
        IntRectangle prevRegion = region;

        IntRectangle rect2 = rect;
        IntRectangle result = IntRectangle.Intersect(rect2, prevRegion);
        return result;
    }

    /// <summary>
    /// In this float variant, rect is converted to FloatRect through an explicit cast before
    /// FloatRect.Intersect, so the result has float coordinates.
    /// </summary>
    public static FloatRect Intersect(FloatRect region, IntRectangle rect)
    {
        IntRectangle rc = rect;

        FloatRect prevRegion = region;
        FloatRect res = FloatRect.Intersect((FloatRect)rc, prevRegion);
        return res;
    }
    /// <summary>
    /// Makes a new Format32bppArgb image the size of bitmap and draws bitmap into it at (0, 0), so
    /// the copy always has that pixel format. The using block disposes the RenderBridge before the
    /// new image is returned.
    /// </summary>
    public static RasterImage3 CopyImage(RasterImage3 bitmap)
    {
        RasterImage3 argb = new RasterImage3(bitmap.GetWidth(), bitmap.GetHeight(), PixelFormat3.Format32bppArgb);
        using (RenderBridge rg = RenderBridge.FromHandle(argb))
        {
            rg.Blit(bitmap, 0, 0);
        }

        return argb;
    }
    #endregion
}
