/*
 * Measures a paragraph's vertical size as the spacing before and after it plus the height the
 * layouter resolves from the paragraph's text runs. MeasureParagraph clears a run buffer and
 * visits the paragraph. Each counted run's text goes to a style writer that was built around this
 * visitor as its IFontApplier, and ApplyFont is what appends text to the buffer. Text before the
 * outermost field's separator, text in nested fields, and the contents of tables, cells, shapes,
 * comments and footnotes are kept out. GetParagraphHeight caches totals per paragraph.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

/// <summary>
/// Visits document tree and searches for a first text which is potentially displayed
/// with the biggest height in a paragraph. The search is limited to a paragraph/cell.
/// </summary>
internal sealed class ParagraphSpacingVisitor : DocumentVisitor, IFontApplier
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Document document;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ParagraphLayouter layouter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ParagraphMetrics metrics;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssStyleWriter styleWriter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Paragraph2 buffer = new Paragraph2();

    /// <summary>
    /// Entries are only ever added, so the first total computed for a paragraph is returned for the
    /// life of this instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<Paragraph, double> heights = new Dictionary<Paragraph, double>();

    /// <summary>
    /// The number of currently open fields; together with afterSeparator it decides in
    /// IsInIgnoredFieldPart whether a run's text counts.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<FieldStart> fieldStarts = new Stack<FieldStart>();

    /// <summary>
    /// True when the node is inside a field separator.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool afterSeparator;

    /// <summary>
    /// Creates an instance of this class.
    /// </summary>
    /// <param name="doc">Owner document.</param>
    /// <param name="paragraphLayouter"> </param>
    /// <param name="paragraphMetrics"> </param>
    internal ParagraphSpacingVisitor(Document doc, ParagraphLayouter paragraphLayouter, ParagraphMetrics paragraphMetrics)
    {
        document = doc;
        layouter = paragraphLayouter;
        metrics = paragraphMetrics;
        styleWriter = new CssStyleWriter(new FontStyler(this), document.CompatibilityOptions, ShapingMode.FontSubstitution);
    }

    /// <summary>
    /// Calculates paragraph height.
    /// </summary>
    internal double GetParagraphHeight(Paragraph paragraph, double baseHeight)
    {
        double height;
        if (heights.TryGetValue(paragraph, out height))
        {
            return height;
        }

        height = GetSpaceBefore(paragraph) + MeasureParagraph(paragraph, baseHeight) + GetSpaceAfter(paragraph);
        heights.Add(paragraph, height);
        return height;
    }

    internal double MeasureParagraph(Paragraph paragraph, double baseHeight)
    {
        // The buffer is shared across calls, so it must be emptied first; otherwise runs from the
        // previous paragraph would be measured again.
        buffer.GetRuns().Clear();
        paragraph.Accept(this);
        // The break font is passed only when it differs (by !=) from the first run's font; with no
        // runs the left side is null, so any non-null break font is passed.
        Font breakFont = paragraph.GetFirstRun()?.Font != paragraph.ParagraphBreakFont ? paragraph.ParagraphBreakFont : null;
        ParagraphFormat format = paragraph.ParagraphFormat;
        return layouter.ResolveSpacing(buffer, baseHeight, format.LineSpacingRule, format.LineSpacing, breakFont);
    }

    internal double MeasureBuffer(Paragraph2 paragraphBuffer)
    {
        if (paragraphBuffer == null)
        {
            return 0;
        }

        return layouter.ResolveSpacing(paragraphBuffer);
    }

    internal static double GetSpaceBefore(Paragraph paragraph)
    {
        // Only a directly preceding Paragraph counts; after a table or any other node, sibling is
        // null and SpaceBefore is used in full.
        Paragraph sibling = paragraph.PreviousSibling as Paragraph;
        double space = paragraph.ParagraphFormat.SpaceBefore;
        // When the same-style flag is set and the previous paragraph has the same effective style
        // id, no space is added before.
        if (paragraph.ParagraphFormat.NoSpaceBetweenParagraphsOfSameStyle && sibling != null &&
            sibling.GetEffectiveStyle().Id == paragraph.GetEffectiveStyle().Id)
        {
            return 0;
        }

        if (sibling != null)
        {
            // Example: SpaceBefore 12 after a paragraph with SpaceAfter 8 gives 4; with the
            // previous paragraph's own 8 after, the gap between them totals 12, the larger of the
            // two. If SpaceAfter were 20, the result clamps to 0.
            space = Math.Max(space - sibling.ParagraphFormat.SpaceAfter, 0);
        }

        return space;
    }

    internal static double GetSpaceAfter(Paragraph paragraph)
    {
        Paragraph sibling = paragraph.NextSibling as Paragraph;
        double space = paragraph.ParagraphFormat.SpaceAfter;
        // There is no overlap subtraction here, because GetSpaceBefore of the next paragraph
        // already removes this paragraph's SpaceAfter, so the shared gap is counted once.
        if (paragraph.ParagraphFormat.NoSpaceBetweenParagraphsOfSameStyle && sibling != null &&
            sibling.GetEffectiveStyle().Id == paragraph.GetEffectiveStyle().Id)
        {
            return 0;
        }

        return space;
    }

    // Search for text in Run nodes
    public override VisitorAction VisitRun(Run run)
    {
        if (StringHelper.IsNotEmpty(run.Text) && !this.IsInIgnoredFieldPart())
        {
            styleWriter.AddText(run.Text, run.Font);
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitTableStart(Table table)
    {
        // Returning SkipThisNode for these containers keeps their content out of the measured
        // runs.
        return VisitorAction.SkipThisNode;
    }

    public override VisitorAction VisitCellStart(Cell cell)
    {
        return VisitorAction.SkipThisNode;
    }

    public override VisitorAction VisitFieldStart(FieldStart fieldStart)
    {
        fieldStarts.Push(fieldStart);
        // Pushing the outermost field resets the flag; inside a nested field the flag keeps
        // whatever the outer field set.
        afterSeparator = afterSeparator && fieldStarts.Count > 1;
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
    {
        // Only a separator at depth one sets the flag; a nested field's separator leaves it
        // unchanged.
        afterSeparator = afterSeparator || fieldStarts.Count <= 1;
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
    {
        // Ending the outermost field clears the flag, because the count is still one before the
        // pop; nested ends keep it.
        afterSeparator = afterSeparator && fieldStarts.Count > 1;
        fieldStarts.Pop();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitShapeStart(Shape shape)
    {
        return VisitorAction.SkipThisNode;
    }

    public override VisitorAction VisitGroupShapeStart(GroupShape groupShape)
    {
        return VisitorAction.SkipThisNode;
    }

    public override VisitorAction VisitCommentStart(Comment comment)
    {
        return VisitorAction.SkipThisNode;
    }

    public override VisitorAction VisitFootnoteStart(Footnote footnote)
    {
        return VisitorAction.SkipThisNode;
    }

    void IFontApplier.ApplyFont(string text, Font font, ScriptClass script)
    {
        ReferenceTarget fontReference = ReferenceTarget.Create(font, document, script);
        NamedReference lastRun = buffer.GetLastRun();
        // Consecutive text with an equal font reference is appended to the last run instead of
        // starting a new one, so text in a single font becomes one run.
        if (lastRun != null && Equals(lastRun.GetReference(), fontReference))
        {
            lastRun.SetName(lastRun.GetName() + text);
            return;
        }

        buffer.GetRuns().Add(text, fontReference);
    }

    private bool IsInIgnoredFieldPart()
    {
        // Outside fields the count is 0 and text counts. In the outer field before its separator
        // the count is 1 and the flag is false, so text is ignored. After the separator the flag
        // is true and 1 is not above 1, so result text counts. Any nested field raises the count
        // to 2, so its text is ignored either way.
        return fieldStarts.Count > (afterSeparator ? 1 : 0);
    }
}
