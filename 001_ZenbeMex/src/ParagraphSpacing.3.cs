/*
 * Computes paragraph spacing for a list paragraph from a measured list-label layout and writes it
 * out as attributes. The factory methods fill the values, and several setters also raise a flag
 * marking the value as specified. ApplyTo writes space before and after through builders that
 * receive those flags, and writes first-line indent and alignment only when they are flagged.
 * Right, left and hanging indents have no flags and are only exposed through getters.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class ParagraphSpacing
{
    private double mRightIndent;
    private double mLeftIndent;
    private double mHangingIndent;
    private double mSpaceBefore;
    private bool mSpaceBeforeFlag;
    private double mSpaceAfter;
    private bool mSpaceAfterFlag;
    private double mFirstLineIndent;
    private bool mFirstLineIndentFlag;
    private FrameAnchor mAlignment;
    private bool mAlignmentFlag;

    private ParagraphSpacing()
    {
        // Alignment defaults to Text but stays unflagged, so ApplyTo omits it until SetAlignment
        // is called.
        mAlignment = FrameAnchor.Text;
    }

    /// <summary>
    /// The label width becomes the left indent, and a negative hanging value is stored as a
    /// positive hanging indent, so -18 gives 18.
    /// </summary>
    internal static ParagraphSpacing FromParagraph(Paragraph paragraph, bool isFloatingTable, bool isTopLevelFloating)
    {
        ListLabelLayout layout = ListLabelLayout.Measure(paragraph);
        ParagraphSpacing attrs = new ParagraphSpacing();
        attrs.SetLeftIndent(layout.LabelWidth());
        if (layout.Hanging() < 0d)
            attrs.SetHangingIndent(-layout.Hanging());
        
        // Margin left after the label: tab position minus (hanging + label width). Floating tables
        // take off another 5, and a negative result is clamped to 0. For example, tab 36, hanging
        // -18 and width 18 give 36, or 31 when floating.
        double remainingMargin = layout.TabPosition() - (layout.Hanging() + layout.LabelWidth());
        if (isFloatingTable)
        {
            remainingMargin -= isTopLevelFloating ? 5d : 5d;
        }
        if (remainingMargin < 0d)
            remainingMargin = 0d;
            
        // The tab counts as right when it lies within 1 of the indent width.
        bool isRight = System.Math.Abs(layout.TabPosition() - layout.IndentWidth()) < 1d;
        if (isFloatingTable && isRight)
        {
            attrs.SetAlignment(FrameAnchor.Text);
            attrs.SetSpaceAfter(remainingMargin);
            // For a floating table with a right tab, space after takes the remaining margin and
            // space before takes the rest of the indent. With indent 36 and margin 31, before is
            // 5.
            attrs.SetSpaceBefore(layout.IndentWidth() - remainingMargin);
            attrs.SetFirstLineIndent(0d);
            attrs.SetRightIndent(0d);
        }
        else
        {
            attrs.SetAlignment(isRight ? FrameAnchor.Text : FrameAnchor.Margin);
            attrs.SetSpaceAfter(0d);
            attrs.SetSpaceBefore(layout.IndentWidth());
            // First-line indent is hanging minus indent width, for example -18 - 36 = -54.
            attrs.SetFirstLineIndent(layout.Hanging() - layout.IndentWidth());
            attrs.SetRightIndent(remainingMargin);
        }

        return attrs;
    }

    /// <summary>
    /// Uses the revisions view for measuring, takes the right indent from the trailing gap, and
    /// never sets alignment, so ApplyTo writes no alignment for this result.
    /// </summary>
    internal static ParagraphSpacing FromParagraphRevisions(Paragraph paragraph, RevisionsView view)
    {
        ListLabelLayout layout = ListLabelLayout.MeasureWithView(paragraph, view);

        ParagraphSpacing attrs = new ParagraphSpacing();
        attrs.SetSpaceAfter(0d);
        attrs.SetSpaceBefore(layout.IndentWidth());
        attrs.SetFirstLineIndent(layout.Hanging() - layout.IndentWidth());
        attrs.SetRightIndent(layout.TrailingGap());
        attrs.SetLeftIndent(layout.LabelWidth());
        return attrs;
    }

    internal void ApplyTo(AttributeBuilder attrs, LayoutContext5 layoutContext, bool isTopLevelFloating)
    {
        Coordinate before = new Coordinate();
        before.SetValue(mSpaceBefore);
        before.SetSpecified(mSpaceBeforeFlag);
        before.WithX(layoutContext, isTopLevelFloating).WriteTo(attrs);

        SpacingBuilder after = new SpacingBuilder();
        after.SetValue(mSpaceAfter);
        after.SetSpecified(mSpaceAfterFlag);
        after.Resolve(layoutContext, isTopLevelFloating).WriteTo(attrs);
        
        if (mFirstLineIndentFlag)
            attrs.AddLength(StringTable2.Lookup(-2076432237), mFirstLineIndent, LengthUnit.Point);

        if (mAlignmentFlag)
            attrs.AddAttribute(StringTable2.Lookup(-2076430102), GetAlignmentName());

        // For a top-level floating table, a default is added only when that attribute is not
        // already present.
        if (isTopLevelFloating && attrs[StringTable2.Lookup(-2076430212)] == null)
            attrs.AddAttribute(StringTable2.Lookup(-2076430212), StringTable2.Lookup(-2076799633));
    }
    
    internal double GetSpaceBefore()
    {
        return mSpaceBefore;
    }
    
    internal void SetSpaceBefore(double spaceBefore)
    {
        mSpaceBefore = spaceBefore;
        mSpaceBeforeFlag = true;
    }
    
    internal double GetSpaceAfter()
    {
        return mSpaceAfter;
    }
    
    private void SetSpaceAfter(double spaceAfter)
    {
        mSpaceAfter = spaceAfter;
        mSpaceAfterFlag = true;
    }
    
    internal double GetFirstLineIndent()
    {
        return mFirstLineIndent;
    }
    
    private void SetFirstLineIndent(double firstLineIndent)
    {
        mFirstLineIndent = firstLineIndent;
        mFirstLineIndentFlag = true;
    }
    
    internal FrameAnchor GetAlignment()
    {
        return mAlignment;
    }
    
    internal void SetAlignment(FrameAnchor alignment)
    {
        mAlignment = alignment;
        mAlignmentFlag = true;
    }
    
    internal double GetRightIndent()
    {
        return mRightIndent;
    }
    
    private void SetRightIndent(double rightIndent)
    {
        mRightIndent = rightIndent;
    }
    
    internal double GetLeftIndent()
    {
        return mLeftIndent;
    }
    
    private void SetLeftIndent(double leftIndent)
    {
        mLeftIndent = leftIndent;
    }

    internal double GetHangingIndent()
    {
        return mHangingIndent;
    }
    
    internal void SetHangingIndent(double hangingIndent)
    {
        mHangingIndent = hangingIndent;
    }

    /// <summary>
    /// Any alignment outside the three listed values throws ArgumentOutOfRangeException.
    /// </summary>
    private string GetAlignmentName()
    {
        switch (mAlignment)
        {
            case FrameAnchor.Text:
                return StringTable2.Lookup(-2076799619);
            case FrameAnchor.Margin:
                return StringTable2.Lookup(-2076799678);
            case FrameAnchor.Page:
                return StringTable2.Lookup(-2076430814);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
