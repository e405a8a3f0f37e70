/*
 * Derives offsets, spacing, indents and an alignment anchor from a paragraph's bounds and writes
 * some of them into a property bag. FromParagraph and FromParagraphRevisions build instances from
 * ParagraphBounds. WriteTo emits only the start offset, spacing before, line height and alignment,
 * each one only after its setter has been called. Space after, indent and first-line indent are
 * not written by WriteTo; callers read them through their getters.
 */
using System;
using ZenbeMex;

/// <summary>
/// Holds the offsets, spacing and alignment taken from a paragraph.
/// </summary>
internal sealed class ParagraphSpacing
{
    private ParagraphSpacing()
    {
        // GetAlignment returns Page by default, but WriteTo does not write it until SetAlignment
        // sets m_HasAlignment.
        m_Alignment = HorizontalAnchor.Page;
    }

    /// <summary>
    /// Creates the spacing for a paragraph taking its border and shade margin into account.
    /// </summary>
    internal static ParagraphSpacing FromParagraph(Paragraph paragraph, bool ccLevel, bool isFloating)
    {
        ParagraphBounds pbo = ParagraphBounds.Create(paragraph);

        ParagraphSpacing tb = new ParagraphSpacing();
        tb.SetIndent(pbo.GetPadding());

        // A negative first-line offset is stored as a positive first-line indent; zero or a
        // positive offset leaves the indent at 0.
        if (pbo.GetFirstLineOffset() < 0)
            tb.SetFirstLineIndent(-pbo.GetFirstLineOffset());

        // For example, outer left 100, first-line offset -20 and padding 10 give 100 - (-20 + 10)
        // = 110. With ccLevel this drops to 105, and a negative result is clamped to 0.
        double left = pbo.GetOuterLeft() - (pbo.GetFirstLineOffset() + pbo.GetPadding());
        if (ccLevel)
            left -= (isFloating ? 5d : 5d);
        if (left < 0)
            left = 0;

        // Outer left and left indent count as equal when they are less than one unit apart.
        bool marginsEqual = Math.Abs(pbo.GetOuterLeft() - pbo.GetLeftIndent()) < 1d;
        if (ccLevel && marginsEqual)
        {
            // With both conditions true, the leftover goes into spacing before and is subtracted
            // from the start offset. For example, left indent 100 and left 105 give a start offset
            // of -5, with line height and space after 0.
            tb.SetAlignment(HorizontalAnchor.Page);
            tb.SetSpacingBefore(left);
            tb.SetStartOffset(pbo.GetLeftIndent() - left);
            tb.SetLineHeight(0);
            tb.SetSpaceAfter(0);
        }
        else
        {
            // Otherwise the leftover becomes space after, and the line height is the first-line
            // offset minus the left indent, for example -20 - 100 = -120.
            tb.SetAlignment(marginsEqual ? HorizontalAnchor.Page : HorizontalAnchor.Margin);
            tb.SetSpacingBefore(0);
            tb.SetStartOffset(pbo.GetLeftIndent());
            tb.SetLineHeight(pbo.GetFirstLineOffset() - pbo.GetLeftIndent());
            tb.SetSpaceAfter(left);
        }

        return tb;
    }

    internal static ParagraphSpacing FromParagraphRevisions(Paragraph paragraph, RevisionsView view)
    {
        ParagraphBounds pbo = ParagraphBounds.Create(paragraph, view);
        ParagraphSpacing tb = new ParagraphSpacing();

        // No alignment is set here, so WriteTo writes none for a revisions view; space after is
        // the outer width rather than a computed leftover.
        tb.SetSpacingBefore(0);
        tb.SetStartOffset(pbo.GetLeftIndent());
        tb.SetLineHeight(pbo.GetFirstLineOffset() - pbo.GetLeftIndent());
        tb.SetSpaceAfter(pbo.GetOuterWidth());
        tb.SetIndent(pbo.GetPadding());

        return tb;
    }

    /// <summary>
    /// Writes the properties into the given property bag.
    /// </summary>
    internal void WriteTo(PropertyBag7 properties, LengthValue2 unit, bool isBidi)
    {
        Point2D3 start = new Point2D3();
        start.SetBottom(m_StartOffset);
        start.SetHasBottom(m_HasStartOffset);
        // The start offset goes out as the bottom value of a Point2D3 and spacing before as the
        // bottom value of a NamedStyle, each with its has-flag.
        start.WithX(unit, isBidi).SaveTo(properties);

        NamedStyle spacing = new NamedStyle();
        spacing.SetBottom(m_SpacingBefore);
        spacing.SetHasBottom(m_HasSpacingBefore);
        spacing.Union(unit, isBidi).SaveTo(properties);

        if (m_HasLineHeight)
            properties.SetValue(StringTable.GetString(1247612111), m_LineHeight, LengthUnit.Point);

        if (m_HasAlignment)
            properties.SetValue(StringTable.GetString(1247614406), GetAlignmentName());

        // For bidi output, this property gets a default only when the bag has no value for it yet.
        if (isBidi && properties[StringTable.GetString(1247614536)] == null)
            properties.SetValue(StringTable.GetString(1247614536), StringTable.GetString(1247259727));
    }

    internal double GetStartOffset()
    {
        return m_StartOffset;
    }

    internal void SetStartOffset(double value)
    {
        m_StartOffset = value;
        m_HasStartOffset = true;
    }

    internal double GetSpacingBefore()
    {
        return m_SpacingBefore;
    }

    private void SetSpacingBefore(double value)
    {
        m_SpacingBefore = value;
        m_HasSpacingBefore = true;
    }

    internal double GetLineHeight()
    {
        return m_LineHeight;
    }

    private void SetLineHeight(double value)
    {
        m_LineHeight = value;
        m_HasLineHeight = true;
    }

    internal HorizontalAnchor GetAlignment()
    {
        return m_Alignment;
    }

    internal void SetAlignment(HorizontalAnchor value)
    {
        m_Alignment = value;
        m_HasAlignment = true;
    }

    internal double GetSpaceAfter()
    {
        return m_SpaceAfter;
    }

    private void SetSpaceAfter(double value)
    {
        m_SpaceAfter = value;
    }

    internal double GetIndent()
    {
        return m_Indent;
    }

    private void SetIndent(double value)
    {
        m_Indent = value;
    }

    internal double GetFirstLineIndent()
    {
        return m_FirstLineIndent;
    }

    internal void SetFirstLineIndent(double value)
    {
        m_FirstLineIndent = value;
    }

    private string GetAlignmentName()
    {
        switch (m_Alignment)
        {
            case HorizontalAnchor.Page:
                return StringTable.GetString(1247259741);
            case HorizontalAnchor.Margin:
                return StringTable.GetString(1247259746);
            case HorizontalAnchor.Center:
                return StringTable.GetString(1247610654);
            default:
                // Any anchor other than page, margin or center throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// The fields without a has-flag are not written by WriteTo.
    /// </summary>
    private double m_SpaceAfter;
    private double m_Indent;
    private double m_FirstLineIndent;
    private double m_StartOffset;
    private bool m_HasStartOffset;
    private double m_SpacingBefore;
    private bool m_HasSpacingBefore;
    private double m_LineHeight;
    private bool m_HasLineHeight;
    private HorizontalAnchor m_Alignment;
    private bool m_HasAlignment;
}
