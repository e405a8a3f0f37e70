/*
 * Applies change-marking formatting to Aspose.Slides objects: thick coloured outlines,
 * solid-coloured text runs, semi-transparent cell fills, table edge borders, and chart, title,
 * series and data-point lines. Colours and font flags come from the StyleSettings passed in. The
 * static Copy/Style methods pass their arguments straight to helper classes. The instance methods
 * read the stored CompareOptions to decide whether to descend into nested text, nodes and shapes.
 * Nested marking happens only when the caller's markNested argument and MarkNestedContent are both
 * true. ApplySlideStyle dispatches each child shape by type to the matching Apply method.
 */
using System;
using GalnoRas.Comparison.Options;
using Aspose.Slides;
using Aspose.Slides.SmartArt;
using Aspose.Slides.Charts;
using System.Drawing;
using System.Linq;

/// <summary>
/// Styles changes found in presentations
/// </summary>
internal sealed class ChangeStyler
{
    #region Fields

    // ===============================================================================================

    /// <summary>
    /// Compare options instance
    /// </summary>
    private readonly CompareOptions _compareOptions;
    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="compareOptions">Compare options instance</param>
    internal ChangeStyler(CompareOptions compareOptions)
    {
        // Only the instance methods read this field: MarkNestedContent, CalculateCoordinates and
        // the per-change-type item styles. The static methods never use it.
        _compareOptions = compareOptions;
    }

    #endregion

    #region Public methods

    #region Compare functions

    internal static void StylePresentations(IPresentation target, IPresentation source)
    {
        // Both presentations are handed unchanged to PresentationMerger; nothing is styled here
        // directly.
        PresentationMerger.MergePresentations(target, source);
    }
    internal static void CopyShapeStyle(IShape target, IShape source)
    {
        ShapeBinder.BindShapes(target, source);
    }
    internal void StyleTable(ITable target, ChartDataBase source)
    {
        // The explicit cast throws InvalidCastException when the object wrapped by source is not
        // an Aspose table.
        TableFormatCopier.CopyTableFormat(target, (Aspose.Slides.ITable)source.ReadSource());
        // Cell bounds are reported only when coordinate calculation is enabled, and only after the
        // format copy has run.
        if (_compareOptions.CalculateCoordinates)
            BoundsReporter.ReportTableCells(source, target);
    }
    internal static void CopyCellStyle(ICell target, ICell source)
    {
        CellPairBinder.MergeCellPair(target, source);
    }
    internal static void CopyObjectStyle(object target, object source)
    {
        // The 'as' casts yield null for anything that is not a portion, so either argument may
        // reach PortionStyler.CopyStyle as null.
        IPortion textTarget = target as IPortion;
        IPortion textSource = source as IPortion;
        PortionStyler.CopyStyle(textTarget, textSource);
    }

    /// <summary>
    /// Compare paragraph format
    /// </summary>
    /// <param name="target">Target format</param>
    /// <param name="source">Source format</param>
    public static void CopyParagraphFormat(IParagraphFormat target, IParagraphFormat source)
    {
        ParagraphFormatStyler.CopyStyle(target, source);
    }
    /// <summary>
    /// Mark shape as deleted/inserted
    /// </summary>
    /// <param name="target">Target shape</param>
    /// <param name="styleSettings">Style settings</param>
    public static void ApplyShapeLineStyle(IShape target, StyleSettings styleSettings)
    {
        // Shapes that have no line format are left untouched rather than failing.
        if (target.LineFormat == null) return;
        // A width of 5 marks inserted or deleted shapes. ApplyShapeStyle uses 2 for moved content,
        // so the two cases can be told apart.
        target.LineFormat.Width = 5;
        target.LineFormat.FillFormat.FillType = FillType.Solid;
        target.LineFormat.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
    }
    /// <summary>
    /// Mark shape as content moved
    /// </summary>
    /// <param name="shape">Shape</param>
    /// <param name="styleSettings">Style settings</param>
    public static void ApplyShapeStyle(IShape shape, StyleSettings styleSettings)
    {
        // This thinner outline separates moved content from the width-5 inserted/deleted outline.
        shape.LineFormat.Width = 2;
        shape.LineFormat.FillFormat.FillType = FillType.Solid;
        shape.LineFormat.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
        // The fill is cleared so only the coloured outline shows.
        shape.FillFormat.FillType = FillType.NoFill;
    }

