/*
 * Builds the paragraph-level layout tree for one text frame by visiting its content: paragraphs,
 * rows (lines), cells (run sequences), runs, floating shapes and inline objects. EnumerateBlocks
 * resets the per-frame state, can append a line-break run to every line but the last, makes the
 * content accept this visitor, and returns the paragraphs gathered. The visitor methods share
 * mutable state. currentParagraph is the paragraph being filled, and currentContainer is where new
 * parts go. currentPart is the part that consecutive runs with the same formatting extend, and
 * lastRun is the previous run. Clearing currentPart makes the next run start a new part, and
 * EndParagraph keeps only paragraphs that received children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZenbeMex;

internal sealed partial class ParagraphLayoutBuilder : TextFrameLayout
{
    private readonly IBoundsProvider boundsProvider;

    /// <summary>
    /// Looked up per run in ApplyToNode to find a shape frame line that owns the run.
    /// </summary>
    private readonly IRangeCollection shapeRanges;
    /// <summary>
    /// Cells listed in its TabStops become tab parts in VisitCell, and its Leader is stored on the
    /// paragraph.
    /// </summary>
    private readonly ITabStopSource tabStopSource;

    /// <summary>
    /// Converts the line spacing value and supplies a base offset from contentSource in
    /// AddLineSpacing.
    /// </summary>
    private readonly xro spacingConverter;

    private readonly LineSpacingCalculator lineSpacingCalculator;

    /// <summary>
    /// Supplies the fallback formatting in CreateLineBreakPart when no run is available.
    /// </summary>
    private readonly IFontMeasurer fontMeasurer;

    private readonly jfp alignmentResolver;

    /// <summary>
    /// Decides in EnumerateBlocks whether line-break runs are appended and justification is
    /// downgraded.
    /// </summary>
    private readonly pgy lineBreakPolicy;
    /// <summary>
    /// Either the paragraph itself or a language container opened by StartPart; reset to the
    /// paragraph at each paragraph start.
    /// </summary>
    private LayoutElement3 currentContainer;

    /// <summary>
    /// The part that receives text from runs with matching formatting; null forces the next run to
    /// open a new part.
    /// </summary>
    private LayoutPart2 currentPart;

    private ContainerNode2 currentParagraph;

    /// <summary>
    /// Recreated on each EnumerateBlocks call that has content, and returned as its result.
    /// </summary>
    private List<ContainerNode2> paragraphs;

    /// <summary>
    /// Reset per frame, not per paragraph, so EndParagraph and formatting checks may see a run from
    /// an earlier paragraph.
    /// </summary>
    private RunFormatting lastRun;

    /// <summary>
    /// Top-left of the current paragraph's bounds; floating shapes are placed vertically relative
    /// to it.
    /// </summary>
    private PointF paragraphOrigin;

    private ContentSource2 contentSource;

    /// <summary>
    /// Its type picks behaviour: TextCell enables outline levels, ConnectorSegment makes shape X
    /// relative, and HeaderFooterContent affects line spacing.
    /// </summary>
    private Container<LayoutContext8> container;

    /// <summary>
    /// Non-negative indent captured at paragraph start and added to each shape's vertical position.
    /// </summary>
    private float indent;

    /// <summary>
    /// Set to a cell that carries markers; while set, its runs skip part building in ApplyToNode
    /// and EndLine always emits a line-break part.
    /// </summary>
    private RunSequence currentSequence;

    private LayoutElement2 frameElement;

    /// <summary>
    /// True when the frame container is a TextCell; enables outline levels and TOC bookmark ids.
    /// </summary>
    private bool isTextCell;
    /// <summary>
    /// Set when line-break runs were appended, which turns Justify alignment into Left.
    /// </summary>
    private bool insertLineBreaks;

    public ParagraphLayoutBuilder(ILayoutSource source, LayoutOptions8 options, IBoundsProvider boundsProvider, IRangeCollection shapeRanges, ITabStopSource tabStopSource, xro spacingConverter, LineSpacingCalculator lineSpacingCalculator, IFontMeasurer fontMeasurer, jfp alignmentResolver, pgy lineBreakPolicy)
        : base(source, options)
    {
        this.boundsProvider = boundsProvider;
        this.shapeRanges = shapeRanges;
        this.tabStopSource = tabStopSource;
        this.spacingConverter = spacingConverter;
        this.lineSpacingCalculator = lineSpacingCalculator;
        this.fontMeasurer = fontMeasurer;
        this.alignmentResolver = alignmentResolver;
        this.lineBreakPolicy = lineBreakPolicy;
    }

    public override void VisitParagraph(ParagraphBoundsGroup paragraph)
    {
        // The indent is read before building properties and cleared after, so
        // CreateEmptyParagraphProperties and AddLineSpacing, which call GetIndent, still see the
        // original value.
        this.indent = Math.Max(this.GetIndent(), 0f);
        PropertyBag4 text2 = this.CreateParagraphProperties(paragraph);
        this.SetIndent(0f);
        this.currentParagraph = new ContainerNode2(text2);
        this.paragraphOrigin = paragraph.Bounds().Location;
        // The first run of the paragraph must open a fresh part, and language containers never
        // span paragraphs.
        this.currentPart = null;
        this.currentContainer = this.currentParagraph;
        this.StartParagraph();
        base.VisitParagraph(paragraph);
    }

    public override void VisitRow(Paragraph2 row)
    {
        // Closes the previous line before this row's content is visited, either by extending the
        // open part or by adding a separate line-break part.
        this.EndLine();
        base.VisitRow(row);
    }

    public override void VisitCell(RunSequence cell)
    {
        // Marker lookup for this cell; a null anywhere in the chain means an ordinary cell.
        ISet<hyl> set = contentSource?.ervz()?.ecei(cell);
        if (set != null)
        {
            // Marker cells get an empty-text part styled from their first run, followed by one jhc
            // per marker; every branch here needs at least one run in the cell.
            currentParagraph.bigh(new LayoutPart2(string.Empty, FootnoteStyle.Plain, this.CreateRunProperties(cell.GetRuns()[0]), 0, cell.GetRuns()[0].GetSpacing(), cell.GetRuns()[0].GetFontInfo().axri()));
            foreach (hyl marker in set)
            {
                currentParagraph.bigh(new jhc(marker));
            }
            // Recording the cell makes ApplyToNode pass its runs to the base without merging them
            // into parts.
            this.currentSequence = cell;
        }
        else
        {
            float num;
            float num2;
            // Ordinary cells clear currentSequence and are visited normally; cells listed as tab
            // stops are not visited further.
            if (!this.tabStopSource.TabStops().Contains(cell))
            {
                this.currentSequence = null;
                base.VisitCell(cell);
            }
            else
            {
                RunFormatting run = cell.GetRuns()[0];
                // The tab part becomes currentPart, so a following run whose formatting matches
                // lastRun is appended to it.
                this.currentPart = new LayoutPart2(StringTable2.Lookup(-2076952992), FootnoteStyle.Plain, this.CreateRunProperties(run), 0, run.GetSpacing(), run.GetColorIndex(), 100, run.GetFontInfo().axri());
                this.currentContainer.bigh(this.currentPart);
                num = Convert.ToSingle(this.currentParagraph.bigg()[PropertyKey.FirstLineIndentation]);
                num2 = GetCellOffset(cell);
                // The limit is first-line indentation plus the cell offset; for example,
                // indentation 36 and offset 12 give 48.
                this.currentParagraph.bigg()[PropertyKey.JustificationMaxSize] = num + num2;
                this.currentParagraph.bigg()[PropertyKey.FieldCodeHighlights] = this.tabStopSource.Leader();
            }
        }
    }

    public override void ApplyToNode(RunFormatting run)
    {
        if (this.currentSequence != null)
        {
            // Each run of a marker cell clears the part, so the next ordinary run starts a new
            // one.
            this.currentPart = null;
            base.ApplyToNode(run);
        }
        else
        {
            // Shape lookup applies only to runs outside every header/footer area.
            if (!this.IsInHeaderFooter(run.Bounds()))
            {
                FrameLine frameLine = this.shapeRanges.FindShape(run);
                if (frameLine != null)
                {
                    this.currentPart = null;
                    base.ApplyToNode(run);
                    // The run is handed to the base first; a footnote is added only if the frame
                    // line accepts the run, and processing stops here unless arra() holds.
                    if (frameLine.arqv(run))
                    {
                        this.AddFootnote(run, frameLine);
                    }
                    if (!frameLine.arra())
                    {
                        return;
                    }
                }
            }
            // A new part is started when none is open or the formatting differs from lastRun;
            // otherwise the run's GetFontName value, which StartPart also uses as a part's initial
            // text, is passed to the open part's eqoh.
            if (this.currentPart == null || (this.lastRun != null && !HaveSameFormatting(run, this.lastRun)))
            {
                this.StartPart(run);
            }
            else
            {
                this.currentPart.eqoh(run.GetFontName());
            }
            this.lastRun = run;
            base.ApplyToNode(run);
        }
    }

    public override void VisitShape(FloatingImage image)
    {
        // Position mode 0 ends the open part, so text after the shape starts a new one.
        if (image.GetPositionMode() == 0)
        {
            this.currentPart = null;
        }
        // Set only inside a ConnectorSegment whose area overlaps the image bounds under
        // Opacity.GetMostly().
        bool flag = this.container is ConnectorSegment && GeometryHelpers.OverlapsWithOptions(this.container.arqz(), image.Bounds(), Opacity.GetMostly(), false);
        PropertyBag4 value = new PropertyBag4
        {
            [PropertyKey.PositionLeft] = image.GetShapeData().amqq(),
            [PropertyKey.PositionTop] = image.GetShapeData().amqp(),
            [PropertyKey.PositionRight] = image.GetShapeData().amqk(),
            [PropertyKey.PositionBottom] = image.GetShapeData().amql(),
            [PropertyKey.RunInlineImageDescriptionTag] = image.GetWrapSide(),
            [PropertyKey.RunInlineImageWidthTag] = Convert.ToSingle(Math.Floor(image.GetVerticalOffset())),
            [PropertyKey.RunInlineImageHeightTag] = Convert.ToSingle(Math.Floor(image.GetHorizontalOffset())),
            [PropertyKey.IsHeaderFooterImage] = flag
        };
        // Shape Y relative to the paragraph top plus indent; for example, Y 150, origin 100 and
        // indent 6 give 56.
        float x = image.GetShapeData().amqn().Location.Y - this.paragraphOrigin.Y + this.indent;
        // X is relative to the container's left edge when the flag is set, and absolute otherwise.
        float x2 = flag ? (image.GetShapeData().amqn().Location.X - this.container.arqz().X) : image.GetShapeData().amqn().Location.X;
        xnf text = new xnf(image, value, x2, x, image.GetAltText());
        this.currentParagraph.bigh(text);
        base.VisitShape(image);
    }

    public override void VisitInlineObject(TextAnchor anchor)
    {
        // Inline objects always end the open part before adding their caption node.
        this.currentPart = null;
        xho text = new xho(anchor.GetCaption());
        this.currentParagraph.bigh(text);
        base.VisitInlineObject(anchor);
    }

    public override void EndParagraph(ParagraphBoundsGroup paragraph)
    {
        // Paragraphs with no children are dropped, but currentParagraph is still cleared below.
        if (this.currentParagraph != null && this.currentParagraph.bige().Count > 0)
        {
            StyleIdentifier? styleIdentifier = lastRun?.GetStyleId();
            // Heading styles (Header, Heading1 to Heading6) become the TOC bookmark id only inside
            // a text cell.
            if (this.isTextCell && IsHeadingStyle(lastRun?.GetStyleId()))
            {
                this.currentParagraph.bigg()[PropertyKey.TOCBookmarkId] = styleIdentifier;
            }
            if (lastRun?.GetFontInfo() != null)
            {
                this.currentParagraph.bigg()[PropertyKey.LineHighlights] = lastRun.GetFontInfo().axrd();
                this.currentParagraph.bigg()[PropertyKey.LineHighlightPaddings] = lastRun.GetFontInfo().axrc();
            }
            this.paragraphs.Add(this.currentParagraph);
        }
        this.currentParagraph = null;
        base.EndParagraph(paragraph);
    }

    protected override IEnumerable<LayoutElement3> EnumerateBlocks(LayoutContext8 context)
    {
        // An empty frame returns at once without resetting paragraphs or the other per-frame
        // fields.
        if (context.zjw().GetChildren().Count == 0)
        {
            return new List<LayoutElement3>();
        }
        this.paragraphs = new List<ContainerNode2>();
        this.lastRun = null;
        this.currentSequence = null;
        this.contentSource = context.zjy();
        this.container = context.zjx();
        this.frameElement = context.zjz();
        this.isTextCell = this.container is TextCell<LayoutContext8>;
        // When the policy applies, every line except the last gets an extra sequence holding one
        // line-break run. This changes the visited content, so each such call appends another one.
        if (this.lineBreakPolicy.djav(context as TypeTagNode))
        {
            this.insertLineBreaks = true;
            for (int i = 0; i < context.zjw().GetChildren().Count - 1; i++)
            {
                Paragraph2 line = context.zjw().GetChildren()[i] as Paragraph2;
                // Lines that are not Paragraph2, or that have no tail run, are skipped.
                if (line == null || line.acuh() == null)
                {
                    continue;
                }
                RunSequence sequence = new RunSequence();
                RunFormatting tail = line.acuh();
                SizeF sizeF = tail.GetFontInfo().axrc(FontResolver.bizn(ControlChar.LineBreak));
                // The break run starts at the tail run's end edge on the same baseline and is
                // sized by measuring the line-break character in the tail's font.
                RunFormatting lineBreak = new RunFormatting(ControlChar.LineBreak, new RectangleF(tail.EndEdge(false), tail.Bounds().Y, sizeF.Width, sizeF.Height), new PointF(tail.EndEdge(false), tail.Position().Y), tail);
                sequence.AddRun(lineBreak);
                line.AddRun(sequence);
            }
        }
        else
        {
            this.insertLineBreaks = false;
        }
        context.zjw().Accept(this);
        return this.paragraphs;
    }

    private static bool HaveSameFormatting(RunFormatting first, RunFormatting second)
    {
        // False if either run is null; ten attributes must match, with vertical offset compared
        // through FloatComparer.ztq at 0.05 and language tags case-insensitively.
        if (first != null && second != null && first.GetFontSize() == second.GetFontSize() && first.GetFontFamilyName() == second.GetFontFamilyName() && first.GetFontStyle() == second.GetFontStyle() && first.GetTextColor() == second.GetTextColor() && first.GetHighlightColor() == second.GetHighlightColor() && first.GetSpacing() == second.GetSpacing() && first.IsRightToLeft() == second.IsRightToLeft() && first.GetColorIndex() == second.GetColorIndex() && FloatComparer.ztq(first.GetVerticalOffset(), second.GetVerticalOffset(), 0.05) && string.Equals(first.GetLanguageTag(), second.GetLanguageTag(), StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Distance between the cell's end edge and the start edge of the cell's grandparent; for
    /// example, 120 and 100 give 20 in either order.
    /// </summary>
    private static float GetCellOffset(RunSequence cell)
    {
        float num = cell.EndEdge(true);
        return Math.Abs(cell.Container().Container().StartEdge(true) - num);
    }

    private static bool IsHeadingStyle(StyleIdentifier? style)
    {
        // A null style is unequal to every listed value and yields false.
        if (style != StyleIdentifier.Header && style != StyleIdentifier.Heading1 && style != StyleIdentifier.Heading2 && style != StyleIdentifier.Heading3 && style != StyleIdentifier.Heading4 && style != StyleIdentifier.Heading5)
        {
            return style == StyleIdentifier.Heading6;
        }
        return true;
    }

    /// <summary>
    /// Sums each child's right edge minus the next child's left edge, so gaps subtract. For
    /// example, overlaps of 2 and a gap of 5 give -3, which the caller clamps to 0.
    /// </summary>
    private static float GetOverlap(Paragraph2 line)
    {
        // With no actt() entries the result is 0 without looking at the children.
        if (line.actt().Count == 0)
        {
            return 0f;
        }
        float num = 0f;
        for (int i = 0; i < line.GetChildren().Count - 1; i++)
        {
            num += line.GetChildren()[i].Bounds().Right - line.GetChildren()[i + 1].Bounds().Left;
        }
        return num;
    }

    private void AddFootnote(RunFormatting run, FrameLine frameLine)
    {
        PropertyBag4 textStyle = this.CreateRunProperties(run);
        FootnoteNode footnote = new FootnoteNode(frameLine.arqw(), textStyle);
        // Each block of the frame line is laid out through the owner, and the results are
        // flattened into the footnote's content.
        LayoutElement3[] value = (from block in frameLine.ehvk() from writable in this.LayoutBlocks(block) select writable).ToArray();
        footnote.afnh(value);
        this.currentParagraph.bigh(footnote);
    }

    /// <summary>
    /// A new language container opens when the language tag changes or parts currently go to the
    /// paragraph itself; an empty tag sends parts back to the paragraph itself.
    /// </summary>
    private void StartPart(RunFormatting run)
    {
        if (this.lastRun == null || this.currentContainer == this.currentParagraph || !string.Equals(this.lastRun.GetLanguageTag(), run.GetLanguageTag(), StringComparison.OrdinalIgnoreCase))
        {
            if (string.IsNullOrEmpty(run.GetLanguageTag()))
            {
                this.currentContainer = this.currentParagraph;
            }
            else
            {
                this.currentContainer = new tzx(run.GetLanguageTag(), run.IsNoProofing(), new PropertyBag4());
                this.currentParagraph.bigh(this.currentContainer);
            }
        }
        // Vertical offset becomes a percentage: it is rounded to 2 decimals, clamped to 0 to 3,
        // and multiplied by 100. For example, 1.234 gives 123, 5 gives 300, and -0.5 gives 0,
        // which then becomes 100.
        int num = Convert.ToInt32(Math.Min(Math.Max(0.0, Math.Round(run.GetVerticalOffset(), 2)), 3.0) * 100.0);
        if (num == 0)
        {
            num = 100;
        }
        this.currentPart = new LayoutPart2(run.GetFontName(), FootnoteStyle.Plain, this.CreateRunProperties(run), 0, run.GetSpacing(), run.GetColorIndex(), num, run.GetFontInfo().axri());
        this.currentContainer.bigh(this.currentPart);
    }

    private PropertyBag4 CreateParagraphProperties(ParagraphBoundsGroup paragraph)
    {
        // A paragraph without lines gets fixed defaults: Justify, zero indents, and the current
        // indent as FontLinesPerPage.
        if (paragraph.GetChildren().Count == 0)
        {
            return this.CreateEmptyParagraphProperties();
        }
        ParagraphAlignment paragraphAlignment = alignmentResolver.cflz(paragraph);
        // Justify is turned into Left when EnumerateBlocks appended line-break runs.
        if (this.insertLineBreaks && paragraphAlignment == ParagraphAlignment.Justify)
        {
            paragraphAlignment = ParagraphAlignment.Left;
        }
        PropertyBag4 text = new PropertyBag4();
        text.Add(PropertyKey.ParagraphAlignment, paragraphAlignment);
        text.Add(PropertyKey.DefaultTabWidth, this.GetSpacing());
        text.Add(PropertyKey.IsInner, paragraph.IsRightToLeft());
        if (this.isTextCell)
        {
            text.Add(PropertyKey.OutlineLevel, paragraph.GetOutlineLevel());
        }
        this.AddIndentation(text, paragraph, paragraphAlignment);
        this.AddLineSpacing(text, paragraph);
        // Fill colour is added only for justified paragraphs with more than one line and a dxup
        // value that is neither dicj() nor the dibu value.
        if (paragraph.dxup() != null && paragraph.GetChildren().Count > 1 && paragraphAlignment == ParagraphAlignment.Justify && !paragraph.dxup().dicj() && paragraph.dxup() != ColorValue2.dibu)
        {
            text.Add(PropertyKey.FontBackColor, paragraph.dxup().dicc());
        }
        return text;
    }

    private PropertyBag4 CreateEmptyParagraphProperties()
    {
        PropertyBag4 text = new PropertyBag4();
        text.Add(PropertyKey.ParagraphAlignment, ParagraphAlignment.Justify);
        text.Add(PropertyKey.DefaultTabWidth, this.GetSpacing());
        text.Add(PropertyKey.FirstLineIndentation, 0f);
        text.Add(PropertyKey.LeftIndentation, 0f);
        text.Add(PropertyKey.RightIndentation, 0f);
        text.Add(PropertyKey.FontLinesPerPage, this.GetIndent());
        return text;
    }

    /// <summary>
    /// Returns 0 for right-to-left paragraphs and 10 when there is one line or the content width
    /// differs from the bounds width beyond 5. Otherwise it starts at 10 and lowers the limit by
    /// the slack left when the next line's first element is tried on the previous line.
    /// </summary>
    private float ComputeJustificationLimit(ParagraphBoundsGroup paragraph, ParagraphAlignment alignment)
    {
        if (paragraph.IsRightToLeft())
        {
            return 0f;
        }
        if (paragraph.GetChildren().Count < 2 || (!paragraph.ContentBounds().IsEmpty && !FloatComparer.ztq(paragraph.ContentBounds().Width, paragraph.Bounds().Width, 5.0)))
        {
            return 10f;
        }
        float num = 10f;
        if (!(paragraph.GetChildren()[0] is Paragraph2 line))
        {
            return num;
        }
        float num2 = 0f;
        float num3 = 0f;
        for (int i = 1; i < paragraph.GetChildren().Count; i++)
        {
            // Any line whose content width differs from its bounds width ends the scan with 10.
            if (!line.ContentBounds().IsEmpty && !FloatComparer.ztq(line.ContentBounds().Width, line.Bounds().Width, 5.0))
            {
                return 10f;
            }
            float num4 = Math.Max(GetOverlap(line), 0f);
            if (!(paragraph.GetChildren()[i] is Paragraph2 nextLine) || nextLine.GetChildren().Count == 0)
            {
                // A missing or empty next line returns the current value without the final
                // rounding.
                return num;
            }
            RunSequence sequence = line.GetChildren()[line.GetChildren().Count - 1] as RunSequence;
            if (sequence == null || sequence.GetRuns().bfbq() == 0)
            {
                line = nextLine;
                continue;
            }
            RunFormatting run = sequence.GetRuns()[sequence.GetRuns().bfbq() - 1];
            LayoutElement2 obj = nextLine.GetChildren().FirstOrDefault(child => !string.IsNullOrEmpty(child.bkzt().ToString()));
            if (run.GetFontName() != null && obj != null)
            {
                if (obj.ContentBounds().IsEmpty || sequence.ContentBounds().IsEmpty)
                {
                    return 10f;
                }
                // A trailing run without content still takes up its space width.
                float num5 = ((!run.HasContent()) ? run.GetSpaceWidth() : 0f);
                float width = obj.Bounds().Width;
                // Free space ends at the left edge of a right-side float if there is one, and
                // otherwise at the paragraph's right edge.
                float num6 = ((!line.RightFloatBounds().IsEmpty) ? line.RightFloatBounds().Left : paragraph.Bounds().Right);
                float num7 = num6 - line.Bounds().Right - num5 - width - num4 + num;
                // num2 starts at 0, so it records only the worst negative free space found.
                num2 = Math.Min(num2, num6 - line.Bounds().Right - num5 - num4);
                if (num7 <= 0f)
                {
                    if (num > 10f)
                    {
                        return 10f;
                    }
                    line = nextLine;
                    continue;
                }
                // A positive slack lowers the limit, which never goes below num3 (0); for example,
                // 10 minus a slack of 3.4 gives 6.6.
                num -= num7;
                if (num < num3)
                {
                    num = num3;
                }
                line = nextLine;
            }
            else
            {
                line = nextLine;
            }
        }
        // With negative free space the result is at least its size, at most 10, and rounded down
        // to a half. For example, -7.3 and 6.6 give 7.0; without negative space 6.6 is floored to
        // 6.
        if (num2 < 0f)
        {
            num = Math.Min(10f, Math.Max(0f - num2, num));
            num = (float)(Math.Floor(num * 2f) / 2.0);
        }
        else
        {
            num = (float)Math.Floor(num);
        }
        return num;
    }

    private void AddLineSpacing(PropertyBag4 properties, ParagraphBoundsGroup paragraph)
    {
        // Spacing depends on the current indent and on whether the frame is a header/footer.
        LineSpacing3 spacing = lineSpacingCalculator.ComputeLineSpacing(paragraph, GetIndent(), container is HeaderFooterContent);
        float num = spacingConverter.dhue(contentSource);
        float num2 = spacing.GetSpacing();
        // Zero spacing adds neither NumberPosition nor HangingIndent.
        if (num2 != 0f)
        {
            num2 = spacingConverter.dhue(num2, contentSource);
            properties.Add(PropertyKey.NumberPosition, num2);
            properties.Add(PropertyKey.HangingIndent, spacing.GetRule());
        }
        float num3 = spacing.GetOffset();
        // The stored value is the spacing offset plus the converter's base; for example, 2 plus 3
        // gives 5.
        num3 += num;
        properties.Add(PropertyKey.FontLinesPerPage, num3);
    }

    private PropertyBag4 CreateRunProperties(RunFormatting run)
    {
        PropertyBag4 text = new PropertyBag4();
        text.Add(PropertyKey.FontSize, run.GetFontSize());
        text.Add(PropertyKey.FontName, run.GetFontFamilyName());
        text.Add(PropertyKey.FontColor, run.GetTextColor().dicc());
        // Underline colour (under FontBackColor) and highlight colour (under FontCharSpacing) are
        // added only when their dicf() is non-zero.
        if (run.GetUnderlineColor().dicf() != 0)
        {
            text.Add(PropertyKey.FontBackColor, run.GetUnderlineColor().dicc());
        }
        text.Add(PropertyKey.FontStyle, run.GetFontStyle());
        if (run.GetHighlightColor().dicf() != 0)
        {
            text.Add(PropertyKey.FontCharSpacing, run.GetHighlightColor().dicc());
        }
        text.Add(PropertyKey.IsInner, run.IsRightToLeft());
        return text;
    }

    private void EndLine()
    {
        // A part whose text ends in something other than a space or a line break gets the
        // string-table text appended to it. An empty part, or one already ending that way, falls
        // to the check for a separate line-break part.
        if (this.currentPart != null && this.currentPart.eqoh().Length > 0 && this.currentPart.eqoh()[this.currentPart.eqoh().Length - 1] != ' ' && !this.currentPart.eqoh().EndsWith(ControlChar.LineBreak, StringComparison.OrdinalIgnoreCase))
        {
            this.currentPart.eqoh(StringTable2.Lookup(-2076895500));
        }
        else if (this.NeedsLineBreakPart())
        {
            // Formatting comes from the marker cell's first run, or else from lastRun.
            currentParagraph.bigh(CreateLineBreakPart(currentSequence?.GetRuns()[0] ?? lastRun));
        }
    }

    private bool IsInHeaderFooter(RectangleF bounds)
    {
        // Returns false when there is no content source or header/footer map; otherwise true if
        // any header/footer area intersects the bounds.
        Dictionary<HeaderFooterType, HeaderFooterContent>.ValueCollection valueCollection = contentSource?.erwa()?.Values;
        if (valueCollection == null)
        {
            return false;
        }
        foreach (HeaderFooterContent item in valueCollection)
        {
            if (item.arqz().IntersectsWith(bounds))
            {
                return true;
            }
        }
        return false;
    }

    private bool NeedsLineBreakPart()
    {
        // Without a marker cell, a break part is needed only after a footnote or an xnf whose
        // fayu() is 0, and only once a run has been seen.
        if (currentSequence == null)
        {
            object last = this.currentParagraph.bige().LastOrDefault();
            if (!(last is FootnoteNode) && (!(last is xnf image) || image.fayu() != 0))
            {
                return false;
            }
            return this.lastRun != null;
        }
        return true;
    }

    private LayoutPart2 CreateLineBreakPart(RunFormatting run)
    {
        string text = StringTable2.Lookup(-2076895500);
        FootnoteStyle style = FootnoteStyle.Plain;
        RunFormatting obj = run;
        // With no run, formatting comes from fontMeasurer at size 12, while spacing falls back to
        // 0 and the flag to false.
        if (run == null)
        {
            obj = fontMeasurer.bwjr(StringTable2.Lookup(-2076895500), 12f, null, null, false, null);
        }
        return new LayoutPart2(text, style, CreateRunProperties(obj), 0, run?.GetSpacing() ?? 0f, run?.GetFontInfo().axri() ?? false);
    }

    private IEnumerable<LayoutElement3> LayoutBlocks(LayoutContext8 context)
    {
        // Delegates to the owner's layout with zero offsets, this builder's properties and an
        // empty rectangle.
        return this.GetOwner().Layout(context, 0f, 0f, this.GetProperties(), default(RectangleF));
    }
}
