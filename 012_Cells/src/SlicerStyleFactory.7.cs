/*
 * Builds a named style Block for a workbook, holding formats for the whole table, the header row
 * and eight item states: four plain and four hovered. The two public entry points differ only in
 * the name id and the theme accent index they pass to Build. Build makes a new CellFormat7 for
 * each element. Plain item states share CreateItemFormat, hovered states share one GradientFill
 * through CreateHoverFormat, and SetBorders writes one border name and color to slots 3, 4, 5 and
 * 0.
 */
using System.Drawing;

internal sealed class SlicerStyleFactory
{
    /// <summary>
    /// Resolved through StringPool on every use; the header row and SetBorders both pass it as the
    /// border name.
    /// </summary>
    private const int BorderNameId = -187867528;

    internal static Block BuildDefaultSkin(Workbook3 workbook)
    {
        return Build(workbook, -188040665, 7);
    }

    internal static Block BuildAlternateSkin(Workbook3 workbook)
    {
        // Same layout as the default skin; only the name and the accent change, so theme accent 8
        // replaces 7 in every accent-colored element.
        return Build(workbook, -188040644, 8);
    }

    private static Block Build(Workbook3 workbook, int nameId, int accent)
    {
        Block block = new Block(workbook.GetContext(), StringPool.Lookup(nameId), workbook.GetDefaults());

        CellFormat7 format = new CellFormat7(workbook);
        format.Set(0, ColorModel.Theme, 1, 0d);
        format.Set(Color.White);
        // The whole table gets borders in the accent on all four slots that SetBorders writes.
        SetBorders(format, ColorModel.Theme, accent, 0d);
        block.AddElement(Context3.WholeTable, 1, format);

        format = new CellFormat7(workbook);
        format.GetFont().SetBold(true);
        format.Set(0, ColorModel.Theme, 1, 0d);
        // The header row sets only slot 0 in the accent, unlike the four slots that SetBorders
        // writes.
        format.Set(0, StringPool.Lookup(BorderNameId), ColorModel.Theme, accent, 0d);
        block.AddElement(Context3.HeaderRow, 1, format);

        // The second triple fills slots 1 and 2 and every border, so this state gets a black first
        // color and gray (192,192,192) for everything else.
        format = CreateItemFormat(workbook,
            ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d,
            ColorModel.Rgb, Color.FromArgb(255, 192, 192, 192).ToArgb(), 0d);
        block.AddElement(PartKind.UnselectedItemWithData, format);

        format = CreateItemFormat(workbook,
            ColorModel.Rgb, Color.FromArgb(255, 149, 149, 149).ToArgb(), 0d,
            ColorModel.Rgb, Color.FromArgb(255, 223, 223, 223).ToArgb(), 0d);
        block.AddElement(PartKind.UnselectedItemWithNoData, format);

        format = CreateItemFormat(workbook,
            ColorModel.Theme, 0, 0d,
            ColorModel.Theme, accent, 0d);
        block.AddElement(PartKind.SelectedItemWithData, format);

        // The same accent is used at two tints, -0.25 (approximately) for the first color and 0.6
        // (approximately) for the fill and borders, so both follow the skin's accent.
        format = CreateItemFormat(workbook,
            ColorModel.Theme, accent, -0.249977111117893,
            ColorModel.Theme, accent, 0.5999938962981048);
        block.AddElement(PartKind.SelectedItemWithNoData, format);

        // A two-stop gradient at angle 90 runs from one RGB color at 0 to another at 1; both stops
        // and colors must be filled before ApplyTo uses them.
        GradientFill gradient = new GradientFill { Angle = 90, Stops = new double[2], Colors = new CellColor[2] };
        gradient.Stops[0] = 0d;
        CellColor first = new CellColor(false);
        first.SetColor(ColorModel.Rgb, Color.FromArgb(255, 248, 225, 98).ToArgb());
        gradient.Colors[0] = first;
        gradient.Stops[1] = 1d;
        CellColor second = new CellColor(false);
        second.SetColor(ColorModel.Rgb, Color.FromArgb(255, 252, 247, 224).ToArgb());
        gradient.Colors[1] = second;

        // Each hovered state gets its own new format, while all four read the same gradient
        // object.
        block.AddElement(PartKind.HoveredUnselectedItemWithData, CreateHoverFormat(workbook, gradient));
        block.AddElement(PartKind.HoveredSelectedItemWithData, CreateHoverFormat(workbook, gradient));
        block.AddElement(PartKind.HoveredUnselectedItemWithNoData, CreateHoverFormat(workbook, gradient));
        block.AddElement(PartKind.HoveredSelectedItemWithNoData, CreateHoverFormat(workbook, gradient));

        return block;
    }

    private static CellFormat7 CreateItemFormat(Workbook3 workbook,
        ColorModel textModel, int textColor, double textTint,
        ColorModel fillModel, int fillColor, double fillTint)
    {
        CellFormat7 format = new CellFormat7(workbook);
        format.Set(0, textModel, textColor, textTint);
        // Solid is set between the first color and the fill slots; the fill and border values
        // below take the second color triple.
        format.Set(BorderStyle4.Solid);
        format.Set(1, fillModel, fillColor, fillTint);
        format.Set(2, fillModel, fillColor, fillTint);
        SetBorders(format, fillModel, fillColor, fillTint);
        return format;
    }

    private static CellFormat7 CreateHoverFormat(Workbook3 workbook, GradientFill gradient)
    {
        CellFormat7 format = new CellFormat7(workbook);
        format.Set(0, ColorModel.Rgb, Color.FromArgb(255, 0, 0, 0).ToArgb(), 0d);
        GradientFill.ApplyTo(gradient, format);
        // Hover borders are a fixed RGB gray (153,153,153), so they ignore the skin's accent.
        SetBorders(format, ColorModel.Rgb, Color.FromArgb(255, 153, 153, 153).ToArgb(), 0d);
        return format;
    }

    private static void SetBorders(CellFormat7 format, ColorModel model, int color, double tint)
    {
        // All four calls pass the identical name, model, color and tint, so all four border slots
        // match.
        format.Set(3, StringPool.Lookup(BorderNameId), model, color, tint);
        format.Set(4, StringPool.Lookup(BorderNameId), model, color, tint);
        format.Set(5, StringPool.Lookup(BorderNameId), model, color, tint);
        format.Set(0, StringPool.Lookup(BorderNameId), model, color, tint);
    }
}