    /// <summary>
    /// Mark auto shape
    /// </summary>
    /// <param name="autoShape">Auto shape</param>
    /// <param name="styleSettings">Style settings</param>
    /// <param name="markNested">Mark nested portions flag</param>
    public void ApplyAutoShapeStyle(IAutoShape autoShape, StyleSettings styleSettings, bool markNested)
    {
        autoShape.LineFormat.Width = 5;
        autoShape.LineFormat.FillFormat.FillType = FillType.Solid;
        autoShape.LineFormat.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
        // The outline is always drawn. Text runs are recoloured only when both the argument and
        // the option allow it.
        if (markNested && _compareOptions.MarkNestedContent)
        {
            foreach (IParagraph paragraph in autoShape.TextFrame.Paragraphs)
            {
                foreach (IPortion portion in paragraph.Portions)
                {
                    ApplyPortionStyle(portion, styleSettings);
                }
            }
        }
    }
    /// <summary>
    /// Update shape 
    /// </summary>
    /// <param name="part">Shape to take the bounds from</param>
    /// <param name="full">Shape to update</param>
    public static void CopyAutoShapeBounds(IAutoShape part, IAutoShape full)
    {
        // Only shapes with a defined type that are not text holders receive the copied position
        // and size. Placeholders keep their own layout.
        if ((full.ShapeType) != ShapeType.NotDefined && !full.IsTextHolder)
        {
            full.X = part.X;
            full.Y = part.Y;
            full.Width = part.Width;
            full.Height = part.Height;
            // Wrapping is switched on so the text reflows into the copied width.
            full.TextFrame.TextFrameFormat.WrapText = NullableBool.True;
        }
    }
    /// <summary>
    /// Recursively marks shape contents
    /// </summary>
    /// <param name="shape">Shape to mark content of</param>
    /// <param name="styleSettings">Style settings for marking</param>
    /// <param name="markNested">Mark nested portions flag</param>
    public void ApplySlideStyle(ISlide shape, StyleSettings styleSettings, bool markNested)
    {
        // If either flag is false, the slide is left completely unchanged, with no outlines at
        // all.
        if (markNested && _compareOptions.MarkNestedContent)
        {
            foreach (var subShape in shape.Shapes)
            {
                // Types are tested in a fixed order: auto shape, table, SmartArt, chart. Anything
                // else gets the generic outline, which skips shapes that lack a line format.
                IAutoShape autoShape = subShape as IAutoShape;
                if (autoShape != null) ApplyAutoShapeStyle(autoShape, styleSettings, true);
                else if (subShape is Aspose.Slides.ITable) ApplyTableBorderStyle(subShape as Aspose.Slides.ITable, styleSettings, true);
                else if (subShape is ISmartArt) ApplySmartArtStyle(subShape as ISmartArt, styleSettings, true);
                else if (subShape is IChart) ApplyChartStyle(subShape as IChart, styleSettings);
                        else ApplyShapeLineStyle(subShape, styleSettings);
            }
        }
    }

    public static void ApplyPortionStyle(IPortion target, StyleSettings styleSettings)
    {
        // The text colour is set through a solid fill, so FontColor replaces any gradient or
        // pattern the run had.
        target.PortionFormat.FillFormat.FillType = FillType.Solid;
        target.PortionFormat.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
        // An empty HighlightColor means the existing highlight is kept.
        if (!styleSettings.HighlightColor.IsEmpty)
            target.PortionFormat.HighlightColor.Color = styleSettings.HighlightColor;
        // The style flags can only switch formatting on. A false flag leaves the run's current
        // italic, bold, strikethrough or underline as it is.
        if (styleSettings.IsItalic) target.PortionFormat.FontItalic = NullableBool.True;
        if (styleSettings.IsBold) target.PortionFormat.FontBold = NullableBool.True;
        if (styleSettings.IsStrikethrough)
        {
            target.PortionFormat.StrikethroughType = TextStrikethroughType.Single;
        }
        if (styleSettings.IsUnderline)
        {
            target.PortionFormat.FontUnderline = TextUnderlineType.Single;
        }
    }
    public void ApplyCellStyle(ICell cell, StyleSettings styleSettings, bool markNested)
    {
        cell.CellFormat.FillFormat.FillType = FillType.Solid;
        // Alpha is forced to 150 of 255 so the cell text stays readable. For example, a FontColor
        // of pure red becomes ARGB (150, 255, 0, 0).
        Color c = Color.FromArgb(150, styleSettings.FontColor);
        cell.CellFormat.FillFormat.SolidFillColor.Color = c;
        // The fill is always applied. The portions in the cell are recoloured only when markNested
        // and MarkNestedContent are both true.
        if (markNested)
        {
            if (_compareOptions.MarkNestedContent)
            {
                foreach (IParagraph paragraph in cell.TextFrame.Paragraphs)
                {
                    foreach (IPortion portion in paragraph.Portions)
                    {
                        ApplyPortionStyle(portion, styleSettings);
                    }
                }
            }
        }
    }

