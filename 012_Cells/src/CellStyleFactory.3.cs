/*
 * Builds preset CellFormat7 objects for a workbook through static factory methods. Each method
 * constructs a new CellFormat7 bound to the given Workbook3, applies a fixed sequence of calls to
 * it and returns it. The methods share no state and need no call order among themselves. Many
 * presets start with bmkp().tip(true). Most then make five-argument bmjm calls, each taking an
 * integer first argument (0, 3, 4, 5 or 7 here), a StringPool text, ColorModel.Solid, a packed
 * ARGB colour and 0.0. Others use the BorderStyle4 overload of bmjm followed by bmjl with a Color.
 */
using System.Drawing;

internal sealed partial class CellStyleFactory
{
    internal static CellFormat7 CreateFramedTripleStack(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // Color.Black.ToArgb() packs alpha 255 with zero red, green and blue into 0xFF000000,
        // which is -16777216 as a signed int. All four calls pass the same pool key and colour and
        // differ only in their first argument: 3, 4, 5, then 0.
        result.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateWhiteBorderedBlock(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tig(System.Drawing.Color.White);
        result.bmkp().tip(true);
        // This preset uses the BorderStyle4 overload of bmjm. Its colour then goes to bmjl as a
        // Color object, not as a packed ARGB integer.
        result.bmjm(BorderStyle4.Thin);
        result.bmjl(System.Drawing.Color.Black);
        return result;
    }

    internal static CellFormat7 CreateSingleFramedRow(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // Key -187867351 differs from the -187867528 used by CreateZeroTippedRow, which otherwise
        // makes the same index-0 call after the same tip chain.
        result.bmjm(0, StringPool.Lookup(-187867351), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateFramedBlock2(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        return result;
    }

    internal static CellFormat7 CreateTippedBlock(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        return result;
    }

    internal static CellFormat7 CreateOffsetFramedPair(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // Only indexes 3 and 5 are set here; 4 is skipped, unlike the triple-stack presets.
        result.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateUnconditionalPair(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateKeyedRow(Workbook3 workbook, BorderStyle2 borderStyle)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, ColorCodec.BorderStyleName(borderStyle), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateAlternateFramedPair(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867351), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867351), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateTippedTripleStack(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        result.bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        // Index 5 uses a third key, -187867571, while indexes 3 and 0 keep -187867528. The calls
        // run in the order 3, 5, 0.
        result.bmjm(5, StringPool.Lookup(-187867571), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreatePlainRow(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(0, StringPool.Lookup(-187703450), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateWhiteTippedBlock(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tig(true);
        return result;
    }

    internal static CellFormat7 CreateGreyFramedTriple(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateBlackFramedTriple(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateGreyFramedStack(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        // Index 4 alone is black while 3, 5 and 0 are grey, the only mixed-colour pattern among
        // the four-call presets.
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateGreyFramedPair(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        // Same arguments as CreateGreyFramedTriple for indexes 3, 4 and 5, but with no index-0
        // call.
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateOffsetPlainPair(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateGreyTippedMarked(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // Mixes both bmjm forms: a grey packed-integer call at index 5, then the BorderStyle4.Thin
        // overload.
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 128, 128).ToArgb(), 0.0);
        result.bmjm(BorderStyle4.Thin);
        // FromArgb with three arguments gives alpha 255, so red 128, green 128, blue 0 pack to
        // 0xFF808000.
        result.bmjl(System.Drawing.Color.FromArgb
        (
            128, 
            128, 
            0
        ));
        return result;
    }

    internal static CellFormat7 CreateOliveTippedBlock(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // The tig colour (128, 128, 0) and the bmjl colour (51, 51, 0) below differ. The latter
        // packs to 0xFF333300, a darker colour on the same red-green mix.
        result.bmkp().tig(System.Drawing.Color.FromArgb
        (
            128, 
            128, 
            0
        ));
        result.bmjm(BorderStyle4.Thin);
        result.bmjl(System.Drawing.Color.FromArgb
        (
            51, 
            51, 
            0
        ));
        return result;
    }

    internal static CellFormat7 CreateFramedPairShifted(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateBlackPlainRow(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187703450), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateQuadRow(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateMarkedTippedBlock(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // The same Thin border and (128, 128, 0) bmjl colour as CreateGreyTippedMarked, without
        // its index-5 grey call.
        result.bmjm(BorderStyle4.Thin);
        result.bmjl(System.Drawing.Color.FromArgb
        (
            128, 
            128, 
            0
        ));
        return result;
    }

    internal static CellFormat7 CreateBlackTripleStack(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateFivePlainRow(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateMaroonFramedPair(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 0, 0).ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 0, 0).ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateMaroonTippedPair(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // Index 5 takes key -187867571, as in CreateTippedTripleStack, while index 0 keeps
        // -187867528.
        result.bmjm(5, StringPool.Lookup(-187867571), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 0, 0).ToArgb(), 0.0);
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 0, 0).ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateMaroonPlainRow(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.FromArgb(128, 0, 0).ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateBlackPlainSingle(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateFramedPairPlain(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateExtendedTripleStack(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(3, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        // The only preset that passes index 7. Its five calls run 3, 4, 5, 7, then 0.
        result.bmjm(7, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateSixTippedBlock(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        return result;
    }

    internal static CellFormat7 CreateWhiteTippedTriple(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        result.bmkp().tig(System.Drawing.Color.White);
        // Index 3 takes key -187867351, while indexes 4, 5 and 0 use -187867528.
        result.bmjm(3, StringPool.Lookup(-187867351), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(4, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(5, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(BorderStyle4.Thin);
        result.bmjl(System.Drawing.Color.Black);
        return result;
    }

    internal static CellFormat7 CreateSecondTippedBlock(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        return result;
    }

    internal static CellFormat7 CreateSilverMarkedBlock(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmjm(BorderStyle4.Thin);
        // Colour (192, 192, 192) packs to 0xFFC0C0C0 with alpha 255.
        result.bmjl(System.Drawing.Color.FromArgb
        (
            192, 
            192, 
            192
        ));
        return result;
    }

    internal static CellFormat7 CreateZeroTippedRow(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // Same calls as CreateSingleFramedRow except for the pool key, -187867528 here.
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        return result;
    }

    internal static CellFormat7 CreateWhiteMarkedBlock(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // Same calls as CreateWhiteBorderedBlock, with the two bmkp chains run in the opposite
        // order.
        result.bmkp().tig(System.Drawing.Color.White);
        result.bmjm(BorderStyle4.Thin);
        result.bmjl(System.Drawing.Color.Black);
        return result;
    }

    internal static CellFormat7 CreateSilverTippedRow(Workbook3 workbook)
    {
        CellFormat7 result;
        (result = new CellFormat7(workbook)).bmkp().tip(true);
        // Adds a black index-0 call to the tip chain, then a Thin border coloured (192, 192, 192)
        // through bmjl.
        result.bmjm(0, StringPool.Lookup(-187867528), ColorModel.Solid, System.Drawing.Color.Black.ToArgb(), 0.0);
        result.bmjm(BorderStyle4.Thin);
        result.bmjl(System.Drawing.Color.FromArgb
        (
            192, 
            192, 
            192
        ));
        return result;
    }
}
