/*
 * Marks comparison results in Aspose.Cells workbooks. It draws thick or wide borders in a
 * StyleSettings font color around changed cells, ranges, shapes and charts, and it restyles fonts
 * of inserted or deleted content when MarkNestedContent is on. It also builds colored
 * header/footer strings, colors changed items, joins item names, and copies stored chart
 * properties back onto a chart. Instance methods read the CompareOptions given at construction;
 * the static helpers depend only on their arguments.
 */
using GalnoRas.Comparison.Options;
using System;
using System.Collections.Generic;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;
using Aspose.Cells.Drawing.Texts;

internal sealed class StyleApplier3
{
    private readonly CompareOptions _compareOptions;

    internal StyleApplier3(CompareOptions compareOptions)
    {
        _compareOptions = compareOptions;
    }

    /// <summary>
    /// The note argument is used as the cell name that indexes the comment collection. Any
    /// exception on the first attempt, such as no comment existing at that cell, leads to adding a
    /// comment there and retrying the append once.
    /// </summary>
    internal static void AppendCommentText(Aspose.Cells.Worksheet ws, string note, string author)
    {
        try
        {
            ws.Comments[note].CommentShape.TextBody.AppendText(author);
        }
        catch
        {
            ws.Comments.Add(note);
            ws.Comments[note].CommentShape.TextBody.AppendText(author);
        }
    }