    public void ApplySmartArtNodeStyle(ISmartArtNode nodeSource, StyleSettings styleSettings, bool markNested)
    {
        {
            // Every shape of the node is outlined regardless of the flags. Only the descent into
            // child nodes depends on them.
            foreach (ISmartArtShape subShape in nodeSource.Shapes)
            {
                subShape.LineFormat.Width = 5;
                subShape.LineFormat.FillFormat.FillType = FillType.Solid;
                subShape.LineFormat.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
            }

            if (markNested && _compareOptions.MarkNestedContent)
            {
                foreach (ISmartArtNode subNode in nodeSource.ChildNodes)
                {
                    // The recursion is depth-first, and it passes true so each deeper level is
                    // gated only by MarkNestedContent.
                    ApplySmartArtNodeStyle(subNode, styleSettings, true);
                }
            }
        }

    }

    public void ApplySmartArtStyle(ISmartArt target, StyleSettings styleSettings, bool markNested)
    {
        // The whole SmartArt frame is outlined first. Its nodes are then handled by
        // ApplySmartArtNodeStyle, which outlines their shapes and recurses.
        target.LineFormat.Width = 5;
        target.LineFormat.FillFormat.FillType = FillType.Solid;
        target.LineFormat.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
        if (markNested)
        {
            if (_compareOptions.MarkNestedContent)
            {
                foreach (ISmartArtNode node in target.Nodes)
                {
                    this.ApplySmartArtNodeStyle(node, styleSettings, true);
                }
            }
        }
    }

    public static void ApplyChartStyle(IChart base1, StyleSettings styleSettings)
    {
        // Only the chart frame's outline is changed. Series, points and title are styled by the
        // separate methods below.
        base1.LineFormat.Width = 5;
        base1.LineFormat.FillFormat.FillType = FillType.Solid;
        base1.LineFormat.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
    }
    public static void ApplyChartLine(IChart target, double width, FillType fillType, Color color)
    {
        // Unlike the other chart methods, this one takes width, fill type and colour directly, so
        // the caller chooses the look.
        target.LineFormat.Width = width;
        target.LineFormat.FillFormat.FillType = fillType;
        target.LineFormat.FillFormat.SolidFillColor.Color = color;
    }
    public static void ApplyChartTitleStyle(IChartTitle target, StyleSettings styleSettings)
    {
        // The line width applies to the title border. The solid colour goes to the title's fill,
        // not to its line.
        target.Format.Line.Width = 5;
        target.Format.Fill.FillType = FillType.Solid;
        target.Format.Fill.SolidFillColor.Color = styleSettings.FontColor;
    }

    public static void ApplyChartSeriesStyle(IChartSeries target, StyleSettings styleSettings)
    {
        // The series is marked by its line alone; its fill is not changed.
        target.Format.Line.Width = 5;
        target.Format.Line.FillFormat.FillType = FillType.Solid;
        target.Format.Line.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
    }


