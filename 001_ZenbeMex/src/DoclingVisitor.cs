/*
 * Walks a document tree as a visitor and feeds its content into a ContentTreeBuilder. Paragraphs
 * become headings, list items or text runs, tables become sections of spans, and shapes, equations
 * and comments become images, formatted text or named elements. Runs are filtered through a stack
 * of open fields, so field codes are dropped and hyperlink results carry their address. Headers,
 * footers and comments are only collected during the body walk and are written in
 * VisitDocumentEnd, after all body content. VisitDocumentStart must run before CloseExporter,
 * because it creates the progress notifier that CloseExporter finishes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class DoclingVisitor : DocumentVisitor
{
    /// <summary>
    /// Created in VisitDocumentStart, reported on every paragraph end, and finished and set to null
    /// by CloseExporter.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private SavingNotifier savingNotifier;

    /// <summary>
    /// The text-box shape whose children are being visited, or null in the main flow; while it is
    /// set, paragraph ends do not flush pending shapes.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private ShapeBase currentShape;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ContentTreeBuilder builder;

    /// <summary>
    /// Held as DoclingSaveOptions, so the constructor throws InvalidCastException for any other
    /// SaveOptions type; RenderNonImageShapes is read from it.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.Saving.DoclingSaveOptions saveOptions;

    /// <summary>
    /// May be null, in which case Warn drops every warning.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.IWarningCallback warningCallback;

    /// <summary>
    /// Set in VisitDocumentStart and used to build the Font for equation text.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private Document document;

    /// <summary>
    /// Shapes already written by ProcessInlineShapes; AddPendingShape checks this set so the same
    /// shape is not queued again when the visitor reaches it, and FlushPendingShapes clears it.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly UniqueSet<ShapeBase> exportedShapes = new UniqueSet<ShapeBase>();

    /// <summary>
    /// Shapes reached by the visitor but not yet written; they are exported at the next paragraph
    /// end that falls outside a text box.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<ShapeBase> pendingShapes = new List<ShapeBase>();

    /// <summary>
    /// Stack of open fields, innermost last: pushed at a field start, marked at its separator,
    /// popped at its end.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<FieldState> fields = new List<FieldState>();

    /// <summary>
    /// True during the body walk, so header and footer subtrees are skipped there;
    /// ExportHeadersFooters clears it before visiting the collected ones.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool skipHeadersFooters = true;

    /// <summary>
    /// Headers and footers queued by VisitSectionStart, in the order they will be emitted.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<HeaderFooter> headersFooters = new List<HeaderFooter>();

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<Comment> comments = new List<Comment>();

    /// <summary>
    /// The builder receives all output; the options must be DoclingSaveOptions; the callback may be
    /// null.
    /// </summary>
    internal DoclingVisitor(ContentTreeBuilder d, ZenbeMex.Saving.SaveOptions e, IWarningCallback x)
    {
        this.builder = d;
        this.saveOptions = (ZenbeMex.Saving.DoclingSaveOptions)e;
        this.warningCallback = x;
    }

    /// <summary>
    /// Must follow VisitDocumentStart and run once, since savingNotifier is null before that and
    /// after the first call.
    /// </summary>
    internal void CloseExporter()
    {
        this.savingNotifier.Finish();
        this.savingNotifier = null;
    }

    #region Структура документа

    public override VisitorAction VisitDocumentStart(Document d)
    {
        this.document = d;
        this.savingNotifier = new SavingNotifier(d, (ZenbeMex.Saving.DoclingSaveOptions)this.saveOptions, ZenbeMex.Saving.SavingStageType.Saving);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Headers and footers go first, then comments, so both appear after the body in the builder.
    /// </summary>
    public override VisitorAction VisitDocumentEnd(Document d)
    {
        this.ExportHeadersFooters();
        this.ExportComments();
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Returns Continue only while ExportHeadersFooters visits the collected headers and footers;
    /// in the body walk their subtrees are skipped.
    /// </summary>
    public override VisitorAction VisitHeaderFooterStart(HeaderFooter d)
    {
        if (!this.skipHeadersFooters)
        {
            return VisitorAction.Continue;
        }
        else
        {
            return VisitorAction.SkipThisNode;
        }
    }

    #endregion
    #region Текст

    public override VisitorAction VisitParagraphStart(Paragraph d)
    {
        // Shapes are exported before the paragraph's text is started, so anchored images come
        // ahead of the text.
        this.ProcessInlineShapes(d);
        this.StartComments(d);
        // int.MaxValue means the paragraph is not a heading.
        int directparentid = GetHeadingLevel(d);
        // A list item that is not a heading becomes a styled run with its list id, level number,
        // label text and numbered flag; headings and plain paragraphs go through EnsureLevel. For
        // example, a Heading2 list item labelled "1.1" calls EnsureLevel(2) and then writes "1.1"
        // followed by the separator string in the label's font.
        if (directparentid == int.MaxValue && d.IsListItem)
        {
            ZenbeMex.Lists.ListFormat lf = d.ListFormat;
            ZenbeMex.Lists.ListLevel ll = lf.ListLevel;
            // The last argument is the heading level, which in this branch is always int.MaxValue.
            this.builder.AddRunWithStyle(lf.GetListId(), ll.GetLevelNumber(), d.ListLabel.LabelString, IsNumbered(ll), GetHeadingLevel(d));
        }
        else
        {
            this.builder.EnsureLevel(directparentid);
            if (d.IsListItem)
            {
                string labelstring = d.ListLabel.LabelString;
                if (StringHelper.HasText(labelstring))
                {
                    this.builder.WriteText(labelstring + StringTable.GetString(1247032340), d.ListLabel.Font, null);
                }
            }
        }
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphEnd(Paragraph d)
    {
        // Closes the paragraph's span, telling the builder whether it was the last paragraph of a
        // table cell.
        this.builder.AppendSpanMarker(d.IsEndOfCell);
        EndComments(d);
        // Inside a text box the flush waits until the outer paragraph ends, so floating shapes are
        // not written into the middle of the box.
        if (this.currentShape == null)
        {
            this.FlushPendingShapes();
        }
        if (this.savingNotifier != null)
        {
            this.savingNotifier.ReportProgress();
        }
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRun(Run d)
    {
        // Runs inside field code are dropped: IsInFieldCode is true while any open field has not
        // reached its separator.
        if (!StringHelper.HasText(d.Text) || this.IsInFieldCode())
        {
            return VisitorAction.Continue;
        }
        string hrefValue = null;
        string responseValue = d.Text;
        if (this.fields.Count > 0)
        {
            bool fieldHyperlinkStart = GetCurrentFieldType() == ZenbeMex.Fields.FieldType.FieldHyperlink;
            bool fieldTocStart = GetParentFieldType() == ZenbeMex.Fields.FieldType.FieldTOC;
            bool fieldPageRefStart = GetCurrentFieldType() == ZenbeMex.Fields.FieldType.FieldPageRef;
            bool fieldHyperlinkInside = GetParentFieldType() == ZenbeMex.Fields.FieldType.FieldHyperlink;

            // Two nested cases are written as plain appended text without font or link: a run
            // directly inside a hyperlink nested in a TOC whose text equals the fixed table
            // string, and a run in a PAGEREF nested in a hyperlink. For example, with a field
            // stack of TOC, HYPERLINK, PAGEREF, the current type is PAGEREF and the parent is
            // HYPERLINK, so the page number goes through AppendText.
            if ((fieldHyperlinkStart && fieldTocStart && responseValue == StringTable.GetString(1247087300)) ||
                (fieldPageRefStart && fieldHyperlinkInside))
            {
                this.builder.AppendText(d.Text);
                return VisitorAction.Continue;
            }

            // A run directly in a hyperlink result gets the field's Address as its link, but only
            // when the hyperlink has no sub-address.
            if (fieldHyperlinkStart)
            {
                ZenbeMex.Fields.FieldHyperlink h = (ZenbeMex.Fields.FieldHyperlink)this.GetCurrentField();
                if (h.SubAddress == null)
                {
                    hrefValue = h.Address;
                }
            }
        }
        this.builder.WriteText(responseValue, d.Font, hrefValue);
        return VisitorAction.Continue;
    }

    #endregion
    #region Таблицы

    /// <summary>
    /// Each table becomes one builder section; rows increase its count.
    /// </summary>
    public override VisitorAction VisitTableStart(ZenbeMex.Tables.Table d)
    {
        this.builder.BeginSection();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitTableEnd(ZenbeMex.Tables.Table d)
    {
        this.builder.EndSection();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRowStart(ZenbeMex.Tables.Row d)
    {
        this.builder.IncrementSectionCount();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellStart(ZenbeMex.Tables.Cell d)
    {
        // A cell merged horizontally into the previous one still opens a span, carrying its grid
        // span and the row's heading flag, but the span is closed at once and the cell's content
        // is skipped, so its text is not emitted twice.
        bool merged = d.GetCellProperties().GetHorizontalMerge() == ZenbeMex.Tables.CellMerge.Previous;
        this.builder.OpenSpan(d.GetCellProperties().GetGridSpan(), merged, d.ParentRow.GetRowProperties().GetIsHeading());
        if (merged)
        {
            this.builder.CloseActiveElement();
            return VisitorAction.SkipThisNode;
        }
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellEnd(ZenbeMex.Tables.Cell d)
    {
        this.builder.CloseActiveElement();
        return VisitorAction.Continue;
    }

    #endregion
    #region Поля

    public override VisitorAction VisitFieldStart(ZenbeMex.Fields.FieldStart d)
    {
        // Relies on field start, separator and end nodes being balanced: a separator or end with
        // no open field would index an empty list and throw ArgumentOutOfRangeException.
        this.fields.Add(new FieldState(d));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldSeparator(ZenbeMex.Fields.FieldSeparator d)
    {
        this.fields[this.fields.Count - 1].SetSeparatorSeen(true);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldEnd(ZenbeMex.Fields.FieldEnd d)
    {
        this.fields.RemoveAt(this.fields.Count - 1);
        return VisitorAction.Continue;
    }

    #endregion
    #region Фигуры

    /// <summary>
    /// Children are skipped because ExportShape walks text-box content and group members itself.
    /// </summary>
    public override VisitorAction VisitShapeStart(Shape d)
    {
        this.AddPendingShape(d);
        return VisitorAction.SkipThisNode;
    }

    public override VisitorAction VisitGroupShapeStart(GroupShape d)
    {
        this.AddPendingShape(d);
        return VisitorAction.SkipThisNode;
    }

    #endregion
    #region Комментарии

    /// <summary>
    /// Collected for ExportComments; the comment body is skipped here so its text does not land in
    /// the main flow.
    /// </summary>
    public override VisitorAction VisitCommentStart(Comment d)
    {
        this.comments.Add(d);
        return VisitorAction.SkipThisNode;
    }

    #endregion
    #region Неподдерживаемые

    /// <summary>
    /// Footnotes are dropped with a data-loss warning.
    /// </summary>
    public override VisitorAction VisitFootnoteStart(ZenbeMex.Notes.Footnote d)
    {
        this.Warn(WarningType.DataLoss, string.Format(StringTable.GetString(1247570485), StringTable.GetString(1247570431)));
        return VisitorAction.SkipThisNode;
    }

    public override VisitorAction VisitOfficeMathStart(ZenbeMex.Math.OfficeMath d)
    {
        // The equation is converted to LaTeX with begin/end delimiters set for both inline and
        // display modes, and then all four delimiter strings are removed, so only the bare
        // expression is written, in the equation's run font.
        MathTextExtractor omlc = new MathTextExtractor();
        LatexMathOptions latexOptions = new LatexMathOptions();
        latexOptions.SetDelimiter(MathDelimiter.BeginEndMath);
        latexOptions.SetDelimiter(ZenbeMex.Saving.LatexDisplayMathModeDelimiter.BeginEndDisplayMath);
        var r = omlc.ConvertNode(d, latexOptions);
        r = r.Replace(MathDelimiters.GetOpening(ZenbeMex.Math.OfficeMathDisplayType.Inline, latexOptions), string.Empty).
        Replace(MathDelimiters.GetOpening(ZenbeMex.Math.OfficeMathDisplayType.Display, latexOptions), string.Empty).
        Replace(MathDelimiters.GetClosing(ZenbeMex.Math.OfficeMathDisplayType.Inline, latexOptions), string.Empty).
        Replace(MathDelimiters.GetClosing(ZenbeMex.Math.OfficeMathDisplayType.Display, latexOptions), string.Empty);
        this.builder.WriteFormattedText(r, new ZenbeMex.Font(d.GetRunProperties(), this.document));
        // Skipping the subtree keeps the equation's runs from also being written as ordinary text.
        return VisitorAction.SkipThisNode;
    }

    public override VisitorAction VisitSpecialChar(ZenbeMex.SpecialChar d)
    {
        // The special character is written as a single-character string in its own font, with no
        // link.
        this.builder.WriteText(d.GetCharacter().ToString(), d.Font, null);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSmartTagStart(ZenbeMex.Markup.SmartTag d)
    {
        // Smart tags and structured document tags only raise a warning; Continue still exports
        // their content.
        this.Warn(WarningType.DataLoss, string.Format(StringTable.GetString(1247570412), StringTable.GetString(1247570431)));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitStructuredDocumentTagStart(ZenbeMex.Markup.StructuredDocumentTag d)
    {
        this.Warn(WarningType.DataLoss, string.Format(StringTable.GetString(1247570357), StringTable.GetString(1247570431)));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitStructuredDocumentTagRangeStart(ZenbeMex.Markup.StructuredDocumentTagRangeStart d)
    {
        this.Warn(WarningType.DataLoss, string.Format(StringTable.GetString(1247570357), StringTable.GetString(1247570431)));
        return VisitorAction.Continue;
    }

    #endregion
    #region Колонтитулы

    public override VisitorAction VisitSectionStart(ZenbeMex.Section d)
    {
        // Continuous and new-column sections queue no headers or footers.
        if (d.PageSetup.SectionStart == ZenbeMex.SectionStart.Continuous ||
            d.PageSetup.SectionStart == ZenbeMex.SectionStart.NewColumn)
        {
            return VisitorAction.Continue;
        }

        ZenbeMex.HeaderFooterCollection hfs = d.HeadersFooters;
        bool oddAndEvenDifferent = d.GetSectionProperties().GetDifferentFirstPage();
        // When the section's different-first-page flag is set and the first-page header or footer
        // has content, all six kinds are queued, first-page ones leading. Otherwise only primary
        // and even ones are queued. AddHeaderFooter drops any that are null, linked or empty.
        if ((oddAndEvenDifferent && HasContent(hfs[ZenbeMex.HeaderFooterType.HeaderFirst])) ||
            (oddAndEvenDifferent && HasContent(hfs[ZenbeMex.HeaderFooterType.FooterFirst])))
        {
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.HeaderFirst]);
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.FooterFirst]);
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.HeaderEven]);
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.FooterEven]);
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.HeaderPrimary]);
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.FooterPrimary]);
        }
        else
        {
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.HeaderPrimary]);
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.FooterPrimary]);
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.HeaderEven]);
            this.AddHeaderFooter(hfs[ZenbeMex.HeaderFooterType.FooterEven]);
        }
        return VisitorAction.Continue;
    }

    private static bool HasContent(HeaderFooter d)
    {
        // A header or footer linked to the previous section counts as having no content, so the
        // same content is not queued twice.
        if (d == null || d.IsLinkedToPrevious)
        {
            return false;
        }
        if (IsEmpty(d))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Empty means no children at all, or a single paragraph with no children; a lone paragraph
    /// that holds even an empty run is not treated as empty.
    /// </summary>
    private static bool IsEmpty(HeaderFooter d)
    {
        Node c = d.GetFirstChild();
        if (c == null)
        {
            return true;
        }
        if (c.NodeType == ZenbeMex.NodeType.Paragraph && c == d.GetLastChild())
        {
            if (!HasChildren((Paragraph)c))
            {
                return true;
            }
        }
        return false;
    }

    private static bool HasChildren(Paragraph d)
    {
        return d.GetFirstChild() != null;
    }

    private void AddHeaderFooter(HeaderFooter d)
    {
        if (HasContent(d))
        {
            this.headersFooters.Add(d);
        }
    }

    #endregion
    #region Предупреждения

    private void Warn(WarningType type, string description)
    {
        // Warnings without an explicit source are tagged with the Docling source.
        this.Warn(type, ZenbeMex.WarningSource.Docling, description);
    }

    private void Warn(WarningType type, ZenbeMex.WarningSource source, string description)
    {
        if (this.warningCallback != null)
        {
            this.warningCallback.Warning(new ZenbeMex.WarningInfo(type, source, description));
        }
    }

    #endregion
    #region Визуализация фигур

    private void AddPendingShape(ShapeBase s)
    {
        // Shapes already written by ProcessInlineShapes are not queued again.
        if (!this.exportedShapes.Contains(s))
        {
            this.pendingShapes.Add(s);
        }
    }

    private static int GetHeadingLevel(Paragraph paragraph)
    {
        // Walks up base styles past user-defined ones until it reaches a built-in style or a style
        // with no base, so a user style based on Heading3 yields 3. Title maps to 0, Heading1,
        // ToaHeading and TocHeading to 1, Heading2 to Heading9 to 2 through 9, and anything else
        // to int.MaxValue.
        ZenbeMex.Style current = paragraph.ParagraphFormat.Style;
        while (current.StyleIdentifier == ZenbeMex.StyleIdentifier.User &&
               current.GetBaseStyle() != null)
        {
            current = current.GetBaseStyle();
        }
        switch (current.StyleIdentifier)
        {
            case ZenbeMex.StyleIdentifier.Title: return 0;
            case ZenbeMex.StyleIdentifier.Heading1:
            case ZenbeMex.StyleIdentifier.ToaHeading:
            case ZenbeMex.StyleIdentifier.TocHeading: return 1;
            case ZenbeMex.StyleIdentifier.Heading2: return 2;
            case ZenbeMex.StyleIdentifier.Heading3: return 3;
            case ZenbeMex.StyleIdentifier.Heading4: return 4;
            case ZenbeMex.StyleIdentifier.Heading5: return 5;
            case ZenbeMex.StyleIdentifier.Heading6: return 6;
            case ZenbeMex.StyleIdentifier.Heading7: return 7;
            case ZenbeMex.StyleIdentifier.Heading8: return 8;
            case ZenbeMex.StyleIdentifier.Heading9: return 9;

            default: return int.MaxValue;
        }
    }

    private static bool IsNumbered(ZenbeMex.Lists.ListLevel d)
    {
        // Bullets and levels with no number style count as unnumbered.
        return d.NumberStyle != ZenbeMex.NumberStyle.None &&
               d.NumberStyle != ZenbeMex.NumberStyle.Bullet;
    }

    private void ProcessInlineShapes(Paragraph paragraph)
    {
        // Shapes met before the first run or special character are exported whatever their
        // wrapping; after text has been seen, only inline shapes are. For example, nodes [floating
        // image, run, floating image] export the first image now and leave the second to be queued
        // when the visitor reaches it.
        bool onlyShapesLeft = true;
        for (Node n = paragraph.GetFirstNode(); n != null; n = n.GetNextNode())
        {
            if (n.NodeType == ZenbeMex.NodeType.Run ||
                n.NodeType == ZenbeMex.NodeType.SpecialChar)
            {
                onlyShapesLeft = false;
            }

            ShapeBase shapeBase = n as ShapeBase;
            if (shapeBase != null)
            {
                if (onlyShapesLeft || shapeBase.IsInline)
                {
                    this.ExportShape(shapeBase);
                    // Recording the shape stops VisitShapeStart from queuing it again.
                    this.exportedShapes.Add(shapeBase);
                }
            }
        }
    }

    /// <summary>
    /// Если в документе остались висящие в воздухе фигуры, то реализовываем их.
    /// </summary>
    private void FlushPendingShapes()
    {
        // Works on a snapshot because exporting a text box visits its children, and any shapes
        // there are added to pendingShapes during the loop; those wait for the next flush.
        ShapeBase[] hangingShapes = this.pendingShapes.ToArray();
        this.pendingShapes.Clear();
        foreach (ShapeBase shapeBase in hangingShapes)
        {
            this.ExportShape(shapeBase);
        }
        // Resets the already-exported set for the next stretch of paragraphs.
        this.exportedShapes.Clear();
    }

    private void ExportTextBox(ShapeBase s)
    {
        // The previous shape is saved and restored so nested text boxes return to the outer box's
        // state.
        ShapeBase previousShape = this.currentShape;
        this.currentShape = s;
        // The box's children are visited with this visitor, between a paragraph break and a
        // boundary move, so their paragraphs and runs go through the normal handlers.
        this.builder.AddParagraphBreak();
        for (Node n = s.FirstChild; n != null; n = n.NextSibling)
        {
            n.Accept(this);
        }
        this.builder.MovePastBoundary();
        this.currentShape = previousShape;
    }

    private void ExportGroupShape(ShapeBase d)
    {
        // Each child is cast to ShapeBase and exported in sibling order, so nested groups recurse.
        for (Node n = d.FirstChild; n != null; n = n.NextSiblingNode)
        {
            this.ExportShape((ShapeBase)n);
        }
    }

    private void ExportShape(ShapeBase d)
    {
        // Order of preference: text content, group, supported image, supported fallback image,
        // rendered picture if the options allow it, and otherwise a data-loss warning.
        if (HasTextContent(d))
        {
            this.ExportTextBox(d);
            return;
        }

        if (d.IsGroup)
        {
            this.ExportGroupShape(d);
            return;
        }

        bool shapeIsImage = IsSupportedImage(d);
        if (shapeIsImage)
        {
            ZenbeMex.Drawing.Shape s = (ZenbeMex.Drawing.Shape)d;
            ZenbeMex.Drawing.ImageData id = s.ImageData;
            ZenbeMex.Drawing.ImageSize imageSize = id.ImageSize;
            // The MIME type is derived from the image's stored type.
            string f = StyleRegistry.GetMimeType(ZenbeMex.FileFormatUtil.ImageTypeToFormat(id.ImageType));
            this.builder.AddShape(f, id.ImageBytes, imageSize.WidthPixels, imageSize.HeightPixels);
            return;
        }

        // A shape whose fallback is a supported image is exported as that fallback.
        if (d.GetFallbackShape() != null && IsSupportedImage(d.GetFallbackShape()))
        {
            this.ExportShape(d.GetFallbackShape());
            return;
        }

        if (this.saveOptions.RenderNonImageShapes)
        {
            this.ExportRenderedShape(d);
            return;
        }

        this.Warn(WarningType.DataLoss, StringTable.GetString(1247570226));
    }

    private static bool IsSupportedImage(ShapeBase s)
    {
        // Supported means an image shape that has image data of a known type and positive pixel
        // width and height.
        ZenbeMex.Drawing.Shape sh = s as ZenbeMex.Drawing.Shape;
        if (sh == null)
        {
            return false;
        }
        if (sh.ShapeType != ZenbeMex.Drawing.ShapeType.Image || !sh.HasImage)
        {
            return false;
        }
        ZenbeMex.Drawing.ImageData id = sh.ImageData;
        ZenbeMex.Drawing.ImageType type = id.ImageType;
        if (type == ZenbeMex.Drawing.ImageType.NoImage ||
            type == ZenbeMex.Drawing.ImageType.Unknown)
        {
            return false;
        }
        ZenbeMex.Drawing.ImageSize size = id.ImageSize;
        return size.WidthPixels > 0 && size.HeightPixels > 0;
    }

    private static bool HasTextContent(ShapeBase f)
    {
        // Either a text box, or a plain shape whose story is a text box and that has at least one
        // paragraph.
        if (f.IsTextBox())
        {
            return true;
        }
        if (f.NodeType != ZenbeMex.NodeType.Shape)
        {
            return false;
        }
        Shape sh = (Shape)f;
        return sh.StoryType == ZenbeMex.StoryType.Textbox && sh.FirstParagraph != null;
    }

    private void ExportRenderedShape(ShapeBase d)
    {
        // Charts, and shapes with zero width or height, take their size from the rendered PNG;
        // other shapes convert their width and height from points to pixels.
        byte[] img = RenderToPng(d);

        double imageWidth;
        double imageHeight;
        if (IsChart(d) || MathUtil.IsZero(d.Width) || MathUtil.IsZero(d.Height))
        {
            Bitmap2 png = new Bitmap2(img);
            imageWidth = png.GetWidth();
            imageHeight = png.GetHeight();
        }
        else
        {
            imageWidth = UnitConverter4.PointsToPixels(d.Width);
            imageHeight = UnitConverter4.PointsToPixels(d.Height);
        }
        // Rendered output is always tagged with the fixed type string from the table.
        this.builder.AddShape(StringTable.GetString(1247037158), img, imageWidth, imageHeight);
    }

    private static byte[] RenderToPng(ShapeBase shape)
    {
        // Renders the shape to PNG in memory and rewinds the stream before reading it back.
        ZenbeMex.Rendering.ShapeRenderer shapeRenderer = shape.GetShapeRenderer();
        ZenbeMex.Saving.ImageSaveOptions so = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Png);
        using (System.IO.MemoryStream dstStream = new System.IO.MemoryStream())
        {
            shapeRenderer.Save(dstStream, so);
            dstStream.Position = 0;
            return StreamHelper2.ReadAllBytes(dstStream);
        }
    }

    private static bool IsChart(ShapeBase shape)
    {
        // DML shapes count as charts when their graphic content is a DefaultHandler, and VML
        // shapes when HasChart is true; any other markup throws InvalidOperationException, which
        // ExportRenderedShape does not catch.
        switch (shape.MarkupLanguage)
        {
            case ZenbeMex.Drawing.ShapeMarkupLanguage.Dml:
                object active = shape.GetDmlData()?.GetGraphicData().GetContent();
                return active is DefaultHandler;
            case ZenbeMex.Drawing.ShapeMarkupLanguage.Vml:
                Shape actual = shape as Shape;
                return actual != null && actual.HasChart();
            default: throw new InvalidOperationException();
        }
    }

    #endregion
    #region Комментарии

    /// <summary>
    /// Registers the id of every comment and comment-range start in the paragraph before its text
    /// is written; EndComments unregisters the matching ids at the paragraph end.
    /// </summary>
    private void StartComments(Paragraph d)
    {
        for (Node n = d.GetFirstNode(); n != null; n = n.GetNextNode())
        {
            switch (n.NodeType)
            {
                case ZenbeMex.NodeType.Comment:
                    this.builder.RegisterLevel(((Comment)n).Id);
                    break;

                case ZenbeMex.NodeType.CommentRangeStart:
                    this.builder.RegisterLevel(((CommentRangeStart)n).Id);
                    break;
            }
        }
    }

    private void EndComments(Paragraph d)
    {
        for (Node n = d.GetFirstNode(); n != null; n = n.GetNextNode())
        {
            switch (n.NodeType)
            {
                case ZenbeMex.NodeType.Comment:
                    this.builder.UnregisterLevel(((Comment)n).Id);
                    break;

                case ZenbeMex.NodeType.CommentRangeEnd:
                    this.builder.UnregisterLevel(((CommentRangeEnd)n).Id);
                    break;
            }
        }
    }

    #endregion
    #region Колонтитулы

    private void ExportHeadersFooters()
    {
        // Clearing the flag lets VisitHeaderFooterStart continue, so each queued header or footer
        // is visited after a boundary marker that says whether it is a header.
        this.skipHeadersFooters = false;
        foreach (HeaderFooter hf in this.headersFooters)
        {
            this.builder.AddBoundaryMarker(hf.IsHeader);
            hf.Accept(this);
        }
        this.headersFooters.Clear();
    }

    #endregion
    #region Комментарии

    private void ExportComments()
    {
        foreach (Comment c in this.comments)
        {
            // Trailing whitespace is trimmed and carriage returns become line feeds.
            string commentText = c.GetText().TrimEnd(Array.Empty<char>());
            commentText = commentText.Replace('\r', '\n');
            string commentMetadata = GetCommentMetadata(c);
            // The metadata and the text are joined by the format string only when both have text;
            // otherwise they are simply concatenated, so an empty part adds nothing.
            if (StringHelper.HasText(commentMetadata) && StringHelper.HasText(commentText))
            {
                commentText = string.Format(StringTable.GetString(1247143569), commentMetadata, commentText);
            }
            else
            {
                commentText = commentMetadata + commentText;
            }
            // Keyed by comment Id, matching the ids registered for comment ranges in the body.
            this.builder.AddNamedElement(c.Id, commentText);
        }
        this.comments.Clear();
    }

    private static string GetCommentMetadata(Comment comment)
    {
        string text = comment.Author;
        // The initial is added only when it is non-empty and differs from the author.
        if (!string.IsNullOrEmpty(comment.Initial) && comment.Initial != comment.Author)
        {
            text = string.Format(StringTable.GetString(1247570166), comment.Author, comment.Initial);
        }
        // DateTime.MinValue is taken to mean no date; any other value is converted to UTC before
        // formatting.
        if (comment.DateTime != DateTime.MinValue)
        {
            DateTime dt = comment.DateTime;
            DateTime dt_utc = dt.ToUniversalTime();
            text = string.Format(StringTable.GetString(1247570150), text, dt_utc);
        }
        // The outer wrapper is applied only when there is some text, so a comment with no author,
        // initial or date gets empty metadata.
        if (StringHelper.HasText(text))
        {
            text = string.Format(StringTable.GetString(1247570108), text);
        }
        return text;
    }

    #endregion
    #region Поля

    /// <summary>
    /// True when any open field, not only the innermost, is still before its separator; for
    /// example, an outer field in its result with an inner field still in its code returns true.
    /// </summary>
    private bool IsInFieldCode()
    {
        foreach (FieldState d in this.fields)
        {
            if (!d.IsSeparatorSeen())
            {
                return true;
            }
        }
        return false;
    }

    private ZenbeMex.Fields.Field GetCurrentField()
    {
        // The current field is the top of the stack; GetParentFieldType reads the entry below it.
        if (this.fields.Count == 0)
        {
            return null;
        }
        return this.fields[this.fields.Count - 1].GetFieldStart().GetField();
    }

    private ZenbeMex.Fields.FieldType GetCurrentFieldType()
    {
        if (this.fields.Count == 0)
        {
            return ZenbeMex.Fields.FieldType.FieldNone;
        }

        return this.fields[this.fields.Count - 1].GetFieldStart().FieldType;
    }

    private ZenbeMex.Fields.FieldType GetParentFieldType()
    {
        // With fewer than two open fields there is no parent, so FieldNone is returned.
        if (this.fields.Count < 2)
        {
            return ZenbeMex.Fields.FieldType.FieldNone;
        }
        return this.fields[this.fields.Count - 2].GetFieldStart().FieldType;
    }

    private sealed partial class FieldState
    {
        /// <summary>
        /// The field start this entry tracks, giving access to the field and its type.
        /// </summary>
        private ZenbeMex.Fields.FieldStart fieldStart;

        /// <summary>
        /// Becomes true at the field's separator, which marks the end of the field code and the
        /// start of its result.
        /// </summary>
        private bool separatorSeen;

        internal FieldState(ZenbeMex.Fields.FieldStart d)
        {
            this.SetFieldStart(d);
        }
    }

    #endregion
}
