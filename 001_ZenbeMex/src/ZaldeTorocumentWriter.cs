/*
 * Builds a word-processing document tree from a stream of calls: page sections, paragraphs, lists,
 * tables, images, headers and footers, footnotes, fields, hyperlinks and bookmarks. mCurrent is
 * the insertion point, and mStack holds the containers above it. Each opening call (a paragraph,
 * table, row, cell or footnote) pushes mCurrent and makes the new node current. Its matching
 * closer (Fill, Apply, Transform, Clip or End) pops it back, so opens and closes must pair
 * exactly. SetDocument comes first, then MoveTo() to clear the document, then AddSegment(width,
 * height) to create a section and body before any content, and ClosePath() last. New runs are
 * placed through mWriteAction, which switches to inserting inside a hyperlink between
 * AddText(string, bool, PropertyBag4) and Begin().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

using Font = ZenbeMex.Font;

/// <summary>
/// Builds a document node tree from the content passed through <see cref="IPathBuilder"/>.
/// </summary>
internal sealed class ZaldeTorocumentWriter : IPathBuilder
{
    /// <summary>
    /// The largest page width or height, in points.
    /// </summary>
    private const float MaxPageSize = 1584f;

    /// <summary>
    /// Untyped stack of the containers above mCurrent; every pop casts back to CompositeNode, so
    /// only composite nodes are ever pushed.
    /// </summary>
    private readonly Stack mStack;
    /// <summary>
    /// Used only in ApplyFont, where a font built from a run's name and size yields the per-run
    /// extra width for text boxes.
    /// </summary>
    private readonly IFontFactory2 mMeasurer;
    /// <summary>
    /// Called once, in UpdateFontSettings, with the two script flags collected while writing runs.
    /// </summary>
    private readonly FontSettingsFactory mFontManager;
    /// <summary>
    /// Read only by GetFootnoteNumberStyle to choose the footnote numbering style.
    /// </summary>
    private readonly IRangeCollection mDoc;
    private readonly IFontCatalog mFontCatalog;
    /// <summary>
    /// Target document; every node constructor here takes it, so SetDocument must run before any
    /// other call.
    /// </summary>
    private Document mOut;
    /// <summary>
    /// Argument of the first footnote opened; ClosePath parses it as the footnote start number.
    /// </summary>
    private string mFootnotePosition;
    /// <summary>
    /// Places each new run: AppendRun normally, InsertRunBeforeHyperlinkEnd while a hyperlink is
    /// open.
    /// </summary>
    private Action<Run> mWriteAction;
    /// <summary>
    /// Insertion point for new nodes, exposed through Target.
    /// </summary>
    private CompositeNode mCurrent;
    /// <summary>
    /// Most recently created section; columns, headers and footers, and image-driven page resizing
    /// all act on it.
    /// </summary>
    private Section mSect;
    /// <summary>
    /// One saved node rather than a stack, so AddSegment(HeaderFooterType) and Write must alternate
    /// without nesting.
    /// </summary>
    private CompositeNode mPrev;
    /// <summary>
    /// FieldEnd node of the open hyperlink; runs are inserted just before it so they become the
    /// link's display text.
    /// </summary>
    private Node mTxBxBBEnd;
    /// <summary>
    /// Non-null while a list is open; every paragraph opened by AddSegment(PropertyBag4) in that
    /// time joins it at mCurrListLevelNumber.
    /// </summary>
    private List mCurrList;
    private int mCurrListLevelNumber;
    /// <summary>
    /// List that was open when a footnote started; End puts it back so footnote paragraphs are not
    /// list items.
    /// </summary>
    private List mSaveList;
    /// <summary>
    /// Widest row seen in the current table, in points; Transform raises it and Apply turns it into
    /// the preferred width.
    /// </summary>
    private float mCurWidth;
    /// <summary>
    /// Running sum of cell widths in the row being built; reset when each row opens and closes.
    /// </summary>
    private float mRowWidth;
    /// <summary>
    /// Table's MarginBottom; Apply turns it into a spacer paragraph after the table and then clears
    /// it.
    /// </summary>
    private float mCurTableAddSpaceAfter;
    /// <summary>
    /// Pending table settings, stored when the table opens and applied in Apply only if the table
    /// has rows; Apply clears all three.
    /// </summary>
    private float? mLeftIndent;
    private float? mCellSpacing;
    /// <summary>
    /// Reset to false whenever a table opens, so wrapping never carries over from a previous table.
    /// </summary>
    private bool mWrapSideBysideTables;
    private TableAlignment? mAlignment;
    /// <summary>
    /// Format of the last run written; AddText(string) without a format reuses it.
    /// </summary>
    private FontSpec mLastFormat;
    /// <summary>
    /// Guards Transform so the first cell's left padding is added to the table indent only once per
    /// table.
    /// </summary>
    private bool mSetIndent;
    /// <summary>
    /// Set when any run reports that script; never cleared except by MoveTo(), and read in
    /// UpdateFontSettings.
    /// </summary>
    private bool mContainsAsian;
    private bool mContainsIndianScript;

    /// <summary>
    /// Initializes a new instance of the <see cref="ZaldeTorocumentWriter"/> class.
    /// </summary>
    /// <param name="d">
    /// Creates the fonts used to measure text.
    /// </param>
    /// <param name="e">
    /// Creates the font settings of the resulting document.
    /// </param>
    /// <param name="x">
    /// Provides the kind of footnote numbering.
    /// </param>
    /// <param name="y">
    /// The font catalog.
    /// </param>
    public ZaldeTorocumentWriter(IFontFactory2 d, FontSettingsFactory e, IRangeCollection x, IFontCatalog y)
    {
        mMeasurer = d;
        mFontManager = e;
        mDoc = x;
        mFontCatalog = y;
        mStack = new Stack();
        // Runs are appended to mCurrent until a hyperlink switches the delegate.
        mWriteAction = AppendRun;
    }

    public CompositeNode Target
    {
        // Whatever node is currently open: a body, paragraph, table, row, cell, footnote or
        // header/footer.
        get { return mCurrent; }
    }

    public void SetDocument(Document d)
    {
        mOut = d;
    }

    /// <summary>
    /// Clears the target and the script flags, so a second document can reuse this writer. mCurrent
    /// is not reset, so a section must be added before writing content.
    /// </summary>
    public void MoveTo()
    {
        mOut.RemoveAllChildren();
        mContainsAsian = false;
        mContainsIndianScript = false;
        // Compatibility options set once here for every document this writer produces.
        mOut.CompatibilityOptions.SplitPgBreakAndParaMark = true;
        mOut.CompatibilityOptions.FootnoteLayoutLikeWW8 = true;
    }

    /// <summary>
    /// Finishes the document, and must run after every run has been written so the script flags are
    /// complete.
    /// </summary>
    public void ClosePath()
    {
        // Null becomes empty so Trim cannot fail; an empty or non-numeric value fails TryParse and
        // leaves the start number unchanged.
        if (mFootnotePosition == null)
            mFootnotePosition = string.Empty;

        // For example, a first footnote argument of " 3 " makes footnotes start at 3.
        if (int.TryParse(mFootnotePosition.Trim(), out var number))
            mOut.FootnoteOptions.StartNumber = number;

        mOut.FootnoteOptions.Columns = 1;
        mOut.FootnoteOptions.NumberStyle = GetFootnoteNumberStyle();

        // Removes whatever node was added last to the current container, so that final node does
        // not appear in the output.
        mCurrent.RemoveChild(mCurrent.LastChild);
        UpdateFontSettings();

        // Page layout is rebuilt after all content and font settings are in place.
        mOut.UpdatePageLayout();
    }

    /// <summary>
    /// Copies document metadata; null or blank title, author, subject or keywords leave the
    /// existing values unchanged.
    /// </summary>
    public void AddSegment(DocumentProperties d)
    {
        if (!string.IsNullOrWhiteSpace(d.cyab()))
            mOut.BuiltInDocumentProperties.Title = d.cyab();

        if (!string.IsNullOrWhiteSpace(d.cyac()))
            mOut.BuiltInDocumentProperties.Author = d.cyac();

        if (!string.IsNullOrWhiteSpace(d.cyad()))
            mOut.BuiltInDocumentProperties.Subject = d.cyad();

        if (!string.IsNullOrWhiteSpace(d.cyae()))
            mOut.BuiltInDocumentProperties.Keywords = d.cyae();

        // Custom properties are added one pair at a time, in the order the collection yields them.
        if (d.cyaf() != null)
            foreach (KeyValuePair<string, string> customProperty in d.cyaf())
                mOut.CustomDocumentProperties.Add(customProperty.Key, customProperty.Value);
    }

    public void AddSegment(float d, float e)
    {
        // Page size with no margins or other settings, which leaves the section defaults in place.
        AddSegment(d, e, new PropertyBag4());
    }

    /// <summary>
    /// Starts a new section with page size d by e, and makes its body the insertion point for the
    /// content that follows.
    /// </summary>
    public void AddSegment(float d, float e, PropertyBag4 x)
    {
        mSect = new Section(mOut);

        PageSetup y = mSect.PageSetup;

        // Only the page size is scaled; for example, 2000 by 1000 gives scale min(0.792, 1.584) =
        // 0.792, so the page becomes 1584 by 792. Margins are not scaled.
        if (IsOversized(d, e))
        {
            float scale = GetScale(d, e);
            // Scale the page to fit within the maximum page size.
            y.PageWidth = d * scale;
            y.PageHeight = e * scale;
        }
        else
        {
            y.PageWidth = d;
            y.PageHeight = e;
        }

        // Each setting is copied only when its key is present, and the unboxing casts require the
        // bag to hold exactly float, bool or int.
        if (x.Contains(PropertyKey.MarginLeft))
            y.LeftMargin = (float)x[PropertyKey.MarginLeft];

        if (x.Contains(PropertyKey.MarginRight))
            y.RightMargin = (float)x[PropertyKey.MarginRight];

        if (x.Contains(PropertyKey.MarginTop))
            y.TopMargin = (float)x[PropertyKey.MarginTop];

        if (x.Contains(PropertyKey.MarginBottom))
            y.BottomMargin = (float)x[PropertyKey.MarginBottom];

        if (x.Contains(PropertyKey.HeaderDistance))
            y.HeaderDistance = (float)x[PropertyKey.HeaderDistance];

        if (x.Contains(PropertyKey.FooterDistance))
            y.FooterDistance = (float)x[PropertyKey.FooterDistance];

        if (x.Contains(PropertyKey.RestartPageNumbering))
            y.RestartPageNumbering = (bool)x[PropertyKey.RestartPageNumbering];

        if (x.Contains(PropertyKey.PageStartingNumber))
            y.PageStartingNumber = (int)x[PropertyKey.PageStartingNumber];

#pragma warning disable CS0618 // Type or member is obsolete
        bool dm;
        if (x.TryGetValue(PropertyKey.OddAndEvenPages, out dm))
            y.OddAndEvenPagesHeaderFooter = dm;
#pragma warning restore CS0618 // Type or member is obsolete

        if (x.TryGetValue(PropertyKey.DifferentFirstPage, out bool en))
            y.DifferentFirstPageHeaderFooter = en;

        if (x.TryGetValue(PropertyKey.SectionStart, out SectionStart ir))
            y.SectionStart = ir;

        // The section goes at the end of the document, and mCurrent moves to its new body without
        // touching mStack.
        mOut.AppendChild(mSect);

        Body body = new Body(mOut);
        mSect.AppendChild(body);

        mCurrent = body;
    }

    /// <summary>
    /// Sets uneven text columns for the current section; one width or none leaves the columns
    /// alone.
    /// </summary>
    public void AddSegment(IReadOnlyList<float> d, IReadOnlyList<float> e)
    {
        if (d.Count > 1)
        {
            PageSetup x = mSect.PageSetup;
            x.TextColumns.EvenlySpaced = false;
            x.TextColumns.SetCount(d.Count);

            for (int y = 0; y < d.Count; y++)
            {
                // A zero or negative width keeps the column's default width; for example, widths
                // {200, 0, 150} set only the first and third.
                if (d[y] > 0)
                    x.TextColumns[y].Width = d[y];
            }

            // Spacings beyond the number of columns are ignored, and a missing or non-positive
            // spacing keeps the default.
            int count = Math.Min(d.Count, e.Count);

            for (int by = 0; by < count; by++)
            {
                if (e[by] > 0)
                    x.TextColumns[by].SpaceAfter = e[by];
            }
        }
    }

    public void Stroke()
    {
        // Adds an empty paragraph and does not change mCurrent.
        mCurrent.AppendChild(new Paragraph(mOut));
    }

    /// <summary>
    /// Opens a paragraph with fixed indents and spacing; it must be closed with Fill.
    /// </summary>
    public void BeginIndentedParagraph(float d, float e, float x, float y)
    {
        Paragraph paragraph = new Paragraph(mOut);
        ParagraphFormat format = paragraph.ParagraphFormat;

        format.LeftIndent = d;
        format.RightIndent = e;
        format.SpaceBefore = x;
        format.SpaceAfter = y;

        mCurrent.AppendChild(paragraph);

        mStack.Push(mCurrent);

        mCurrent = paragraph;
    }

    public void AddSegment(PropertyBag4 d)
    {
        Paragraph e;

        // A new footnote's first paragraph is reused when it has exactly one child node, so the
        // footnote's text goes there instead of into a second paragraph.
        if (mCurrent is Footnote footnote && footnote.FirstParagraph.GetChildNodes(NodeType.Any, false).Count == 1)
            e = footnote.FirstParagraph;
        else
            e = new Paragraph(mOut);

        ParagraphFormat x = e.ParagraphFormat;

        if (d.Contains(PropertyKey.Bidi))
            x.Bidi = (bool)d[PropertyKey.Bidi];

        if (d.Contains(PropertyKey.OutlineLevel))
        {
            x.OutlineLevel = (OutlineLevel)d[PropertyKey.OutlineLevel];
        }

        if (d.Contains(PropertyKey.StyleIdentifier))
        {
            x.StyleIdentifier = (StyleIdentifier)d[PropertyKey.StyleIdentifier];
        }

        if (d.Contains(PropertyKey.LineSpacing))
        {
            // With a line spacing but no rule, the spacing is treated as an exact height.
            if (d.Contains(PropertyKey.LineSpacingRule))
                x.LineSpacingRule = (LineSpacingRule)d[PropertyKey.LineSpacingRule];
            else
                x.LineSpacingRule = LineSpacingRule.Exactly;
            x.LineSpacing = (float)d[PropertyKey.LineSpacing];
        }

        if (d.Contains(PropertyKey.MarginRight))
            x.RightIndent = (float)d[PropertyKey.MarginRight];

        if (d.Contains(PropertyKey.MarginTop))
        {
            float spaceBefore = (float)d[PropertyKey.MarginTop];

            // Out-of-range space before becomes zero; see ClampSpaceBefore.
            x.SpaceBefore = ClampSpaceBefore(spaceBefore);
        }

        if (d.Contains(PropertyKey.MarginBottom))
            x.SpaceAfter = (float)d[PropertyKey.MarginBottom];

        if (d.Contains(PropertyKey.Alignment))
            x.Alignment = (ParagraphAlignment)d[PropertyKey.Alignment];

        if (d.Contains(PropertyKey.WidowControl))
            x.WidowControl = (bool)d[PropertyKey.WidowControl];

        // A tab stop needs both position and leader; it is always left-aligned.
        if (d.Contains(PropertyKey.TabStopPosition) && d.Contains(PropertyKey.TabStopLeader))
            x.TabStops.Add((float)d[PropertyKey.TabStopPosition], TabAlignment.Left, (TabLeader)d[PropertyKey.TabStopLeader]);

        // The paragraph mark's font size and name are mirrored to the bidi variants.
        if (d.Contains(PropertyKey.BreakFontSize))
        {
            e.ParagraphBreakFont.Size = (float)d[PropertyKey.BreakFontSize];
            e.ParagraphBreakFont.SizeBi = e.ParagraphBreakFont.Size;
        }

        if (d.Contains(PropertyKey.BreakFontName))
        {
            e.ParagraphBreakFont.Name = (string)d[PropertyKey.BreakFontName];
            e.ParagraphBreakFont.NameBi = e.ParagraphBreakFont.Name;
        }

        // List paragraphs take indentation from the list level, so MarginLeft and FirstLineIndent
        // apply only outside a list.
        if (mCurrList != null)
        {
            e.ListFormat.List = mCurrList;
            e.ListFormat.ListLevelNumber = mCurrListLevelNumber;
        }
        else
        {
            if (d.Contains(PropertyKey.MarginLeft))
                x.LeftIndent = (float)d[PropertyKey.MarginLeft];

            if (d.Contains(PropertyKey.FirstLineIndent))
                x.FirstLineIndent = (float)d[PropertyKey.FirstLineIndent];
        }

        if (d.Contains(PropertyKey.BackgroundColor))
            e.ParagraphFormat.Shading.BackgroundPatternColor = (Color)d[PropertyKey.BackgroundColor];

        // Guards against appending a reused footnote paragraph that is already the container's
        // last child.
        if (mCurrent.LastChild != e)
            mCurrent.AppendChild(e);

        // Paired with Fill, which pops back to the container.
        mStack.Push(mCurrent);

        mCurrent = e;
    }

    public void Fill()
    {
        // Closer shared by both paragraph openers, and also used after the spacer paragraph in
        // Apply.
        mCurrent = (CompositeNode)mStack.Pop();
    }

    /// <summary>
    /// Each call creates a separate list from a default bullet or number template and restarts at
    /// level 0.
    /// </summary>
    public void AddSegment(OpaqueStage d)
    {
        if (d == OpaqueStage.Bulleted)
            mCurrList = mOut.Lists.Add(ListTemplate.BulletDefault);
        else
            mCurrList = mOut.Lists.Add(ListTemplate.NumberDefault);
        mCurrListLevelNumber = 0;
    }

    public void AddSegment(int d)
    {
        // Sets the level used by the paragraphs opened after this call; it is not checked against
        // the list's level count.
        mCurrListLevelNumber = d;
    }

    public void Reset()
    {
        // Ends the current list; later paragraphs use their own indents again.
        mCurrList = null;
        mCurrListLevelNumber = 0;
    }

    /// <summary>
    /// Opens a table. Alignment, indent, spacing and wrapping are only stored here, because Apply
    /// needs the finished rows to apply them.
    /// </summary>
    public void MoveTo(PropertyBag4 d)
    {
        mCurWidth = 0;
        mWrapSideBysideTables = false;

        Table e = new Table(mOut);

        if (d.Contains(PropertyKey.HorizontalAlignment))
            mAlignment = ToTableAlignment((HorizontalAlignment)d[PropertyKey.HorizontalAlignment]);

        if (d.Contains(PropertyKey.MarginLeft))
            mLeftIndent = (float)d[PropertyKey.MarginLeft];

        if (d.Contains(PropertyKey.CellSpacing))
            mCellSpacing = (float)d[PropertyKey.CellSpacing];

        if (d.Contains(PropertyKey.MarginBottom))
            mCurTableAddSpaceAfter = (float)d[PropertyKey.MarginBottom];

        if (d.Contains(PropertyKey.WrapSideBySide))
            mWrapSideBysideTables = (bool)d[PropertyKey.WrapSideBySide];


        mCurrent.AppendChild(e);

        mStack.Push(mCurrent);

        mCurrent = e;
        // A new table may again add its first cell's padding to its indent.
        mSetIndent = false;
    }

    /// <summary>
    /// Closes the table opened by MoveTo(PropertyBag4); mCurrent must be that table.
    /// </summary>
    public void Apply()
    {
        Table d = (Table)mCurrent;

        // A table without rows skips all formatting but is still popped.
        if (d.FirstRow != null)
        {
            // Added to the indent that Transform already raised by the first cell's left padding.
            if (mLeftIndent != null)
                d.LeftIndent += (float)mLeftIndent;

            if (mAlignment != null)
                d.Alignment = (TableAlignment)mAlignment;

            if (mCellSpacing != null)
                d.CellSpacing = (float)mCellSpacing;

            if (mWrapSideBysideTables)
                d.TextWrapping = TextWrapping.Around;

            // Auto-fit is enabled only when rows have different cell counts.
            d.AllowAutoFit = HasIrregularRows(d);
            // The widest row width, passed with 0 and MaxPageSize to MathUtil.efpg, becomes the
            // preferred width in points.
            float f = MathUtil.efpg(mCurWidth, 0f, MaxPageSize);

            d.PreferredWidth = PreferredWidth.FromPoints(f);

            d.AutoFit(AutoFitBehavior.FixedColumnWidths);
        }

        mAlignment = null;
        mCellSpacing = null;
        mLeftIndent = null;

        // Popped before the spacer, so the spacer paragraph lands in the table's parent.
        mCurrent = (CompositeNode)mStack.Pop();

        // Add the space after the table as an extra paragraph.
        if (mCurTableAddSpaceAfter >= 1)
        {
            // For example, MarginBottom 10 gives an empty-looking paragraph with SpaceAfter 9;
            // values below 1 add nothing.
            BeginIndentedParagraph(0, 0, 0, mCurTableAddSpaceAfter - 1);
            // Goes through WriteRun, so the script flags and mLastFormat are updated by this run
            // as well.
            AddText(StringTable2.Lookup(-2076895500), FontSpec.akfk());
            Fill();
            mCurTableAddSpaceAfter = 0;
        }
    }

    /// <summary>
    /// Opens a row of exact height d, overridden by a Height key when one is present; it must be
    /// closed with Transform.
    /// </summary>
    public void AddSegment(float d, PropertyBag4 e)
    {
        Row x = new Row(mOut);

        mCurrent.AppendChild(x);

        x.RowFormat.HeightRule = HeightRule.Exactly;
        x.RowFormat.Height = d;

        mStack.Push(mCurrent);

        mCurrent = x;
        mRowWidth = 0;

        if (e.Contains(PropertyKey.Height))
            x.RowFormat.Height = (float)e[PropertyKey.Height];
    }

    /// <summary>
    /// Closes the current row; mCurrent must be a Row.
    /// </summary>
    public void Transform()
    {
        Row d = (Row)mCurrent;

        // Add the left padding of the first cell to the table's indent once per table.
        if (d.Cells.Count > 0 && !mSetIndent)
        {
            d.ParentTable.LeftIndent += d.Cells[0].CellFormat.LeftPadding;
            mSetIndent = true;
        }

        // An empty row gets a single empty cell.
        if (d.Cells.Count == 0)
        {
            // A row without cells gets one zero-width cell built from an empty bag, opened and
            // immediately closed with Clip, which leaves mCurrent on the row.
            AddSegment(new PropertyBag4(), true);
            Clip();
        }

        // Only the widest row counts; for example, rows of 300 and 420 points leave mCurrWidth at
        // 420.
        if (mCurWidth < mRowWidth)
            mCurWidth = mRowWidth;

        mRowWidth = 0;

        mCurrent = (CompositeNode)mStack.Pop();
    }

    /// <summary>
    /// Opens a cell; it must be closed with Clip. The flag e decides whether border widths are
    /// applied to the four sides.
    /// </summary>
    public void AddSegment(PropertyBag4 d, bool e)
    {
        Cell x = new Cell(mOut);

        // A missing width gives 0, which also adds nothing to the row width.
        float y = d.Contains(PropertyKey.Width) ? (float)d[PropertyKey.Width] : 0;

        x.CellFormat.Width = y;

        mRowWidth += y;

        if (d.Contains(PropertyKey.PaddingLeft))
            x.CellFormat.LeftPadding = (float)d[PropertyKey.PaddingLeft];

        if (d.Contains(PropertyKey.PaddingRight))
            x.CellFormat.RightPadding = (float)d[PropertyKey.PaddingRight];

        if (d.Contains(PropertyKey.PaddingTop))
            x.CellFormat.TopPadding = (float)d[PropertyKey.PaddingTop];

        if (d.Contains(PropertyKey.PaddingBottom))
            x.CellFormat.BottomPadding = (float)d[PropertyKey.PaddingBottom];

        if (d.Contains(PropertyKey.VerticalAlignment))
            x.CellFormat.VerticalAlignment = (CellVerticalAlignment)d[PropertyKey.VerticalAlignment];

        if (d.Contains(PropertyKey.Color))
            x.CellFormat.Shading.BackgroundPatternColor = (Color)d[PropertyKey.Color];

        if (d.Contains(PropertyKey.VerticalMerge))
            x.CellFormat.VerticalMerge = (CellMerge)d[PropertyKey.VerticalMerge];

        if (d.Contains(PropertyKey.FitText))
            x.CellFormat.FitText = (bool)d[PropertyKey.FitText];

        x.CellFormat.WrapText = true;

        mCurrent.AppendChild(x);

        mStack.Push(mCurrent);

        mCurrent = x;

        // Set the borders of the cell.
        SetBorder(d, BorderAttributeKeys.bbba, x.CellFormat.Borders[BorderType.Left], e);
        SetBorder(d, BorderAttributeKeys.bbbb, x.CellFormat.Borders[BorderType.Right], e);
        SetBorder(d, BorderAttributeKeys.bbbc, x.CellFormat.Borders[BorderType.Top], e);
        SetBorder(d, BorderAttributeKeys.bbbd, x.CellFormat.Borders[BorderType.Bottom], e);
        // The diagonal borders always pass true, so their width is applied whenever its key is
        // present.
        SetBorder(d, BorderAttributeKeys.bbbe, x.CellFormat.Borders[BorderType.DiagonalDown], true);
        SetBorder(d, BorderAttributeKeys.bbbf, x.CellFormat.Borders[BorderType.DiagonalUp], true);
    }

    public void Clip()
    {
        // Closes a cell by restoring the row as mCurrent.
        mCurrent = (CompositeNode)mStack.Pop();
    }

    /// <summary>
    /// Formats level d of the current list; it requires an open list from AddSegment(OpaqueStage)
    /// and a valid level index.
    /// </summary>
    public void AddSegment(int d, PropertyBag4 e)
    {
        if (e.Contains(PropertyKey.FirstLineIndent))
            mCurrList.ListLevels[d].TabPosition = (float)e[PropertyKey.FirstLineIndent];

        if (e.Contains(PropertyKey.NumberPosition))
            mCurrList.ListLevels[d].NumberPosition = (float)e[PropertyKey.NumberPosition];

        if (e.Contains(PropertyKey.TextPosition))
            mCurrList.ListLevels[d].TextPosition = (float)e[PropertyKey.TextPosition];

        if (e.Contains(PropertyKey.FontSize))
            mCurrList.ListLevels[d].Font.Size = (float)e[PropertyKey.FontSize];

        // A picture bullet returns early, skipping start number, font name, colours, number format
        // and style settings.
        if (e.Contains(PropertyKey.PictureBullet))
        {
            mCurrList.ListLevels[d].CreatePictureBullet();
            mCurrList.ListLevels[d].ImageData.ImageBytes = (byte[])e[PropertyKey.PictureBullet];
            // Picture bullets get their font name from the string table.
            mCurrList.ListLevels[d].Font.Name = StringTable2.Lookup(-2076913400);
            return;
        }
        else
        {
            if (e.Contains(PropertyKey.FontSize))
                mCurrList.ListLevels[d].Font.Size = (float)e[PropertyKey.FontSize];
        }

        if (e.Contains(PropertyKey.StartAt))
            mCurrList.ListLevels[d].StartAt = (int)e[PropertyKey.StartAt];

        if (e.Contains(PropertyKey.FontName))
            mCurrList.ListLevels[d].Font.Name = (string)e[PropertyKey.FontName];

        if (e.Contains(PropertyKey.Color))
            mCurrList.ListLevels[d].Font.Color = (Color)e[PropertyKey.Color];

        if (e.Contains(PropertyKey.HighlightColor))
        {
            var highlightColor = (Color)e[PropertyKey.HighlightColor];
            // White, transparent and empty colours are skipped, so the template's highlight stays;
            // the same applies to the background below.
            if (!IsTransparent(highlightColor))
                mCurrList.ListLevels[d].Font.HighlightColor = highlightColor;
        }

        if (e.Contains(PropertyKey.BackgroundColor))
        {
            var c = (Color)e[PropertyKey.BackgroundColor];
            if (!IsTransparent(c))
                mCurrList.ListLevels[d].Font.Shading.BackgroundPatternColor = c;
        }

        if (e.Contains(PropertyKey.NumberFormat))
        {
            mCurrList.ListLevels[d].NumberFormat = (string)e[PropertyKey.NumberFormat];
        }

        if (e.Contains(PropertyKey.NumberStyle))
            mCurrList.ListLevels[d].NumberStyle = (NumberStyle)e[PropertyKey.NumberStyle];

        // Without a FontStyle key the style is Regular, which explicitly clears bold and italic on
        // the level.
        FontStyle y = FontStyle.Regular;

        if (e.Contains(PropertyKey.FontStyle))
            y = (FontStyle)e[PropertyKey.FontStyle];

        if ((y & FontStyle.Italic) == FontStyle.Italic)
        {
            mCurrList.ListLevels[d].Font.Italic = true;
            mCurrList.ListLevels[d].Font.ItalicBi = true;
        }
        else
        {
            mCurrList.ListLevels[d].Font.Italic = false;
            mCurrList.ListLevels[d].Font.ItalicBi = false;
        }

        if ((y & FontStyle.Bold) == FontStyle.Bold)
        {
            mCurrList.ListLevels[d].Font.Bold = true;
            mCurrList.ListLevels[d].Font.BoldBi = true;
        }
        else
        {
            mCurrList.ListLevels[d].Font.Bold = false;
            mCurrList.ListLevels[d].Font.BoldBi = false;
        }
    }

    public void MoveTo(string d, FontSpec e)
    {
        // Writes a subscript run; ClosePath(string, FontSpec) below writes a superscript one.
        WriteRun(d, e, true, false);
    }

    public void ClosePath(string d, FontSpec e)
    {
        WriteRun(d, e, false, true);
    }

    /// <summary>
    /// Adds image bytes x at position d with size e; y decides whether None and Square images sit
    /// behind the text.
    /// </summary>
    public void AddImage(PointF d, SizeF e, byte[] x, bool y, PropertyBag4 z, string hRef = null, string shapeName = null)
    {
        // An oversized image is scaled, and the section page is resized to it. For example, 3168
        // by 1000 becomes 1584 by 500, and a 90-degree rotation swaps the page to 500 by 1584.
        // Margins are not changed.
        if (IsOversized(e.Width, e.Height))
        {
            float scale = GetScale(e.Width, e.Height);
            // Scale the image to fit within the maximum page size.
            e = new SizeF(e.Width * scale, e.Height * scale);

            bool rotated = IsRotatedQuarterTurn(z);
            mSect.PageSetup.PageWidth = rotated ? e.Height : e.Width;
            mSect.PageSetup.PageHeight = rotated ? e.Width : e.Height;
        }

        // embedded image
        Shape shape = new Shape(mOut, ShapeType.Image);
        shape.ImageData.ImageBytes = x;
        shape.Width = e.Width;
        shape.Height = e.Height;

        shape.Bounds = new RectangleF(d, e);
        shape.WrapType = z.Contains(PropertyKey.WrapType) ? (WrapType)z[PropertyKey.WrapType] : WrapType.Inline;

        shape.AnchorLocked = true;
        // Read without a Contains check, so the bag must supply a bool under IsLayoutInCell.
        shape.IsLayoutInCell = (bool)z[PropertyKey.IsLayoutInCell];

        if (!string.IsNullOrWhiteSpace(shapeName))
            shape.Name = shapeName;

        // Any wrap type other than Inline, TopBottom, None or Square throws NotSupportedException.
        switch (shape.WrapType)
        {
            case WrapType.Inline:
                shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Column;
                shape.RelativeVerticalPosition = RelativeVerticalPosition.Paragraph;
                shape.Left = 0;
                shape.Top = 0;
                break;
            case WrapType.TopBottom:
                // Top and bottom wrapping is written as a shape behind the text.
                shape.WrapType = WrapType.None;
                shape.BehindText = true;
                shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
                shape.RelativeVerticalPosition = RelativeVerticalPosition.Paragraph;
                break;
            case WrapType.None:
            case WrapType.Square:
                // The caller's y flag decides whether the shape sits behind the text.
                shape.BehindText = y;
                shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
                shape.RelativeVerticalPosition = RelativeVerticalPosition.Paragraph;
                break;
            default:
                throw new NotSupportedException();
        }

        if (!string.IsNullOrEmpty(hRef))
        {
            shape.HRef = hRef;
            // A hyperlinked image also gets a link target taken from the string table.
            shape.Target = StringTable2.Lookup(-2076720415);
        }

        FlipOrientation flip = z.Contains(PropertyKey.FlipOrientation) ? (FlipOrientation)z[PropertyKey.FlipOrientation] : FlipOrientation.None;

        shape.FlipOrientation = flip;

        float rotation = z.Contains(PropertyKey.Rotation) ? (float)z[PropertyKey.Rotation] : 0;

        shape.Rotation = rotation;

        // Only Square wrapping reads a side and distances, which default to Both and 0; TopBottom
        // was already changed to None above.
        if (shape.WrapType == WrapType.Square)
        {
            WrapSide wrapSide = z.Contains(PropertyKey.WrapSide) ? (WrapSide)z[PropertyKey.WrapSide] : WrapSide.Both;
            float distanceLeft = z.Contains(PropertyKey.DistanceLeft) ? (float)z[PropertyKey.DistanceLeft] : 0;
            float distanceRight = z.Contains(PropertyKey.DistanceRight) ? (float)z[PropertyKey.DistanceRight] : 0;

            shape.WrapSide = wrapSide;
            shape.DistanceLeft = distanceLeft;
            shape.DistanceRight = distanceRight;
        }

        if (z.Contains(PropertyKey.HorizontalAlignment))
            shape.HorizontalAlignment = ToShapeAlignment((HorizontalAlignment)z[PropertyKey.HorizontalAlignment]);

        // Inside a paragraph the shape is added inline. Elsewhere it gets its own paragraph,
        // aligned by ToParagraphAlignment and spaced by MarginTop.
        if (mCurrent is Paragraph)
        {
            mCurrent.AppendChild(shape);
        }
        else
        {
            Paragraph paragraph = new Paragraph(mOut);
            if (z.Contains(PropertyKey.HorizontalAlignment))
                paragraph.ParagraphFormat.Alignment = ToParagraphAlignment((HorizontalAlignment)z[PropertyKey.HorizontalAlignment]);

            if (z.Contains(PropertyKey.MarginTop))
                paragraph.ParagraphFormat.SpaceBefore = (float)z[PropertyKey.MarginTop];

            paragraph.AppendChild(shape);

            mCurrent.AppendChild(paragraph);
        }
    }

    /// <summary>
    /// Switches to the section's existing header or footer of type d, or to a new one not yet in
    /// the tree; close it with Write.
    /// </summary>
    public void AddSegment(HeaderFooterType d)
    {
        mPrev = mCurrent;

        mCurrent = mSect.HeadersFooters[d] ?? new HeaderFooter(mOut, d);
    }

    public void Write()
    {
        HeaderFooter d = (HeaderFooter)mCurrent;

        // A new header or footer is attached only if something was written into it; an empty one
        // is dropped.
        if (d.HasChildNodes && mSect.HeadersFooters[d.HeaderFooterType] == null)
            mSect.HeadersFooters.Add(d);

        mCurrent = mPrev;
    }

    /// <summary>
    /// Inserts a footnote at the end of mCurrent and makes it current; close it with End.
    /// </summary>
    public void AddText(string d)
    {
        DocumentBuilder e = new DocumentBuilder(mOut);
        e.MoveTo(mCurrent);

        Footnote x = e.InsertFootnote(FootnoteType.Footnote, null);

        mStack.Push(mCurrent);

        mCurrent = x;

        // The list is suspended while inside the footnote and restored by End.
        mSaveList = mCurrList;
        mCurrList = null;

        // Only the first footnote's argument is kept; ClosePath parses it as the start number.
        if (mFootnotePosition == null)
            mFootnotePosition = d;
    }

    public void End()
    {
        mCurrent = (CompositeNode)mStack.Pop();
        mCurrList = mSaveList;
    }

    public void MoveTo(string d)
    {
        // Inserts a field into the current node, which must be a paragraph.
        Paragraph e = (Paragraph)mCurrent;

        // Code without the marker string from the table is a simple field; the marker selects the
        // nested-field path.
        if (!d.Contains(StringTable2.Lookup(-2076718641)))
        {
            // Paragraphs added to the last section's body while inserting the simple field are
            // removed afterwards, back to this count.
            int x = mOut.LastSection.Body.Paragraphs.Count;

            // Regular field.
            AppendSimpleField(e, d);
            RemoveExtraParagraphs(x);
        }
        else
        {
            // Field with nested fields.
            AppendComplexField(e, d);
        }
    }

    public void AddText(string d, FontSpec e = null)
    {
        // A null string writes nothing; a null format reuses the previous run's format.
        if (d != null)
            WriteRun(d, e ?? mLastFormat, false, false);
    }

    /// <summary>
    /// Opens a hyperlink to d with empty display text at the end of mCurrent; runs written
    /// afterwards become its text until Begin.
    /// </summary>
    public void AddText(string d, bool e, PropertyBag4 x)
    {
        DocumentBuilder y = new DocumentBuilder(mOut);
        y.MoveTo(mCurrent);

        Field field = y.InsertHyperlink(string.Empty, d, e);

        mTxBxBBEnd = field.Separator;
        // Walks the siblings from the separator to the field's end node, which the following runs
        // are inserted before.
        while (mTxBxBBEnd.NodeType != NodeType.FieldEnd)
        {
            mTxBxBBEnd = mTxBxBBEnd.NextSibling;
        }

        mWriteAction = InsertRunBeforeHyperlinkEnd;
    }

    public void Begin()
    {
        // Ends hyperlink mode: runs are appended again and the end marker is forgotten.
        mWriteAction = AppendRun;

        mTxBxBBEnd = null;
    }

    /// <summary>
    /// Adds an empty bookmark named d at the end of the current node, since start and end are
    /// placed together.
    /// </summary>
    public void ClosePath(string d)
    {
        DocumentBuilder e = new DocumentBuilder(mOut);
        e.MoveTo(mCurrent);
        e.StartBookmark(d);
        e.EndBookmark(d);
    }

    /// <summary>
    /// Returns true if the rows of the table do not all contain the same number of cells.
    /// </summary>
    private static bool HasIrregularRows(Table d)
    {
        // Compares each row's cell count with the first row's; for example, rows of 3, 3 and 2
        // cells return true. The caller ensures the first row exists.
        int rowCellCount = d.FirstRow.Count;
        foreach (Row row in d.Rows)
        {
            if (row.Cells.Count != rowCellCount)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Applies one side's border from the cell bag: key e.bbbj() holds a double width and key
    /// e.bbbi() holds a colour.
    /// </summary>
    private static void SetBorder(PropertyBag4 d, BorderAttributeKeys e, Border x, bool y)
    {
        // Width setting
        double f;
        bool z = d.Contains(e.bbbj());
        f = z ? (double)d[e.bbbj()] : 0;

        // Color setting
        bool az = d.Contains(e.bbbi());
        Color ba = az ? (Color)d[e.bbbi()] : Color.Empty;
        // A width given as zero or less takes the cell's Color key as the border colour, if that
        // colour is not empty.
        if (z && f <= 0 && d.TryGetValue(PropertyKey.Color, out Color bb) && !bb.IsEmpty)
        {
            x.Color = (Color)d[PropertyKey.Color];
        }
        else if (az)
        {
            x.Color = (Color)d[e.bbbi()];
            // An own colour that is empty, with no width or a zero width, turns the line off.
            if (f == 0 && ba.IsEmpty)
                x.LineStyle = LineStyle.None;
        }

        // Clamp the line width to the largest supported value.
        if (y && z)
        {
            // The width is applied only when y is set and the width key exists; for example, 40
            // becomes 31.
            f = Math.Min(f, 31);
            x.LineWidth = f;
        }
    }

    /// <summary>
    /// Returns zero for a space before that is negative or larger than the maximum page size.
    /// </summary>
    /// <param name="d">The space before, in points.</param>
    private static float ClampSpaceBefore(float d)
    {
        // For example, -5 and 2000 both give 0, while 12 stays 12.
        return (d < 0 || d > MaxPageSize) ? 0f : d;
    }

    /// <summary>
    /// Converts the picture alignment to the shape's horizontal alignment.
    /// </summary>
    private static HorizontalAlignment ToShapeAlignment(HorizontalAlignment d)
    {
        // Only Center, Left and Right are accepted; anything else throws.
        switch (d)
        {
            case HorizontalAlignment.Center:
                return HorizontalAlignment.Center;
            case HorizontalAlignment.Left:
                return HorizontalAlignment.Left;
            case HorizontalAlignment.Right:
                return HorizontalAlignment.Right;
            default:
                throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2077000901), d));
        }
    }

    /// <summary>
    /// Converts picture alignment to paragraph alignment.
    /// </summary>
    private static ParagraphAlignment ToParagraphAlignment(HorizontalAlignment d)
    {
        // Inside maps to Justify, and any unlisted value falls back to Left without throwing.
        switch (d)
        {
            case HorizontalAlignment.Center:
                return ParagraphAlignment.Center;
            case HorizontalAlignment.Inside:
                return ParagraphAlignment.Justify;
            case HorizontalAlignment.Left:
                return ParagraphAlignment.Left;
            case HorizontalAlignment.Right:
                return ParagraphAlignment.Right;
            default:
                return ParagraphAlignment.Left;
        }
    }

    /// <summary>
    /// Converts the horizontal alignment to the table alignment.
    /// </summary>
    private static TableAlignment ToTableAlignment(HorizontalAlignment d)
    {
        // Only Center, Left and Right map to table alignment; other values throw.
        switch (d)
        {
            case HorizontalAlignment.Center:
                return TableAlignment.Center;
            case HorizontalAlignment.Left:
                return TableAlignment.Left;
            case HorizontalAlignment.Right:
                return TableAlignment.Right;
            default:
                throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2077000923), d));
        }
    }

    /// <summary>
    /// Determines if the specified color is considered a transparent color.
    /// </summary>
    /// <param name="d">
    /// The <see cref="System.Drawing.Color"/> to check. 
    /// </param>
    /// <returns>
    /// <c>true</c> if the specified color is considered transparent; otherwise, <c>false</c> .
    /// </returns>
    private static bool IsTransparent(Color d)
    {
        // Compares exact ARGB values, so only pure white and those two values match; near-white or
        // other zero-alpha colours count as opaque.
        return d.ToArgb() == Color.White.ToArgb() ||
               d.ToArgb() == Color.Transparent.ToArgb() ||
               d.ToArgb() == Color.Empty.ToArgb();
    }

    private static void AppendSimpleField(Paragraph d, string e)
    {
        // Three names from the string table map to built-in page-count fields; any other code is
        // appended as written.
        if (e == StringTable2.Lookup(-2076809559))
            d.AppendField(FieldType.FieldPage, false);
        else if (e == StringTable2.Lookup(-2076809583))
            d.AppendField(FieldType.FieldNumPages, false);
        else if (e == StringTable2.Lookup(-2076829369))
            d.AppendField(FieldType.FieldSectionPages, false);
        else
            d.AppendField(e);
    }

    private void WriteRun(string d, FontSpec e, bool x, bool y)
    {
        Run z = new Run(mOut, d);

        // Indian and Asian script are tracked across all runs, and the results decide font
        // embedding in ClosePath.
        mContainsIndianScript |= e.akgb();
        mContainsAsian |= e.akfm();

        // x and y turn on subscript or superscript for this run only.
        ApplyFont(z.Font, e, x, y);

        mLastFormat = e;

        // Whichever placement the delegate currently selects, appended or inside a hyperlink.
        mWriteAction(z);
    }

    private void ApplyFont(Font d, FontSpec e, bool x, bool y)
    {
        d.Name = e.akfl();
        // The value from akfl becomes both the name and the bidi name, and akfn becomes both
        // sizes.
        d.NameBi = e.akfl();
        d.Size = e.akfn();
        d.SizeBi = e.akfn();
        d.Bidi = e.akfz();

        if (e.akga().HasValue)
            d.LocaleIdBi = e.akga().Value;

        if (!IsTransparent(e.akft()))
            d.Shading.BackgroundPatternColor = e.akft();

        // Applies only when akfv is nonzero and the current node sits directly inside a text-box
        // shape.
        if (e.akfv() != 0 && mCurrent.ParentNode is Shape)
        {
            Shape textBox = (Shape)mCurrent.ParentNode;
            if (textBox.ShapeType == ShapeType.TextBox)
            {
                // Extra width is the axrd(32) result for a font of this run's name and size, times
                // akfv.
                float extraWidth = mMeasurer.CreateFont(e.akfl(), e.akfn(), FontStyle.Regular).axrd(32) * e.akfv();
                // Widen the text box, and keep it inside the right margin.
                if (textBox.Right + extraWidth < mOut.LastSection.PageSetup.PageWidth && textBox.Width + extraWidth < 1583.0f)
                    textBox.Width += extraWidth;

                // A box whose right edge reaches into the right margin shrinks that margin, with a
                // floor of 36. For example, page 612, margin 72 and right edge 580 give 31, which
                // is raised to 36.
                if (textBox.Right > mOut.LastSection.PageSetup.PageWidth - mOut.LastSection.PageSetup.RightMargin &&
                    textBox.Right < mOut.LastSection.PageSetup.PageWidth)
                {
                    mOut.LastSection.PageSetup.RightMargin = mOut.LastSection.PageSetup.PageWidth - textBox.Right - 1;
                    if (mOut.LastSection.PageSetup.RightMargin < 36)
                        mOut.LastSection.PageSetup.RightMargin = 36;
                }
            }
        }

        d.Color = e.akfs();

        if (e.akfo())
        {
            d.Bold = true;
            d.BoldBi = true;
        }
        else
        {
            d.Bold = false;
            d.BoldBi = false;
        }

        if (e.akfp())
        {
            d.Italic = true;
            d.ItalicBi = true;
        }
        else
        {
            d.Italic = false;
            d.ItalicBi = false;
        }

        if (e.akfq())
            d.Underline = Underline.Single;
        else
            d.Underline = Underline.None;

        d.StrikeThrough = e.akfr();

        // Only ever set true; each Run is new, so unflagged runs keep the default.
        if (x)
            d.Subscript = true;

        if (y)
            d.Superscript = true;

        d.Spacing = e.akfw();
        d.Scaling = e.akfx();
    }

    private void AppendRun(Run d)
    {
        mCurrent.AppendChild(d);
    }

    /// <summary>
    /// Inserting before the FieldEnd places the run in the hyperlink's display text, after earlier
    /// runs.
    /// </summary>
    private void InsertRunBeforeHyperlinkEnd(Run d)
    {
        mCurrent.InsertBefore(d, mTxBxBBEnd);
    }

    private void UpdateFontSettings()
    {
        // Font settings and TrueType embedding follow whether any run contained Asian or Indian
        // script.
        mOut.FontSettings = mFontManager.eust(mContainsAsian, mContainsIndianScript);
        mOut.FontInfos.EmbedTrueTypeFonts = mContainsAsian || mContainsIndianScript;
    }

    private void AppendComplexField(Paragraph d, string e)
    {
        // Two string-table tokens are replaced first; the result is then split on '|'.
        e = e.Replace(StringTable2.Lookup(-2076718641), StringTable2.Lookup(-2077000837))
            .Replace(StringTable2.Lookup(-2076769271), StringTable2.Lookup(-2077000846));

        // The field code holds the main field followed by nested fields in curly braces and text.
        string[] parts = e.Split('|');

        // The first part is the outer field's code; the builder then starts writing at that
        // field's separator.
        Field field = d.AppendField(parts[0]);

        DocumentBuilder builder = new DocumentBuilder(mOut);
        builder.MoveTo(field.Separator);

        foreach (string part in parts.Skip(1))
        {
            // Later parts containing the marker become nested fields with their outer braces
            // trimmed; all other parts are written as literal text.
            if (part.Contains(StringTable2.Lookup(-2076718641)))
            {
                // Field.
                string code = part.Trim('{', '}');
                builder.InsertField(code);
            }
            else
            {
                // Text.
                string text = part;
                builder.Write(text);
            }
        }

        // The outer field is updated so its result reflects the nested content.
        field.Update();
    }

    /// <summary>
    /// Returns true if the width or height exceeds the maximum page size.
    /// </summary>
    /// <param name="d">shape width</param>
    /// <param name="e">shape height</param>
    private bool IsOversized(float d, float e)
    {
        // Strictly greater, so a size of exactly 1584 is not scaled.
        return (d > MaxPageSize || e > MaxPageSize);
    }

    /// <summary>
    /// Returns the scale factor that fits both the width and the height within the maximum page size.
    /// </summary>
    /// <param name="d">shape width</param>
    /// <param name="e">shape height</param>
    private float GetScale(float d, float e)
    {
        // Only called when one side exceeds the limit; for example, 0 by 2000 gives f infinite and
        // y 0.792, so 0.792 is used.
        float f = MaxPageSize / d; // The scale that fits the width.
        float y = MaxPageSize / e; // The scale that fits the height.
        return Math.Min(f, y);
    }

    /// <summary>
    /// Returns whether the rotation is 90 or 270 degrees. If true, the page's width and height are swapped.
    /// </summary>
    /// <param name="d">effect</param>
    private bool IsRotatedQuarterTurn(PropertyBag4 d)
    {
        if (!d.TryGetValue(PropertyKey.Rotation, out float rotation))
            return false;

        // The absolute value makes -90 and -270 count as well; values such as 450 are not reduced
        // first.
        rotation = Math.Abs(rotation);
        return FloatComparer.ztq(rotation, 90d, 0.1) || FloatComparer.ztq(rotation, 270d, 0.1);
    }

    /// <summary>
    /// Removes redundant extra paragraphs.
    /// </summary>
    private void RemoveExtraParagraphs(int d)
    {
        // Removes trailing paragraphs from the last section's body until only d remain.
        while (mOut.LastSection.Body.Paragraphs.Count > d)
            mOut.LastSection.Body.Paragraphs.Remove(mOut.LastSection.Body.LastParagraph);
    }

    /// <summary>
    /// Used to return the style for numbering footnotes.
    /// </summary>
    private NumberStyle GetFootnoteNumberStyle()
    {
        // Any numbering kind other than the three listed falls back to Arabic.
        switch (mDoc.GetRangeOptions())
        {
            case NumberKind.LowerRoman:
                return NumberStyle.LowercaseRoman;
            case NumberKind.LowerLetter:
                return NumberStyle.LowercaseLetter;
            case NumberKind.HindiArabic:
                return NumberStyle.HindiArabic;
            default:
                return NumberStyle.Arabic;
        }
    }
}
