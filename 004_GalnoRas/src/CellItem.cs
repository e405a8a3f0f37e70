/*
 * Adapts an Aspose.Cells cell to the ShapeTextEditor base, so the base's text and font logic reads
 * runs, values, alignment and style from the cell and writes text, fonts, hyperlinks and values
 * back to it. The base font is taken from the cell's style when the item is built, and copies keep
 * it. Copy maps the cell through an IShapeMapper and builds a new item over the mapped cell.
 */
using System;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using Aspose.Cells.Charts;
internal sealed class CellItem : ShapeTextEditor {
    private readonly Aspose.Cells.Cell cell;

    private readonly Aspose.Cells.Font baseFont;

    internal CellItem(Aspose.Cells.Cell cell) {
        this.cell = cell;
        // The base font is read once here from the cell's style. GetBaseFont returns it, and
        // SetTextWithOptions reapplies it after adding a hyperlink.
        baseFont = CreateFont();
    }

    /// <summary>
    /// The copy keeps the source's base font instead of reading the mapped cell's style again.
    /// </summary>
    private CellItem(CellItem source, Aspose.Cells.Cell cell) : base(source) {
        this.cell = cell;
        baseFont = source.baseFont;
    }

    protected override ChainNode2 Copy(IShapeMapper mapper) {
        Aspose.Cells.Cell mappedCell = mapper.MapCell(cell);
        return new CellItem(this, mappedCell);
    }

    protected override Aspose.Cells.FontSetting[] GetCharacters() {
        return cell.GetCharacters();
    }

    protected override Aspose.Cells.Font CreateFont() {
        return cell.GetStyle(false).Font;
    }

    /// <summary>
    /// Only the characters from start for length get the font; the style argument plays no part
    /// here.
    /// </summary>
    protected override void SetFontRange(Aspose.Cells.Font font, int start, int length, ICellStyle style) {
        FontHelper2.CopyFontSettings(font, cell.Characters(start, length).Font);
    }

    /// <summary>
    /// The font settings go into the style's Style object first, and then that style is set on the
    /// whole cell with the style's own flags.
    /// </summary>
    protected override void ApplyFont(Aspose.Cells.Font font, ICellStyle style) {
        FontHelper2.CopyFontSettings(font, style.Style().Font);
        cell.SetStyle(style.Style(), style.StyleFlags());
    }

    protected override void SetText(string text) {
        cell.HtmlString = text;
    }

    /// <summary>
    /// Every text run is first recoloured with the hyperlink theme colour and given a single
    /// underline. Then a one-by-one hyperlink to the address is added at the cell's row and column,
    /// and finally the base font is applied through ApplyFont.
    /// </summary>
    protected override void SetTextWithOptions(string address, ICellStyle style) {
        for (FontNode node = GetFirstRun(); node != null; node = node.GetNext()) {
            node.GetFont().ThemeColor = new Aspose.Cells.ThemeColor(Aspose.Cells.ThemeColorType.Hyperlink, 0d);
            node.GetFont().Underline = Aspose.Cells.FontUnderlineType.Single;
        }

        cell.Worksheet.Hyperlinks.Add(cell.Row, cell.Column, 1, 1, address);
        ApplyFont(baseFont, style);
    }

    internal override Aspose.Cells.TextAlignmentType GetHorizontalAlignment() {
        Aspose.Cells.TextAlignmentType alignment = cell.GetStyle(false).HorizontalAlignment;
        // Any alignment other than the value 1792 is returned as is. For 1792 the result depends
        // on the cell's value type: types 2 and 4 give 259, type 16 gives 1802, and any other type
        // gives 257.
        if ((int)alignment != 1792) {
            return alignment;
        }

        Aspose.Cells.CellValueType valueType = cell.Type;
        if (valueType == (Aspose.Cells.CellValueType)2 || valueType == (Aspose.Cells.CellValueType)4) {
            return (Aspose.Cells.TextAlignmentType)259;
        }

        if (valueType == (Aspose.Cells.CellValueType)16) {
            return (Aspose.Cells.TextAlignmentType)1802;
        }

        return (Aspose.Cells.TextAlignmentType)257;
    }

    protected override bool HasRuns() {
        return true;
    }

    protected override Aspose.Cells.Font GetBaseFont() {
        return baseFont;
    }

    protected override string GetTextValue() {
        return SheetCellHelpers.GetCellText(cell);
    }

    protected override object GetRawValue() {
        return cell.Value;
    }

    protected override void SetRawValue(object value) {
        SheetCellHelpers.SetCellValue(cell, value);
    }

    internal override DefaultValue GetDefaultValue() {
        return DefaultValue.Cell;
    }

    internal override Aspose.Cells.Worksheet GetWorksheet() {
        return cell.Worksheet;
    }

    internal Aspose.Cells.Cell GetCell() {
        return cell;
    }
}
