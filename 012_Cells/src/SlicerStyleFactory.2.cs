/*
 * Builds two named Block objects for a Workbook3, each holding ten CellFormat7 entries handed over
 * through bfgr: two keyed by Context3 values with a count of 1, and eight keyed by PartKind
 * values. Both methods follow the same sequence: create the Block from the workbook, then for each
 * part make a fresh format, set its colors with bmjm overloads, pass it to the block, and finally
 * return the block. The two methods differ only in the StringPool key that names the block and in
 * the integer paired with ColorModel.apim, which is 6 in BuildPrimaryPalette and 7 in
 * BuildAlternatePalette. Every ARGB color and the gradient are identical in both. Each call
 * constructs a new Block and new formats, so nothing is shared between calls.
 */
using Aspose.Cells;

/// <summary>
/// Declares no fields; both members are static factories that take only the workbook, so they can
/// be called in any order and any number of times.
/// </summary>
internal sealed class SlicerStyleFactory
{
    /// <summary>
    /// The workbook feeds the Block constructor through bcyq and bcxs and is passed to all ten
    /// CellFormat7 constructors, so the block and its formats all come from the same workbook.
    /// Wherever ColorModel.apim carries an integer other than 1, that integer is 6 here.
    /// </summary>
    internal static Aspose.Cells.Block BuildPrimaryPalette(Aspose.Cells.Workbook3 workbook)
    {
        // The name comes from StringPool.Lookup with a key distinct from the one in
        // BuildAlternatePalette, and that key is what tells the two returned blocks apart. Reusing
        // one key in both methods would give two blocks with the same name but different colors.
        Aspose.Cells.Block block = new Aspose.Cells.Block(workbook.bcyq(), (StringPool.Lookup(-188040440)), workbook.bcxs());
        // Starts as null and is reassigned with a new CellFormat7 before each part, so no two bfgr
        // calls receive the same object and each part is configured independently of the one
        // before it.
        Aspose.Cells.CellFormat7 format = null;
        format = new Aspose.Cells.CellFormat7(workbook);
        // The first part passes ColorModel.apim with 1 and a fourth argument of 0 at index 0, then
        // calls a separate bmjm overload that takes a System.Drawing.Color.
        format.bmjm(0, Aspose.Cells.ColorModel.apim, 1, 0);
        format.bmjm(System.Drawing.Color.White);
        // The string overload of bmjm is called for indices 3, 4, 5 and 0 with the same looked-up
        // string and one color. This four-call group recurs in every part except the second, which
        // keeps only the index 0 call.
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 6, 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 6, 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 6, 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 6, 0);
        // Registered under Context3.bakk with a count of 1. The later parts use the PartKind
        // overload of bfgr, which takes no count.
        block.bfgr(Aspose.Cells.Context3.bakk, 1, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        // bmkp() returns an object whose tip is set to true. Only this second part calls bmkp.
        format.bmkp().tip(true);
        format.bmjm(0, Aspose.Cells.ColorModel.apim, 1, 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 6, 0);
        // Registered under Context3.bakq with the same count of 1 as the first part.
        block.bfgr(Aspose.Cells.Context3.bakq, 1, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        // ColorModel.apik calls take a packed ARGB int. For example, Color.FromArgb(255, 0, 0,
        // 0).ToArgb() is opaque black, 0xFF000000, which is -16777216 as a signed int.
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        // BorderStyle4.apkv is set in each of the four solid parts (affm, affo, affn and affq) and
        // in none of the four gradient parts.
        format.bmjm(Aspose.Cells.BorderStyle4.apkv);
        // Indices 1 and 2 take the same opaque white, 255,255,255, which is 0xFFFFFFFF or -1 as a
        // signed int. In affn and affq these two indices switch to ColorModel.apim instead.
        format.bmjm(1, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb(), 0);
        format.bmjm(2, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb(), 0);
        // The four-call group uses gray 204,204,204 (0xFFCCCCCC). The solid parts differ from one
        // another only in these colors, the index 0 color and the model used at indices 1 and 2.
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        // Passing a PartKind rather than a Context3 selects the bfgr overload with no count
        // argument.
        block.bfgr(Aspose.Cells.PartKind.affm, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        // affo has the same shape as affm, but uses gray 130 (0xFF828282) at index 0 and a lighter
        // 224 gray (0xFFE0E0E0) in the four-call group.
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 130, 130, 130).ToArgb(), 0);
        format.bmjm(Aspose.Cells.BorderStyle4.apkv);
        format.bmjm(1, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb(), 0);
        format.bmjm(2, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb(), 0);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affo, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        format.bmjm(Aspose.Cells.BorderStyle4.apkv);
        // Here indices 1 and 2 pass ColorModel.apim with 6 and a fourth argument of
        // 0.5999938962981048 instead of an ARGB int. Every apik call and the apim calls at indices
        // 0, 3, 4 and 5 pass 0 there.
        format.bmjm(1, Aspose.Cells.ColorModel.apim, 6, 0.5999938962981048);
        format.bmjm(2, Aspose.Cells.ColorModel.apim, 6, 0.5999938962981048);
        // The four-call group in affn uses gray 153 (0xFF999999), the same gray that all four
        // gradient parts use.
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affn, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 130, 130, 130).ToArgb(), 0);
        format.bmjm(Aspose.Cells.BorderStyle4.apkv);
        // affq pairs ColorModel.apim 6 with 0.7999816888943144, the only other nonzero fourth
        // argument. It otherwise mirrors affo's gray 130 at index 0 and affm's gray 204 in the
        // four-call group.
        format.bmjm(1, Aspose.Cells.ColorModel.apim, 6, 0.7999816888943144);
        format.bmjm(2, Aspose.Cells.ColorModel.apim, 6, 0.7999816888943144);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affq, format);
        // One GradientFill is built here and passed to ApplyTo for all four remaining parts (affr,
        // affs, affx and affy). Any change to its fields before the last ApplyTo therefore reaches
        // the later parts too. badl is 90, and badm and badn are both allocated with length 2 and
        // filled at the same indices 0 and 1.
        Aspose.Cells.GradientFill gradient = new Aspose.Cells.GradientFill();
        gradient.badl = 90;
        gradient.badm = new double[2];
        gradient.badn = new Aspose.Cells.CellColor[2];
        gradient.badm[0] = 0;
        // Each CellColor is constructed with false and given its ARGB int through anii with
        // ColorModel.apik. The start color 248,225,98 packs to 0xFFF8E162.
        Aspose.Cells.CellColor startColor = new Aspose.Cells.CellColor(false);
        startColor.anii(Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 248, 225, 98).ToArgb());
        gradient.badn[0] = startColor;
        gradient.badm[1] = 1;
        // The end color 252,247,224 packs to 0xFFFCF7E0 and is stored at index 1, matching badm[1]
        // = 1.
        Aspose.Cells.CellColor endColor = new Aspose.Cells.CellColor(false);
        endColor.anii(Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 252, 247, 224).ToArgb());
        gradient.badn[1] = endColor;
        format = new Aspose.Cells.CellFormat7(workbook);
        // Each gradient part sets black at index 0, then applies the gradient, then adds the
        // four-call group in 153 gray. The four gradient parts are built by identical sequences
        // and differ only in the PartKind they are registered under.
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        Aspose.Cells.GradientFill.ApplyTo(gradient, format);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        // The first gradient part is registered under PartKind.affr.
        block.bfgr(Aspose.Cells.PartKind.affr, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        Aspose.Cells.GradientFill.ApplyTo(gradient, format);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affs, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        Aspose.Cells.GradientFill.ApplyTo(gradient, format);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affx, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        Aspose.Cells.GradientFill.ApplyTo(gradient, format);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affy, format);
        // Returns the block with all ten parts added. A new Block is created on every call, so
        // callers cannot share formats between calls through it.
        return block;
    }
    /// <summary>
    /// Mirrors BuildPrimaryPalette step for step. The only differences are the StringPool key for
    /// the block name and the value 7 in place of 6 wherever ColorModel.apim carries an integer
    /// other than 1. A color change meant for both blocks must therefore be made in both methods.
    /// </summary>
    internal static Aspose.Cells.Block BuildAlternatePalette(Aspose.Cells.Workbook3 workbook)
    {
        // The lookup key differs from BuildPrimaryPalette's, so the two blocks get distinct names
        // from the same workbook.
        Aspose.Cells.Block block = new Aspose.Cells.Block(workbook.bcyq(), (StringPool.Lookup(-188040224)), workbook.bcxs());
        Aspose.Cells.CellFormat7 format = null;
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apim, 1, 0);
        format.bmjm(System.Drawing.Color.White);
        // The four-call group here passes apim 7, where BuildPrimaryPalette passes 6.
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 7, 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 7, 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 7, 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 7, 0);
        block.bfgr(Aspose.Cells.Context3.bakk, 1, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        // As in the primary method, only this second part sets tip through bmkp, and it keeps only
        // the index 0 string call.
        format.bmkp().tip(true);
        format.bmjm(0, Aspose.Cells.ColorModel.apim, 1, 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apim, 7, 0);
        block.bfgr(Aspose.Cells.Context3.bakq, 1, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        // The ARGB values in the solid parts match BuildPrimaryPalette exactly: black or gray 130
        // at index 0, white or apim at indices 1 and 2, then gray 204, 224 or 153.
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        format.bmjm(Aspose.Cells.BorderStyle4.apkv);
        format.bmjm(1, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb(), 0);
        format.bmjm(2, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb(), 0);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affm, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 130, 130, 130).ToArgb(), 0);
        format.bmjm(Aspose.Cells.BorderStyle4.apkv);
        format.bmjm(1, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb(), 0);
        format.bmjm(2, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb(), 0);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 224, 224, 224).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affo, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        format.bmjm(Aspose.Cells.BorderStyle4.apkv);
        // Same 0.5999938962981048 fourth argument as the primary affn, now paired with 7.
        format.bmjm(1, Aspose.Cells.ColorModel.apim, 7, 0.5999938962981048);
        format.bmjm(2, Aspose.Cells.ColorModel.apim, 7, 0.5999938962981048);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affn, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 130, 130, 130).ToArgb(), 0);
        format.bmjm(Aspose.Cells.BorderStyle4.apkv);
        // Same 0.7999816888943144 fourth argument as the primary affq, now paired with 7.
        format.bmjm(1, Aspose.Cells.ColorModel.apim, 7, 0.7999816888943144);
        format.bmjm(2, Aspose.Cells.ColorModel.apim, 7, 0.7999816888943144);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 204, 204, 204).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affq, format);
        // A separate GradientFill is built for this block with the same badl of 90, the same 0 and
        // 1 entries in badm, and the same two colors. Nothing is shared with the gradient in
        // BuildPrimaryPalette.
        Aspose.Cells.GradientFill gradient = new Aspose.Cells.GradientFill();
        gradient.badl = 90;
        gradient.badm = new double[2];
        gradient.badn = new Aspose.Cells.CellColor[2];
        gradient.badm[0] = 0;
        Aspose.Cells.CellColor startColor = new Aspose.Cells.CellColor(false);
        startColor.anii(Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 248, 225, 98).ToArgb());
        gradient.badn[0] = startColor;
        gradient.badm[1] = 1;
        Aspose.Cells.CellColor endColor = new Aspose.Cells.CellColor(false);
        endColor.anii(Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 252, 247, 224).ToArgb());
        gradient.badn[1] = endColor;
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        Aspose.Cells.GradientFill.ApplyTo(gradient, format);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        // The four gradient parts register under affr, affs, affx and affy in that order, as in
        // the primary method.
        block.bfgr(Aspose.Cells.PartKind.affr, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        Aspose.Cells.GradientFill.ApplyTo(gradient, format);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affs, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        Aspose.Cells.GradientFill.ApplyTo(gradient, format);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affx, format);
        format = new Aspose.Cells.CellFormat7(workbook);
        format.bmjm(0, Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb(), 0);
        Aspose.Cells.GradientFill.ApplyTo(gradient, format);
        format.bmjm(3, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(4, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(5, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        format.bmjm(0, StringPool.Lookup(-187867528), Aspose.Cells.ColorModel.apik, System.Drawing.Color.FromArgb(255, 153, 153, 153).ToArgb(), 0);
        block.bfgr(Aspose.Cells.PartKind.affy, format);
        // Returns the new block with the same ten parts, registered under the same keys and in the
        // same order as BuildPrimaryPalette.
        return block;
    }
}
