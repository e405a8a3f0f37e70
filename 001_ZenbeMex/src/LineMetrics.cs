/*
 * Gathers the metrics of one line of layout entities. The width components are fields that
 * GetBaseWidth, GetContentWidth, GetFullWidth, GetTrailingWidth and GetHeightSum add up in
 * different combinations. Update feeds an entity in, and UpdateOffsets and UpdateMaxHeight then
 * track three entities: the one with the largest edge sum, and the ones reaching furthest left and
 * furthest right once shifted for the paragraph's baseline alignment. They also track the largest
 * padded width. The first run carrying the compatibility flag clears those trackers, and static
 * helpers compute baseline offsets or inspect field markers.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class LineMetrics
{
    internal int leftOffset;
    internal int rightOffset;
    internal int maxHeight;

    internal int ascentBase;

    internal int ascentExtra;

    internal int descentBase;

    internal int spacing;

    internal int leading;

    internal int trailing;

    internal int margin;

    internal bool isAdjusted;

    internal int padding;

    /// <summary>
    /// Tracks the entity with the largest GetLeftEdge plus GetRightEdge; the alignment offsets are
    /// measured against it.
    /// </summary>
    private LayoutEntity tallestEntity;
    private LayoutEntity leftmostEntity;
    private LayoutEntity rightmostEntity;
    private bool hasCompatibilityFlag;

    public LineMetrics()
    {
    }

    /// <summary>
    /// Follows the first-child chain and keeps the last separator StructuredTagElement found, the
    /// deepest one. If that element's run properties hold a value under key 190, run is replaced by
    /// a shallow copy. The copy's document carries a sealed BaselineShift of that amount, its span
    /// parent and container are copied, and it links back to the original. Returns true only in
    /// that case.
    /// </summary>
    private bool TryApplyOutline(ref LayoutEntity run)
    {
        StructuredTagElement fieldEnd = null;
        for (LayoutEntity fieldCharNode = run; fieldCharNode != null; fieldCharNode = fieldCharNode.GetFirstChild())
        {
            StructuredTagElement fc = fieldCharNode as StructuredTagElement;
            if (fc != null)
            {
                if (fc.GetDirection() == FieldState.Separator)
                    fieldEnd = fc;
            }
        }

        if (fieldEnd != null)
        {
            object outlineEffect = fieldEnd.GetFormatting().GetRunPr().GetValue(190);
            if (outlineEffect != null)
            {
                BaselineShift shift;
                // The stored value must be a boxed int, or the unboxing cast throws
                // InvalidCastException.
                int val = UnitConverter.ToLayoutValue((int)outlineEffect);
                LayoutEntity copy = run.ShallowCopy() as LayoutEntity;
                shift = BaselineShift.Create(copy.Document());
                shift.SetAmount(val);
                copy.SetDocument(BaselineShift.Seal(shift));
                copy.SetSpanParent(run.GetSpanParent());
                copy.SetContainer(run.GetContainer());
                copy.SetPreviousLink(run);

                run = copy;

                return true;
            }
        }

        return false;
    }

    internal int GetContentWidth()
    {
        return GetBaseWidth() + spacing + leading;
    }

    internal int GetFullWidth()
    {
        // Adds all eight components: GetBaseWidth covers the first three, and GetContentWidth adds
        // spacing and leading to those.
        int result = ascentBase + ascentExtra + descentBase + spacing + leading + trailing + margin + padding;
        return result;
    }

    internal int GetBaseWidth()
    {
        int result = ascentBase + ascentExtra + descentBase;
        return result;
    }

    internal int GetTrailingWidth()
    {
        return leading + trailing + margin;
    }

    internal int GetHeightSum()
    {
        // Unlike the width sums, this leaves out ascentBase, margin and padding.
        return descentBase + ascentExtra + spacing + leading + trailing;
    }

    private static bool IsSymbolField(LayoutEntity run)
    {
        // True only for a flagged run whose last child is a FieldSymbol marker and whose first
        // child is not the last entity of its block owner.
        if (!run.IsFlagged() || run.GetLastChild() == null)
            return false;

        if (run.GetFirstChild() == run.GetBlockOwner().GetLastEntity())
            return false;

        FieldMarker fieldStartFormat = run.GetLastChild() as FieldMarker;

        return fieldStartFormat != null && fieldStartFormat.GetFieldType() == FieldType.FieldSymbol;
    }

    internal LineMetrics Clone()
    {
        // MemberwiseClone is shallow, so the clone shares the tracked entity references but gets
        // its own copies of the int and bool fields.
        return (LineMetrics)this.MemberwiseClone();
    }

    private static bool IsInsideTextInput(LayoutEntity run, bool defVal)
    {
        // Only a FormTextInput field marker changes the answer. It gives true when the marker is
        // its own separator marker, and otherwise false when it is its own end marker; anything
        // else returns defVal.
        bool val = defVal;

        FieldMarker start = run as FieldMarker;
        if (start != null)
        {
            if (start.GetFieldType() == FieldType.FieldFormTextInput)
            {
                if (start.GetSeparatorMarker() == start)
                    val = true;
                else
                {
                    if (start.GetEndMarker() == start)
                        val = false;
                }
            }
        }

        return val;
    }

    private void Update(LayoutEntity run)
    {
        // Skips a run whose compatibility flag differs from the current one when it would not
        // widen the line: its margins add up to no more than the current offsets, and its padded
        // width is no more than maxHeight.
        if (hasCompatibilityFlag != run.HasCompatibilityFlag() && run.GetLeftMargin() + run.GetRightMargin() <= leftOffset + rightOffset && run.GetTotalWidthWithPadding() <= maxHeight)
            return;

        // The first flagged run discards what unflagged runs gathered. Reset leaves the flag
        // itself untouched, so the flag is set right after it.
        if (run.HasCompatibilityFlag() && hasCompatibilityFlag == false)
        {
            this.Reset();
            hasCompatibilityFlag = true;
        }

        UpdateExtents(run);
    }

    private void UpdateExtents(LayoutEntity run)
    {
        UpdateOffsets(run);
        UpdateMaxHeight(run);
    }

    private void UpdateOffsets(LayoutEntity run)
    {
        int leftShift = 0;
        int rightShift = 0;

        // The first entity fills all three trackers with shifts of 0, so the offsets are just its
        // margins clamped at 0.
        if (tallestEntity == null)
        {
            tallestEntity = run;
            leftmostEntity = run;
            rightmostEntity = run;
        }
        else
        {
            // The new tallest is chosen before any vertical offset is taken, so the offsets below
            // are measured against the updated tallest entity.
            if (run.GetLeftEdge() + run.GetRightEdge() > GetTallestLeft() + this.GetTallestRight())
                tallestEntity = run;

            int topOffset = GetVerticalOffset(run);
            leftShift = GetVerticalOffset(leftmostEntity);
            rightShift = GetVerticalOffset(rightmostEntity);

            // Example: a leftmost margin of 10 with shift 2 gives 12, while a run with margin 11
            // and offset 3 gives 14, so the run becomes leftmost and leftOffset becomes 14.
            if (run.GetLeftMargin() + topOffset > GetLeftmostMargin() + leftShift)
            {
                leftmostEntity = run;
                leftShift = topOffset;
            }

            if (run.GetRightMargin() - topOffset > GetRightmostMargin() - rightShift)
            {
                rightmostEntity = run;
                rightShift = topOffset;
            }
        }

        // Both offsets are clamped at 0, so a negative shifted margin never lowers them below
        // zero.
        leftOffset = System.Math.Max(GetLeftmostMargin() + leftShift, 0);
        rightOffset = System.Math.Max(GetRightmostMargin() - rightShift, 0);
    }

    private void UpdateMaxHeight(LayoutEntity run)
    {
        if (run.GetTotalWidthWithPadding() > maxHeight)
            maxHeight = run.GetTotalWidthWithPadding();
    }

    private int GetTallestLeft()
    {
        if (tallestEntity != null)
            return tallestEntity.GetLeftEdge();

        return 0;
    }

    private int GetTallestRight()
    {
        if (tallestEntity != null)
            return tallestEntity.GetRightEdge();

        return 0;
    }

    private int GetLeftmostMargin()
    {
        if (leftmostEntity != null)
            return leftmostEntity.GetLeftMargin();

        return 0;
    }

    private int GetRightmostMargin()
    {
        if (rightmostEntity != null)
            return rightmostEntity.GetRightMargin();

        return 0;
    }

    /// <summary>
    /// Uses integer arithmetic chosen by the run's paragraph alignment. Example for Center: tallest
    /// edges 20 and 10 with run edges 12 and 6 give 8/2 - 4/2 = 2. For the tallest entity itself,
    /// every case gives 0.
    /// </summary>
    internal int GetVerticalOffset(LayoutEntity run)
    {
        int val;
        LayoutNode2 line = run.GetLine();

        switch (line.GetParagraph().GetFormat().TextAlignment())
        {
            case BaselineAlignment.Center:
                val = (GetTallestLeft() - run.GetLeftEdge()) / 2 - (this.GetTallestRight() - run.GetRightEdge()) / 2;
                break;

            case BaselineAlignment.Top:
                val = GetTallestLeft() - run.GetLeftEdge();
                break;

            case BaselineAlignment.Bottom:
                val = (run.GetRightEdge() - this.GetTallestRight()) / 2;
                break;

            default:
                val = 0;
                break;
        }

        return val;
    }

    /// <summary>
    /// Chosen by the paragraph's alignment, from the line spacing and the document's font ascent
    /// and descent, plus an extra share of line spacing when the owner's options enable shifting.
    /// Example with ascent 800, descent 200, spacing 100 and shifting on: Top gives -200 + 60 =
    /// -140, Center gives 400 - 100 + 30 = 330, and Bottom gives 400.
    /// </summary>
    internal static int GetBaselineOffset(LayoutEntity run)
    {
        int defVal;

        int ascender;
        int descender;
        int ascent;

        LayoutNode2 line = run.GetLine();
        ParagraphFormat3 format = line.GetParagraph().GetFormat();
        bool shiftUp = line.GetOwner().GetOptions().IsShiftEnabled();
        BaselineAlignment val = format.TextAlignment();
        ascender = format.LineSpacing();
        descender = run.Document().GetFontMetrics().GetDescent();
        ascent = run.Document().GetFontMetrics().GetAscent();

        switch (val)
        {
            case BaselineAlignment.Top:
                defVal = -descender;
                if (shiftUp)
                    defVal += (int)(ascender * 0.6F);
                break;

            case BaselineAlignment.Center:
                // Entities of kind 25604 are centred on half their own height instead of on the
                // font metrics.
                defVal = run.EntityKind == 25604 ? -run.Height() / 2 : ascent / 2 - descender / 2;
                if (shiftUp)
                    defVal += (int)(ascender * 0.3F);
                break;

            case BaselineAlignment.Bottom:
                defVal = ascent / 2;
                break;

            default:
                defVal = 0;
                break;
        }

        return defVal;
    }

    /// <summary>
    /// Clears the offsets, maxHeight and the three trackers; hasCompatibilityFlag and the width
    /// component fields keep their values.
    /// </summary>
    private void Reset()
    {
        leftOffset = 0;
        rightOffset = 0;
        maxHeight = 0;

        tallestEntity = null;
        leftmostEntity = null;
        rightmostEntity = null;
    }
}
