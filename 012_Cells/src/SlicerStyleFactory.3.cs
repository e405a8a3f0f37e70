/*
 * Builds a named slicer style Block by giving each slicer part its own CellFormat7. The two entry
 * points differ only in the name they look up and the accent theme index they pass. CreateStyle
 * adds formats for the whole table, the header row, the selected and unselected item parts, and
 * the hovered item parts. It uses two shared helpers: CreateSolidFormat and SetBorders.
 */
using System.Drawing;

internal sealed class SlicerStyleFactory
{
    /// <summary>
    /// Passes accent theme index 8; the style name comes from the string pool.
    /// </summary>
    internal static Block CreateChart(Workbook3 workbook)
    {
        return CreateStyle(workbook, StringPool.Lookup(-188040200), 8);
    }

    /// <summary>
    /// Same layout as CreateChart; only the looked-up name differs, and the accent theme index is
    /// 9.
    /// </summary>
    internal static Block CreateAlternateChart(Workbook3 workbook)
    {
        return CreateStyle(workbook, StringPool.Lookup(-188040240), 9);
    }

    /// <summary>
    /// accentTheme colors the whole-table and header borders and tints the selected-item fills; the
    /// other part colors are fixed RGB values.
    /// </summary>
    private static Block CreateStyle(Workbook3 workbook, string name, int accentTheme)
    {
        Block style = new Block(workbook.GetDefaults(), name, workbook.GetPalette());
        string lineStyle = StringPool.Lookup(-187867528);

        // ToArgb packs alpha and RGB into one signed int: opaque black 0xFF000000 becomes
        // -16777216, and opaque white becomes -1.
        int black = Color.FromArgb(255, 0, 0, 0).ToArgb();
        int white = Color.FromArgb(255, 255, 255, 255).ToArgb();
        int grayText = Color.FromArgb(255, 130, 130, 130).ToArgb();
        int lightBorder = Color.FromArgb(255, 204, 204, 204).ToArgb();
        int paleBorder = Color.FromArgb(255, 224, 224, 224).ToArgb();
        int darkBorder = Color.FromArgb(255, 153, 153, 153).ToArgb();

        // A fresh CellFormat7 is made for each part before it is added, so no two parts share one
        // format object.
        CellFormat7 format = new CellFormat7(workbook);
        format.SetColor(0, ColorModel.Theme, 1, 0d);
        format.SetColor(Color.White);
        SetBorders(format, lineStyle, ColorModel.Theme, accentTheme);
        style.Add(Context3.WholeTable, 1, format);

        format = new CellFormat7(workbook);
        format.GetFont().SetBold(true);
        format.SetColor(0, ColorModel.Theme, 1, 0d);
        // The header row sets only border slot 0, while SetBorders sets four slots.
        format.SetBorder(0, lineStyle, ColorModel.Theme, accentTheme, 0d);
        style.Add(Context3.HeaderRow, 1, format);

        format = CreateSolidFormat(workbook, black);
        format.SetColor(1, ColorModel.Rgb, white, 0d);
        format.SetColor(2, ColorModel.Rgb, white, 0d);
        SetBorders(format, lineStyle, ColorModel.Rgb, lightBorder);
        style.Add(PartKind.UnselectedItemWithData, format);

        format = CreateSolidFormat(workbook, grayText);
        format.SetColor(1, ColorModel.Rgb, white, 0d);
        format.SetColor(2, ColorModel.Rgb, white, 0d);
        SetBorders(format, lineStyle, ColorModel.Rgb, paleBorder);
        style.Add(PartKind.UnselectedItemWithNoData, format);

        format = CreateSolidFormat(workbook, black);
        // Slots 1 and 2 get the same theme color and tint; the no-data variant below uses the
        // larger tint.
        format.SetColor(1, ColorModel.Theme, accentTheme, 0.5999938962981048);
        format.SetColor(2, ColorModel.Theme, accentTheme, 0.5999938962981048);
        SetBorders(format, lineStyle, ColorModel.Rgb, darkBorder);
        style.Add(PartKind.SelectedItemWithData, format);

        format = CreateSolidFormat(workbook, grayText);
        format.SetColor(1, ColorModel.Theme, accentTheme, 0.7999816888943144);
        format.SetColor(2, ColorModel.Theme, accentTheme, 0.7999816888943144);
        SetBorders(format, lineStyle, ColorModel.Rgb, lightBorder);
        style.Add(PartKind.SelectedItemWithNoData, format);

        // The gradient runs at angle 90 from stop 0 to stop 1 between two fixed RGB colors; it is
        // built once and applied to every hovered format.
        GradientFill gradient = new GradientFill { Angle = 90, Stops = new double[2], Colors = new CellColor[2] };
        gradient.Stops[0] = 0d;
        CellColor start = new CellColor(false);
        start.SetColor(ColorModel.Rgb, Color.FromArgb(255, 248, 225, 98).ToArgb());
        gradient.Colors[0] = start;
        gradient.Stops[1] = 1d;
        CellColor end = new CellColor(false);
        end.SetColor(ColorModel.Rgb, Color.FromArgb(255, 252, 247, 224).ToArgb());
        gradient.Colors[1] = end;

        PartKind[] hoveredKinds =
        {
            PartKind.HoveredSelectedItemWithData,
            PartKind.HoveredUnselectedItemWithData,
            PartKind.HoveredSelectedItemWithNoData,
            PartKind.HoveredUnselectedItemWithNoData
        };
        // The four hovered kinds get identical formats: black in slot 0, the shared gradient, and
        // dark borders.
        foreach (PartKind kind in hoveredKinds)
        {
            format = new CellFormat7(workbook);
            format.SetColor(0, ColorModel.Rgb, black, 0d);
            GradientFill.ApplyTo(gradient, format);
            SetBorders(format, lineStyle, ColorModel.Rgb, darkBorder);
            style.Add(kind, format);
        }

        return style;
    }

    /// <summary>
    /// Sets color slot 0 and a solid style; callers then fill slots 1 and 2 and the borders
    /// themselves.
    /// </summary>
    private static CellFormat7 CreateSolidFormat(Workbook3 workbook, int fontColor)
    {
        CellFormat7 format = new CellFormat7(workbook);
        format.SetColor(0, ColorModel.Rgb, fontColor, 0d);
        format.SetStyle(BorderStyle4.Solid);
        return format;
    }

    /// <summary>
    /// Gives border slots 3, 4, 5 and 0 the same line style, color model and color, each with tint
    /// 0.
    /// </summary>
    private static void SetBorders(CellFormat7 format, string lineStyle, ColorModel model, int color)
    {
        format.SetBorder(3, lineStyle, model, color, 0d);
        format.SetBorder(4, lineStyle, model, color, 0d);
        format.SetBorder(5, lineStyle, model, color, 0d);
        format.SetBorder(0, lineStyle, model, color, 0d);
    }
}