    public static void ApplyDataPointStyle(IChartSeries target, int pointIndex, StyleSettings styleSettings)
    {
        // An index of -1 means there is no matching point, so nothing is styled.
        if (pointIndex == -1) return;
        target.DataPoints[pointIndex].Format.Line.Width = 5;
        target.DataPoints[pointIndex].Format.Fill.FillType = FillType.Solid;
        target.DataPoints[pointIndex].Format.Fill.SolidFillColor.Color = styleSettings.FontColor;
        // The colour is written to both the point's fill and its outline, so filled points and
        // line-only points both show it.
        target.DataPoints[pointIndex].Format.Line.FillFormat.SolidFillColor.Color = styleSettings.FontColor;

    }

    public void ApplyDataPointLabelChanges(IChartSeries target, int pointIndex, TextMeasureBase change)
    {
        IPortion portion;
        // A rebuild happens only when there is a point and the change has children. Otherwise the
        // label stays as it was.
        if (pointIndex != -1 && change.ReadChildren().Count > 0)
        {

            // The first paragraph of the overriding label text is emptied and then rebuilt from
            // the change tree below.
            target.DataPoints[pointIndex].Label.TextFrameForOverriding.Paragraphs[0].Portions.Clear();
            // The walk has two levels: each child of the change, then each ChangeBuilder under it.
            // Every builder's source is used as a portion.
            foreach (ComparisonNode3 modification in change.ReadChildren())
            {
                foreach (ChangeBuilder execute in (modification.ReadChildren()))
                {
                    portion = execute.ReadSource() as IPortion;
                    portion.PortionFormat.FillFormat.FillType = FillType.Solid;
                    // The colour depends on the change type, taken from the matching item style in
                    // the compare options.
                    switch (execute.ReadChangeType())
                    {
                        case ChangeType.StyleChanged:
                            portion.PortionFormat.FillFormat.SolidFillColor.Color = _compareOptions.ChangedItemStyle.FontColor;
                            break;
                        case ChangeType.Inserted:
                            portion.PortionFormat.FillFormat.SolidFillColor.Color = _compareOptions.InsertedItemStyle.FontColor;
                            break;
                        case ChangeType.Deleted:
                            portion.PortionFormat.FillFormat.SolidFillColor.Color = _compareOptions.DeletedItemStyle.FontColor;
                            break;
                        // For Added, NotModified or any other type, the portion is recoloured only
                        // if style changes were recorded. Otherwise its fill becomes solid but
                        // keeps its current colour.
                        case ChangeType.Added:
                        case ChangeType.NotModified:
                        default:
                            if (execute.GetStyleChanges().Count > 0)
                            {
                                portion.PortionFormat.FillFormat.SolidFillColor.Color = _compareOptions.ChangedItemStyle.FontColor;
                            }
                            break;
                    }
                    // Portions are appended in traversal order, so the label text follows the
                    // order of the change tree.
                    target.DataPoints[pointIndex].Label.TextFrameForOverriding.Paragraphs[0].Portions.Add(portion);
                }
            }
        }
    }

    public void ApplyTableBorderStyle(ITable target, StyleSettings styleSettings, bool markNested)
    {
        // Only the table's outer edge is drawn: the left border of the first column, the top of
        // the first row, the right of the last column and the bottom of the last row. In a 1×1
        // table, the single cell receives all four borders.
        foreach (ICell cell in target.Columns[0])
        {
            cell.CellFormat.BorderLeft.FillFormat.FillType = FillType.Solid;
            cell.CellFormat.BorderLeft.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
            cell.CellFormat.BorderLeft.Width = 5;
        }
        foreach (ICell cell in target.Rows[0])
        {
            cell.CellFormat.BorderTop.FillFormat.FillType = FillType.Solid;
            cell.CellFormat.BorderTop.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
            cell.CellFormat.BorderTop.Width = 5;
        }
        foreach (ICell cell in target.Columns[target.Columns.Count - 1])
        {
            cell.CellFormat.BorderRight.FillFormat.FillType = FillType.Solid;
            cell.CellFormat.BorderRight.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
            cell.CellFormat.BorderRight.Width = 5;
        }
        foreach (ICell cell in target.Rows[target.Rows.Count - 1])
        {
            cell.CellFormat.BorderBottom.FillFormat.FillType = FillType.Solid;
            cell.CellFormat.BorderBottom.FillFormat.SolidFillColor.Color = styleSettings.FontColor;
            cell.CellFormat.BorderBottom.Width = 5;
        }
    }

    #endregion

    #endregion
}
