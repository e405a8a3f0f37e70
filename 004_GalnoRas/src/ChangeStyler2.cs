/*
 * Marks changes in a compared ZenbeMex document so they can be seen: deleted, inserted and
 * style-changed nodes get the colors, font flags, borders or strokes of the matching StyleSettings
 * from the compare options, and at high detail it adds explanatory comments. ApplyChangeStyle is
 * the entry point. It picks a style by change kind, may add break comments, then passes the node
 * to ApplyNodeStyle, which either walks the subtree through ApplyNestedStyle or dispatches on node
 * type in ApplyStyleByType. The styleChanges field carries the property changes captured by
 * GetChangedStyle into the comment text built later, in the same call, for shapes and footnotes.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using ZenbeMex.Tables;
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ChangeStyler2
{
    private readonly GalnoRas.Comparison.Options.CompareOptions options;
    private readonly ZenbeMex.Document document;
    /// <summary>
    /// Replaced, not merged, each time GetChangedStyle accepts a node. Only the shape and footnote
    /// comments for a change kind other than inserted or deleted read it, so it must be filled
    /// before ApplyNodeStyle runs on that node.
    /// </summary>
    private System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo> styleChanges = new System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo>();
    internal ChangeStyler2(ZenbeMex.Document document, GalnoRas.Comparison.Options.CompareOptions options)
    {
        this.options = options;
        this.document = document;
    }
    internal ChangeStyler2() { }
    /// <summary>
    /// A null style means the node is left untouched. That happens when a changed node has no style
    /// changes, when style detection is off, or when its type is not in GetChangedStyle's list.
    /// </summary>
    internal void ApplyChangeStyle(ZenbeMex.Node node, IStyledChange change)
    {
        GalnoRas.Comparison.Options.StyleSettings style = null;
        if (change.ChangeKind() == GalnoRas.Comparison.Options.ChangeType.Deleted)
        {
            style = GetDeletedStyle(node, change, style);
        }
        else if (change.ChangeKind() == GalnoRas.Comparison.Options.ChangeType.Inserted)
        {
            style = GetInsertedStyle(node, change, style);
        }
        else
        {
            style = GetChangedStyle(node, change, style);
        }
        if (style != null)
        {
            ApplyNodeStyle(node, style, change.ChangeKind(), change);
            // The trace shows at most the first 30 characters of the node text. A 45-character
            // text is cut to 30; a 12-character text is logged whole.
            LoggerHub.LogTrace(node.GetType().Name + " - style setted. (" + node.GetText().Substring(0, node.GetText().Length >= 30 ? 30 : node.GetText().Length) + ")");
        }
    }
    /// <summary>
    /// Break comments are added before ApplyNodeStyle runs. A comment appended to a paragraph is
    /// therefore already one of its children when the paragraph's children are styled.
    /// </summary>
    private GalnoRas.Comparison.Options.StyleSettings GetDeletedStyle(ZenbeMex.Node node, IStyledChange change, GalnoRas.Comparison.Options.StyleSettings style)
    {
        style = options.DeletedItemStyle;
        AddBreakComments(style, node, change.ChangeKind());
        LoggerHub.LogTrace(node.GetType().Name + " marked as Deleted. (" + node.GetText().Substring(0, node.GetText().Length >= 30 ? 30 : node.GetText().Length) + ")");
        return style;
    }
    private GalnoRas.Comparison.Options.StyleSettings GetInsertedStyle(ZenbeMex.Node node, IStyledChange change, GalnoRas.Comparison.Options.StyleSettings style)
    {
        style = options.InsertedItemStyle;
        AddBreakComments(style, node, change.ChangeKind());
        LoggerHub.LogTrace(node.GetType().Name + " marked as Inserted. (" + node.GetText().Substring(0, node.GetText().Length >= 30 ? 30 : node.GetText().Length) + ")");
        return style;
    }
    /// <summary>
    /// Returns the passed-in style, null from ApplyChangeStyle, unless every condition holds. Math
    /// nodes are not in the type list, so a changed formula gets no style here.
    /// </summary>
    private GalnoRas.Comparison.Options.StyleSettings GetChangedStyle(ZenbeMex.Node node, IStyledChange change, GalnoRas.Comparison.Options.StyleSettings style)
    {
        ComparisonNodeList nodeList = change as ComparisonNodeList;
        // Style changes reach this method either directly from the change or, for a node list,
        // through HasStyleChange(true); either source is enough.
        var hasStyleChange = nodeList != null && nodeList.HasStyleChange(true);
        if ((change.StyleChanges().Length > 0 || hasStyleChange) && options.DetectStyleChanges
            && (node is ZenbeMex.Paragraph || node is ZenbeMex.Run || node is ZenbeMex.Tables.Cell || node is ZenbeMex.Tables.Row || node is ZenbeMex.Tables.Table
            || node is ZenbeMex.Drawing.Shape || node is ZenbeMex.Drawing.GroupShape || node is ZenbeMex.Comment
            || node is ZenbeMex.Markup.StructuredDocumentTag || node is ZenbeMex.Section || node is ZenbeMex.HeaderFooter
            || node is ZenbeMex.Notes.Footnote))
        {
            style = options.ChangedItemStyle;
            // Copies the change's own StyleChanges into the field for later comment text. Changes
            // found only through the node list are not included in the copy.
            styleChanges = new List<GalnoRas.Comparison.Result.StyleChangeInfo>(change.StyleChanges());
        }
        return style;
    }
    /// <summary>
    /// Does nothing below high detail. It runs for inserted and deleted nodes only, and the comment
    /// text uses the lower-cased kind, as in "Line break was deleted.".
    /// </summary>
    private void AddBreakComments(GalnoRas.Comparison.Options.StyleSettings style, ZenbeMex.Node node, GalnoRas.Comparison.Options.ChangeType changeType)
    {
        if (options.DetalisationLevel == GalnoRas.Comparison.Options.DetalisationLevel.High)
        {
            ZenbeMex.Run run = node as ZenbeMex.Run;
            // In ZenbeMex text, "\r" ends a paragraph and "\v" is a manual line break. The
            // comment is appended after the run's siblings in its parent.
            if (run != null && (run.Text.Contains("\r") || run.Text.Contains("\v")))
            {
                ZenbeMex.Comment runComment = new ZenbeMex.Comment(document);
                runComment.SetText("Line break was " + changeType.ToString().ToLower() + ".");
                // The run's comment is styled at once, because styling a run never reaches its
                // parent's children.
                ApplyNodeStyle(runComment, style, changeType, null);
                run.ParentNode.AppendChild(runComment);
            }
            ZenbeMex.Paragraph emptyParagraph = node as ZenbeMex.Paragraph;
            // A paragraph counts as an empty line break when it has no text or no runs.
            if (emptyParagraph != null && (emptyParagraph.GetText() == string.Empty || emptyParagraph.Runs.Count == 0))
            {
                // ContainsShape rejects paragraphs that hold a shape, which have no runs but are
                // not blank lines.
                if (!ContainsShape(emptyParagraph))
                {
                    ZenbeMex.Comment lineBreakComment = new ZenbeMex.Comment(document);
                    lineBreakComment.SetText("Line break was " + changeType.ToString().ToLower() + ".");
                    if (options.MarkLineBreaks)
                    {
                        // With MarkLineBreaks the paragraph mark itself is tinted in the style's
                        // font color. This comment is styled later, when ApplyParagraphStyle
                        // styles the paragraph's children.
                        emptyParagraph.ParagraphBreakFont.Color = style.FontColor;
                    }
                    emptyParagraph.AppendChild(lineBreakComment);
                }
            }
            ZenbeMex.Paragraph pageBreakParagraph = node as ZenbeMex.Paragraph;
            // Non-paragraph nodes get an empty string, which fails the length check below.
            string pageBreakText = pageBreakParagraph != null ? pageBreakParagraph.GetText() : string.Empty;
            // A form-feed character before the last one adds a page break comment. The last
            // character is the paragraph mark, which is itself a form feed at a section's end.
            if (pageBreakText.Length > 1 && pageBreakText.IndexOf('\f', 0, pageBreakText.Length - 1) >= 0)
            {
                ZenbeMex.Comment pageBreakComment = new ZenbeMex.Comment(document);
                pageBreakComment.SetText("Page break was " + changeType.ToString().ToLower() + ".");
                ApplyNodeStyle(pageBreakComment, style, changeType, null);
                pageBreakParagraph.AppendChild(pageBreakComment);
            }
        }
    }
    private static bool ContainsShape(ZenbeMex.Node node)
    {
        // Only direct children are checked, so a shape nested deeper does not count.
        foreach (ZenbeMex.Node child in ((ZenbeMex.Paragraph)node).GetChildNodes(NodeType.Any, false).ToArray())
        {
            if (child is ZenbeMex.Drawing.Shape)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// All four sides get the same single, width-2 line.
    /// </summary>
    internal void ApplyBorderStyles(ZenbeMex.BorderCollection borders, GalnoRas.Comparison.Options.StyleSettings style)
    {
        ApplyBorderStyle(borders.Bottom, style);
        ApplyBorderStyle(borders.Left, style);
        ApplyBorderStyle(borders.Right, style);
        ApplyBorderStyle(borders.Top, style);
    }
    internal static void ApplyBorderStyle(ZenbeMex.Border border, GalnoRas.Comparison.Options.StyleSettings style)
    {
        // Every marked border looks alike: a single line in the style's font color, width 2.
        border.LineStyle = LineStyle.Single;
        border.Color = style.FontColor;
        border.LineWidth = 2;
    }
    /// <summary>
    /// Tells whether a color can be used as a run highlight. Any other color is applied as
    /// background shading instead.
    /// </summary>
    private static bool IsHighlightColor(System.Drawing.Color color)
    {
        // Rebuilding the color from its ARGB value drops any known-color name, so ToHtml returns
        // the "#RRGGBB" form and not a color name. That form leaves out alpha, so alpha does not
        // affect the match.
        string html = ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(color.ToArgb()));
        switch (html)
        {
            case "#FFFF00":
            case "#00FF00":
            case "#00FFFF":
            case "#FF00FF":
            case "#0000FF":
            case "#FF0000":
            case "#000080":
            case "#008080":
            case "#008000":
            case "#800080":
            case "#800000":
            case "#808000":
            case "#808080":
            case "#C0C0C0":
            case "#000000":
                {
                    return true;
                }
        }
        return false;
    }
    /// <summary>
    /// Color and highlight are always set when given. Bold, italic, strikethrough and underline are
    /// only switched on, never off, so formatting already on the run stays.
    /// </summary>
    private static void ApplyRunStyle(ZenbeMex.Run run, GalnoRas.Comparison.Options.StyleSettings style)
    {
        run.Font.Color = style.FontColor;
        if (!style.HighlightColor.IsEmpty)
        {
            if (IsHighlightColor(style.HighlightColor))
            {
                run.Font.HighlightColor = style.HighlightColor;
            }
            else
            {
                run.Font.Shading.BackgroundPatternColor = style.HighlightColor;
            }
        }
        if (style.IsBold)
        {
            run.Font.Bold = true;
        }
        if (style.IsItalic)
        {
            run.Font.Italic = true;
        }
        if (style.IsStrikethrough)
        {
            run.Font.StrikeThrough = true;
        }
        if (style.IsUnderline)
        {
            run.Font.Underline = Underline.Single;
        }
        // Wraps the run text in the style's separators, so a run styled twice gets them twice.
        run.Text = style.StartStringSeparator + run.Text + style.EndStringSeparator;
    }
    /// <summary>
    /// Inserted and deleted paragraphs are styled through their children. A changed paragraph is
    /// only marked at high detail, and only when a change object comes in.
    /// </summary>
    private void ApplyParagraphStyle(ZenbeMex.Paragraph paragraph, IStyledChange change, GalnoRas.Comparison.Options.StyleSettings style, GalnoRas.Comparison.Options.ChangeType changeType)
    {
        if (changeType == GalnoRas.Comparison.Options.ChangeType.Inserted || changeType == GalnoRas.Comparison.Options.ChangeType.Deleted)
        {
            ApplyChildrenStyle(paragraph, style, changeType);
            return;
        }
        if (options.DetalisationLevel == GalnoRas.Comparison.Options.DetalisationLevel.High)
        {
            if (change != null)
            {
                // The change's own style changes are merged with the paragraph-specific ones from
                // GetStyleChanges(true, false). Contains skips entries already present, so
                // duplicates appear once in the comment.
                System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo> changes = new System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo>(change.StyleChanges());
                GalnoRas.Comparison.Result.StyleChangeInfo current;
                foreach (GalnoRas.Comparison.Result.StyleChangeInfo item in (change as ParagraphComparisonItem2).GetStyleChanges(true, false))
                {
                    current = item;
                    if (changes.Contains(current))
                    {
                        continue;
                    }
                    changes.Add(current);
                }
                if (changes.Count > 0)
                {
                    ZenbeMex.Comment comment = new ZenbeMex.Comment(document);
                    String text = "Style of Paragraph was changed: ";
                    foreach (GalnoRas.Comparison.Result.StyleChangeInfo info in changes)
                    {
                        // Double values are rounded to five decimals, half away from zero, so
                        // 12.3456789 shows as 12.34568.
                        if (info.OldValue is double && info.NewValue is double)
                        {
                            text = text + "\n" + info.PropertyName + ": \"" + Math.Round(Convert.ToDouble(info.OldValue), 5, MidpointRounding.AwayFromZero).ToString() + "\" to \"" + Math.Round(Convert.ToDouble(info.NewValue), 5, MidpointRounding.AwayFromZero).ToString() + "\"";
                        }
                        else
                        {
                            text = text + "\n" + info.PropertyName + ": \"" + (info.OldValue?.ToString() ?? "") + "\" to \"" + (info.NewValue?.ToString() ?? "") + "\"";
                        }
                    }
                    comment.SetText(text);
                    // The comment always uses ChangedItemStyle and the StyleChanged kind, whatever
                    // style was passed in. Only the paragraph mark color uses the passed style.
                    ApplyNodeStyle(comment, options.ChangedItemStyle, GalnoRas.Comparison.Options.ChangeType.StyleChanged, null);
                    if (options.MarkLineBreaks)
                    {
                        paragraph.ParagraphBreakFont.Color = style.FontColor;
                    }
                    paragraph.AppendChild(comment);
                }
            }
            else
            {
                // With no change object, as when reached through ApplyChildrenStyle, a changed
                // paragraph's children are styled directly instead of being described.
                ApplyChildrenStyle(paragraph, style, changeType);
            }
        }
    }
    private void ApplyShapeStyle(ZenbeMex.Drawing.Shape shape, GalnoRas.Comparison.Options.StyleSettings style, GalnoRas.Comparison.Options.ChangeType changeType)
    {
        // The outline is drawn for shapes inside a group shape, or for any shape when
        // MarkChangedContent is on.
        if (shape.ParentNode is ZenbeMex.Drawing.GroupShape || options.MarkChangedContent)
        {
            shape.Stroke.Weight = 2;
            shape.Stroke.On = true;
            shape.Stroke.LineStyle = ShapeLineStyle.Single;
            shape.Stroke.Color = style.FontColor;
        }
        // The comment is only added for inline shapes in a paragraph and only when content is not
        // marked directly. The two options pick either an outline or a comment for such shapes.
        if (shape.ParentNode is ZenbeMex.Paragraph && !options.MarkChangedContent && options.DetalisationLevel == GalnoRas.Comparison.Options.DetalisationLevel.High)
        {
            ZenbeMex.Comment comment = new ZenbeMex.Comment(document);
            string text = "";
            if (changeType == GalnoRas.Comparison.Options.ChangeType.Inserted)
            {
                text = "Shape was inserted";
            }
            else if (changeType == GalnoRas.Comparison.Options.ChangeType.Deleted)
            {
                text = "Shape was deleted";
            }
            else
            {
                text = "Style of Shape was changed:";
                foreach (GalnoRas.Comparison.Result.StyleChangeInfo info in styleChanges)
                {
                    if (info.OldValue is double && info.NewValue is double)
                    {
                        text = text + "\n" + info.PropertyName + ": \"" + Math.Round(Convert.ToDouble(info.OldValue), 5, MidpointRounding.AwayFromZero).ToString() + "\" to \"" + Math.Round(Convert.ToDouble(info.NewValue), 5, MidpointRounding.AwayFromZero).ToString() + "\"";
                    }
                    else
                    {
                        text = text + "\n" + info.PropertyName + ": \"" + (info.OldValue?.ToString() ?? "") + "\" to \"" + (info.NewValue?.ToString() ?? "") + "\"";
                    }
                }
            }
            comment.SetText(text);
            ApplyNodeStyle(comment, style, changeType, null);
            // The comment goes to the end of the shape's paragraph, after any text that follows
            // the shape.
            shape.ParentParagraph.AppendChild(comment);
        }
    }
    internal static void ApplyMathStyle(ZenbeMex.Math.OfficeMath officeMath, GalnoRas.Comparison.Options.StyleSettings style)
    {
        // The deep search styles every run inside the formula, nested ones included.
        foreach (ZenbeMex.Run run in officeMath.GetChildNodes(NodeType.Run, true))
        {
            ApplyRunStyle(run, style);
        }
    }
    /// <summary>
    /// Outlines the row: top and bottom of every cell, plus the left of the first cell and the
    /// right of the last. The indexing expects at least one cell.
    /// </summary>
    internal void ApplyRowBorders(ZenbeMex.Tables.Row row, GalnoRas.Comparison.Options.StyleSettings style)
    {
        foreach (ZenbeMex.Node node in row)
        {
            ZenbeMex.Tables.Cell cell = node as ZenbeMex.Tables.Cell;
            ApplyBorderStyle(cell.CellFormat.Borders.Top, style);
            ApplyBorderStyle(cell.CellFormat.Borders.Bottom, style);
        }
        ApplyBorderStyle(row.Cells[0].CellFormat.Borders.Left, style);
        ApplyBorderStyle(row.Cells[row.Cells.Count - 1].CellFormat.Borders.Right, style);
    }
    /// <summary>
    /// Draws only the table's outer frame. Borders between inner rows and columns are left as they
    /// are.
    /// </summary>
    internal void ApplyTableBorders(ZenbeMex.Tables.Table table, GalnoRas.Comparison.Options.StyleSettings style)
    {
        foreach (ZenbeMex.Node firstRowNode in table.FirstRow.Cells)
        {
            ZenbeMex.Tables.Cell firstRowCell = firstRowNode as ZenbeMex.Tables.Cell;
            ApplyBorderStyle(firstRowCell.CellFormat.Borders.Top, style);
        }
        foreach (ZenbeMex.Node lastRowNode in table.LastRow.Cells)
        {
            ZenbeMex.Tables.Cell lastRowCell = lastRowNode as ZenbeMex.Tables.Cell;
            ApplyBorderStyle(lastRowCell.CellFormat.Borders.Bottom, style);
        }
        foreach (ZenbeMex.Node rowNode in table.Rows)
        {
            ZenbeMex.Tables.Row row = rowNode as ZenbeMex.Tables.Row;
            ApplyBorderStyle(row.Cells[0].CellFormat.Borders.Left, style);
            ApplyBorderStyle(row.Cells[row.Cells.Count - 1].CellFormat.Borders.Right, style);
        }
    }
    /// <summary>
    /// Each direct child goes back through ApplyNodeStyle with no change object, so nested
    /// paragraphs take the no-change branch.
    /// </summary>
    private void ApplyChildrenStyle(ZenbeMex.CompositeNode parent, GalnoRas.Comparison.Options.StyleSettings style, GalnoRas.Comparison.Options.ChangeType changeType)
    {
        foreach (ZenbeMex.Node child in parent)
        {
            ApplyNodeStyle(child, style, changeType, null);
        }
    }
    private void ApplyNodeStyle(ZenbeMex.Node node, GalnoRas.Comparison.Options.StyleSettings style, GalnoRas.Comparison.Options.ChangeType changeType, IStyledChange change)
    {
        // Runs always go by type. Other inserted or deleted nodes are walked as subtrees when
        // MarkNestedContent is set.
        if (!(node is ZenbeMex.Run))
        {
            if (changeType == GalnoRas.Comparison.Options.ChangeType.Inserted || changeType == GalnoRas.Comparison.Options.ChangeType.Deleted)
            {
                if (options.MarkNestedContent)
                {
                    ApplyNestedStyle(node, style, changeType);
                    return;
                }
            }
        }
        ApplyStyleByType(node, style, changeType, change);
    }
    /// <summary>
    /// Dispatches on the most specific type first and stops at the first match. Nodes of types not
    /// listed are left unchanged.
    /// </summary>
    private void ApplyStyleByType(ZenbeMex.Node node, GalnoRas.Comparison.Options.StyleSettings style, GalnoRas.Comparison.Options.ChangeType changeType, IStyledChange change)
    {
        ZenbeMex.Paragraph paragraph = node as ZenbeMex.Paragraph;
        if (paragraph != null)
        {
            ApplyParagraphStyle(paragraph, change, style, changeType);
            return;
        }
        ZenbeMex.Run run = node as ZenbeMex.Run;
        if (run != null)
        {
            ApplyRunStyle(run, style);
            return;
        }
        ZenbeMex.Tables.Cell cell = node as ZenbeMex.Tables.Cell;
        if (cell != null)
        {
            ApplyCellStyle(cell, style);
            return;
        }
        ZenbeMex.Tables.Row row = node as ZenbeMex.Tables.Row;
        if (row != null)
        {
            ApplyRowBorders(row, style);
            return;
        }
        ZenbeMex.Tables.Table table = node as ZenbeMex.Tables.Table;
        if (table != null)
        {
            ApplyTableBorders(table, style);
            return;
        }
        ZenbeMex.Drawing.Shape shape = node as ZenbeMex.Drawing.Shape;
        if (shape != null)
        {
            ApplyShapeStyle(shape, style, changeType);
            return;
        }
        ZenbeMex.Math.OfficeMath officeMath = node as ZenbeMex.Math.OfficeMath;
        if (officeMath != null)
        {
            ApplyMathStyle(officeMath, style);
            return;
        }
        ZenbeMex.Section section = node as ZenbeMex.Section;
        if (section != null)
        {
            ApplyBorderStyles(section.PageSetup.Borders, style);
            return;
        }
        ZenbeMex.Notes.Footnote footnote = node as ZenbeMex.Notes.Footnote;
        if (footnote != null)
        {
            ApplyFootnoteStyle(footnote, style, changeType);
            return;
        }
        // These containers carry no border or stroke of their own, so only their direct children
        // are styled.
        if (node is ZenbeMex.HeaderFooter || node is ZenbeMex.Markup.StructuredDocumentTag || node is ZenbeMex.Comment
            || node is ZenbeMex.Drawing.GroupShape)
        {
            ApplyChildrenStyle(node as ZenbeMex.CompositeNode, style, changeType);
        }
    }
    private void ApplyNestedStyle(ZenbeMex.Node node, GalnoRas.Comparison.Options.StyleSettings style, GalnoRas.Comparison.Options.ChangeType changeType)
    {
        // The composite is styled as a whole. Unless that already styled its children, each
        // direct child then goes back through ApplyNodeStyle. Composite children repeat this, so
        // the whole subtree is styled. Non-composite nodes are ignored here.
        if (node is ZenbeMex.CompositeNode composite)
        {
            ApplyStyleByType(composite, style, changeType, null);
            if (composite is ZenbeMex.Paragraph || composite is ZenbeMex.HeaderFooter || composite is ZenbeMex.Markup.StructuredDocumentTag
                || composite is ZenbeMex.Comment || composite is ZenbeMex.Drawing.GroupShape || composite is ZenbeMex.Math.OfficeMath)
            {
                return;
            }
            // Only direct children are taken here; deeper levels are reached through
            // ApplyNodeStyle calling back into this method.
            foreach (ZenbeMex.Node child in composite.GetChildNodes(NodeType.Any, false))
            {
                ApplyNodeStyle(child, style, changeType, null);
            }
        }
    }
    /// <summary>
    /// All four cell borders are marked. A cell with zero width and some text is unmerged and given
    /// a preferred width of 156 points.
    /// </summary>
    private void ApplyCellStyle(ZenbeMex.Tables.Cell cell, GalnoRas.Comparison.Options.StyleSettings style)
    {
        ApplyBorderStyles(cell.CellFormat.Borders, style);
        // Only an exact width of 0.0 takes this branch.
        if (cell.CellFormat.Width.Equals(0.0))
        {
            if (cell.GetText() != string.Empty)
            {
                cell.CellFormat.VerticalMerge = ZenbeMex.Tables.CellMerge.None;
                cell.CellFormat.HorizontalMerge = ZenbeMex.Tables.CellMerge.None;
                cell.CellFormat.PreferredWidth = ZenbeMex.Tables.PreferredWidth.FromPoints(156);
            }
        }
    }
    /// <summary>
    /// The footnote itself is not recolored. At high detail, with MarkChangedContent off, it only
    /// gets an explanatory comment.
    /// </summary>
    private void ApplyFootnoteStyle(ZenbeMex.Notes.Footnote footnote, GalnoRas.Comparison.Options.StyleSettings style, GalnoRas.Comparison.Options.ChangeType changeType)
    {
        if (!options.MarkChangedContent && options.DetalisationLevel == GalnoRas.Comparison.Options.DetalisationLevel.High)
        {
            ZenbeMex.Comment comment = new ZenbeMex.Comment(document);
            string text = "";
            if (changeType == GalnoRas.Comparison.Options.ChangeType.Inserted)
            {
                text = "Footnote was inserted";
            }
            else if (changeType == GalnoRas.Comparison.Options.ChangeType.Deleted)
            {
                text = "Footnote was deleted";
            }
            else
            {
                text = "Style of Footnote was changed:";
                foreach (GalnoRas.Comparison.Result.StyleChangeInfo info in styleChanges)
                {
                    if (info.OldValue is double && info.NewValue is double)
                    {
                        text = text + "\n" + info.PropertyName + ": \"" + Math.Round(Convert.ToDouble(info.OldValue), 5, MidpointRounding.AwayFromZero).ToString() + "\" to \"" + Math.Round(Convert.ToDouble(info.NewValue), 5, MidpointRounding.AwayFromZero).ToString() + "\"";
                    }
                    else
                    {
                        text = text + "\n" + info.PropertyName + ": \"" + (info.OldValue?.ToString() ?? "") + "\" to \"" + (info.NewValue?.ToString() ?? "") + "\"";
                    }
                }
            }
            comment.SetText(text);
            // Start and end share the comment's id, which binds the range to this comment.
            ZenbeMex.CommentRangeStart rangeStart = new ZenbeMex.CommentRangeStart(document, comment.Id);
            ZenbeMex.CommentRangeEnd rangeEnd = new ZenbeMex.CommentRangeEnd(document, comment.Id);
            // Each insert goes after the node before it, leaving the footnote followed by start,
            // end and comment. The comment therefore covers an empty range just after the
            // footnote.
            footnote.ParentNode.InsertAfter(rangeStart, footnote);
            footnote.ParentNode.InsertAfter(rangeEnd, rangeStart);
            ApplyNodeStyle(comment, style, changeType, null);
            footnote.ParentNode.InsertAfter(comment, rangeEnd);
        }
    }
}