    /// <summary>
    /// Chart shapes get a 5-point wide border on the chart area. Every other shape gets a 3-point
    /// solid outline, and only those shapes can have their paragraph fonts restyled.
    /// </summary>
    internal void ApplyShapeStyle(Shape shape, StyleSettings style, ChangeType ct)
    {
        var chartShape = shape as ChartShape;
        if (chartShape != null)
        {
            chartShape.Chart.ChartArea.Border.Weight = WeightType.WideLine;
            chartShape.Chart.ChartArea.Border.WeightPt = 5.0;
            chartShape.Chart.ChartArea.Border.Color = style.FontColor;
        }
        else
        {
            shape.Line.Weight = 3.0;
            shape.Line.FillType = FillType.Solid;
            shape.Line.SolidFill.Color = style.FontColor;
            if (_compareOptions.MarkNestedContent)
            {
                if (ct == ChangeType.Deleted || ct == ChangeType.Inserted)
                {
                    foreach (TextParagraph textParagraph in shape.TextBody.TextParagraphs)
                    {
                        ApplyFontStyle(textParagraph.Font, style);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Borders are drawn only when a style is given. The stored chart options are applied in every
    /// case, and the container's Target must be a StyleBase or the cast throws.
    /// </summary>
    internal static void ApplyChartStyle(Aspose.Cells.Charts.Chart chart, ContainerBase container, StyleSettings style, ChangeType ct)
    {
        if (style != null)
        {
            chart.ChartArea.Border.Weight = WeightType.WideLine;
            chart.ChartArea.Border.WeightPt = 5.0;
            chart.Line.Color = style.FontColor;
            chart.ChartArea.Border.Color = style.FontColor;
        }
        ApplyChartOptions(chart, (StyleBase)container.Target);
    }

    /// <summary>
    /// All four borders become thick in the font color. The font is changed only for inserted or
    /// deleted changes and only when MarkNestedContent is enabled.
    /// </summary>
    internal void ApplyCellStyle(Style style, StyleSettings ss, ChangeType ct)
    {
        style.SetBorder(BorderType.BottomBorder, CellBorderType.Thick, ss.FontColor);
        style.SetBorder(BorderType.TopBorder, CellBorderType.Thick, ss.FontColor);
        style.SetBorder(BorderType.LeftBorder, CellBorderType.Thick, ss.FontColor);
        style.SetBorder(BorderType.RightBorder, CellBorderType.Thick, ss.FontColor);
        if (_compareOptions.MarkNestedContent)
        {
            if (ct == ChangeType.Deleted || ct == ChangeType.Inserted)
            {
                ApplyFontStyle(style.Font, ss);
            }
        }
    }

    /// <summary>
    /// Color is always replaced. The bold, italic, strikeout and underline flags are only switched
    /// on and never cleared, so existing emphasis on the font survives. The same font object is
    /// returned.
    /// </summary>
    internal static Font ApplyFontStyle(Font font, StyleSettings ss)
    {
        font.Color = ss.FontColor;
        if (ss.IsBold)
        {
            font.IsBold = true;
        }
        if (ss.IsItalic)
        {
            font.IsItalic = true;
        }
        if (ss.IsStrikethrough)
        {
            font.IsStrikeout = true;
        }
        if (ss.IsUnderline)
        {
            font.Underline = FontUnderlineType.Single;
        }
        return font;
    }

    /// <summary>
    /// Level is used as the row and Width as the column, which matches the Cells indexer below.
    /// Only cells on the range's outer edge get borders. For rows 2 to 4 and columns 1 to 3, cell
    /// (2,2) gets a top border, cell (4,3) gets bottom and right borders, and the inner cell (3,2)
    /// gets none. Every child still has a style set: one copied from its target when the target is
    /// a CellStyleBase, and one with default values otherwise.
    /// </summary>
    internal static void ApplyRangeStyles(CellRange range, Worksheet ws, StyleSettings ss, ChangeType ct)
    {
        CellsFactory factory = new CellsFactory();
        foreach (SettingsBase2 area in range.children)
        {
            Style style = factory.CreateStyle();
            if (area.Target is CellStyleBase)
            {
                style.Copy(((CellStyleBase)area.Target).GetAsposeObject() as Style);
            }
            if (BoolArrays.AllTrue(new bool[] { area.Level == range.StartRow, area.Width >= range.StartColumn, area.Width <= range.EndColumn }))
            {
                style.SetBorder(BorderType.TopBorder, CellBorderType.Thick, ss.FontColor);
            }
            if (BoolArrays.AllTrue(new bool[] { area.Level == range.EndRow, area.Width >= range.StartColumn, area.Width <= range.EndColumn }))
            {
                style.SetBorder(BorderType.BottomBorder, CellBorderType.Thick, ss.FontColor);
            }
            if (BoolArrays.AllTrue(new bool[] { area.Width == range.StartColumn, area.Level >= range.StartRow, area.Level <= range.EndRow }))
            {
                style.SetBorder(BorderType.LeftBorder, CellBorderType.Thick, ss.FontColor);
            }
            if (BoolArrays.AllTrue(new bool[] { area.Width == range.EndColumn, area.Level >= range.StartRow, area.Level <= range.EndRow }))
            {
                style.SetBorder(BorderType.RightBorder, CellBorderType.Thick, ss.FontColor);
            }
            ws.Cells[area.Level, area.Width].SetStyle(style);
        }
    }

    internal static string BuildHeaderFooter(string text, StyleSettings settings, ChangeType ct)
    {
        // Uses Excel header/footer codes: &14 sets the font size, &"Arial" sets the font, and &K
        // takes six hex digits of color. A red FontColor (255,0,0) produces &14&"Arial"&KFF0000
        // followed by the text.
        return "&14&\"Arial\"&K" + settings.FontColor.R.ToString("X2") + settings.FontColor.G.ToString("X2") + settings.FontColor.B.ToString("X2") + text;
    }

    /// <summary>
    /// Each element is cast to BoxMetrics by the foreach, and the target of an inserted or deleted
    /// item must be a FontBase, since the as-cast result is dereferenced. Other change types are
    /// left as they are. The list is changed in place and then returned.
    /// </summary>
    internal List<ChangeStateBase> ApplyItemColors(List<ChangeStateBase> operation)
    {
        foreach (BoxMetrics item in operation)
        {
            switch (item.ChangeType)
            {
                case ChangeType.Inserted:
                    (item.Target as FontBase).Color = _compareOptions.InsertedItemStyle.FontColor;
                    break;
                case ChangeType.Deleted:
                    (item.Target as FontBase).Color = _compareOptions.DeletedItemStyle.FontColor;
                    break;
            }
        }
        return operation;
    }

    /// <summary>
    /// Joins the item names in array order with no separator. An empty array gives "", and names
    /// "ab" and "cd" give "abcd".
    /// </summary>
    internal static string ConcatenateTexts(ChangeStateBase[] operations)
    {
        string result = "";
        foreach (BoxMetrics item in operations)
        {
            result += item.ItemName;
        }
        return result;
    }

    /// <summary>
    /// Copies the stored properties onto the chart. Caption and Label are parsed with Enum.Parse,
    /// so they must name a member or hold a numeric value, or an ArgumentException is thrown. Width
    /// is cast directly to LineType.
    /// </summary>
    internal static void ApplyChartOptions(Aspose.Cells.Charts.Chart chart, StyleBase ess)
    {
        chart.ChartArea.Area.BackgroundColor = ess.Tint;
        chart.ChartArea.Area.ForegroundColor = ess.Shade;
        chart.Line.IsAuto = ess.Visibility;
        chart.Line.FormattingType = (ChartLineFormattingType)(Enum.Parse(typeof(ChartLineFormattingType), ess.Caption));
        chart.Line.IsVisible = ess.Active;
        chart.Line.Style = (LineType)(ess.Width);
        chart.GapDepth = ess.Height;
        chart.GapWidth = ess.Depth;
        chart.Style = ess.Weight;
        chart.IsRectangularCornered = ess.Enabled;
        chart.PlotEmptyCellsType = (PlotEmptyCellsType)(Enum.Parse(typeof(PlotEmptyCellsType), ess.Label));
        chart.ShowDataTable = ess.ShowDataTable;
        chart.ShowLegend = ess.Hidden;
    }
}
