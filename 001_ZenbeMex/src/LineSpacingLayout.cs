/*
 * Places paragraph lines in their containers and computes each line's vertical metrics.
 * ArrangeCellPosition sets a line's left, top and width hint from indents, continuation and
 * direction. LayoutLineBox then lays out the line's children left to right or right to left,
 * builds its metrics, and may raise its top. The metrics live in a LineMetrics object on the line
 * that the Apply*Spacing helpers change in place. Space before and after come from paragraph
 * format values, optionally on a line grid, and a chain of suppression rules can zero them. Space
 * before is reduced by the previous paragraph's space after when collapsing is allowed.
 */
using System;

internal sealed class LineSpacingLayout
{
    public LineSpacingLayout()
    {
    }

    /// <summary>
    /// Used as the space before or after whenever the format value is negative, which the code
    /// treats as automatic.
    /// </summary>
    static readonly int AutoSpacing = UnitConverter.FromPoints(14);

    /// <summary>
    /// Points that MathUtil.Interpolate looks up by the paragraph's exact line spacing to give a
    /// line's top in AdjustTopForSpacing.
    /// </summary>
    static readonly System.Drawing.Point[] ExactSpacingOffsets = new System.Drawing.Point[] { new System.Drawing.Point(12000, 0), new System.Drawing.Point(13000, 0 - 1000), new System.Drawing.Point(14000, 0 - 1500), new System.Drawing.Point(15000, 0 - 2000), new System.Drawing.Point(16000, 0 - 3200), new System.Drawing.Point(17000, 0 - 4200), new System.Drawing.Point(18000, 0 - 5000), new System.Drawing.Point(19000, 0 - 6000), new System.Drawing.Point(20000, 0 - 6500), new System.Drawing.Point(21000, 0 - 7300), new System.Drawing.Point(22000, 0 - 8000), new System.Drawing.Point(23000, 0 - 9000), new System.Drawing.Point(30000, 0 - 14500), new System.Drawing.Point(32000, 0 - 16000), new System.Drawing.Point(34000, 0 - 19000), new System.Drawing.Point(38000, 0 - 20500), new System.Drawing.Point(40000, 0 - 22200), new System.Drawing.Point(50000, 0 - 30500) };

    /// <summary>
    /// Full-width lines take the container's top and whole width. Continuation lines keep the
    /// previous line's top and start where its last item ends, or in right to left end where it
    /// starts. All other lines get an initial top and an indented left.
    /// </summary>
    internal static void ArrangeCellPosition(LayoutNode2 line)
    {
        // In comment stories the width comes from the enclosing comment element, not the line's
        // container.
        int availableWidth = GetWidthContainer(line).Width();

        if (line.IsFullWidth())
        {
            line.SetLeft(0);
            line.SetTop(line.GetContainer().ContentTop);
            line.SetWidthHint(line.GetContainer().Width());
            return;
        }

        if (line.IsContinuation())
        {
            LayoutNode2 previous = line.GetContinuedLine();
            line.SetTop(previous.Top());
            if (line.IsRightToLeft())
            {
                line.SetLeft(GetStartLeft(line));
                // Item positions are relative to their line, so previous.Left() plus the item's
                // Left is an absolute edge; e.g. previous at 1000, item at 4000 and this line at
                // 500 give width 4500.
                int width = previous.Left() + previous.GetLastItem().Left() - line.Left();
                SetClampedWidth(line, width);
            }
            else
            {
                line.SetLeft(previous.Left() + previous.GetLastItem().Right());
                FitWidth(line, availableWidth);
            }

            return;
        }

        line.SetTop(GetInitialTop(line));
        ArrangeCellWithOffset(line, availableWidth);
    }

    /// <summary>
    /// Left is the container's content left plus the start-side indent, and the width is fitted to
    /// what remains.
    /// </summary>
    internal static void ArrangeCellWithOffset(LayoutNode2 line, int availableWidth)
    {
        line.SetLeft(GetStartLeft(line));
        FitWidth(line, availableWidth);
    }

    internal static void LayoutLineBox(LayoutNode2 line)
    {
        // Order matters: children are placed first, then metrics are built, and
        // AdjustTopForSpacing reads the spacing and descentBase those metrics hold.
        AlignCellsToRow(line);
        ComputeLineMetrics(line);
        AdjustTopForSpacing(line);
    }

    internal static void AlignCellsToRow(LayoutNode2 line)
    {
        if (line.IsRightToLeft())
        {
            ArrangeRightToLeft(line);
            return;
        }

        ArrangeLeftToRight(line);
    }

    private static void AdjustTopForSpacing(LayoutNode2 line)
    {
        ParagraphFormat3 format = line.GetParagraph().GetFormat();
        BorderCollection3 borders = format.Shading();
        // Applies only when the body helper asks to compensate the first line, the line is an end
        // marker in a column, and the paragraph has borders. The Top, Left and Right entries of
        // the Shading collection must also be invisible.
        if (!(!line.GetBodyHelper().CompensateFirstLine() || !line.IsEndMarker() || line.GetContainer().Kind() != LayoutElementKinds.Column || !format.Borders().HasBorders()) && !borders[ZenbeMex.BorderType.Top].IsVisible() && !borders[ZenbeMex.BorderType.Left].IsVisible() && !borders[ZenbeMex.BorderType.Right].IsVisible())
        {
            ZenbeMex.LineSpacingRule rule = format.LineSpacingRule();
            // Under the Multiple rule the top is left alone. Exactly uses the interpolated value,
            // and AtLeast goes on below.
            if (rule != ZenbeMex.LineSpacingRule.AtLeast)
            {
                if (rule == ZenbeMex.LineSpacingRule.Exactly)
                {
                    line.SetTop(MathUtil.Interpolate(format.LineSpacing(), ExactSpacingOffsets));
                }

                return;
            }

            // When the grid line height is above a positive at-least spacing, only that spacing
            // counts; e.g. 12000 gives min(0, 9500 - 12000) = -2500.
            if (ExceedsSpacing(format.LineSpacing(), GetGridLineHeight(line)))
            {
                line.SetTop(Math.Min(0, 9500 - format.LineSpacing()));
                return;
            }

            // Otherwise the smaller of content spacing and line spacing, plus descentBase, is
            // taken from 9500. E.g. spacing 11000, line spacing 12000 and descentBase 500 give
            // -2000; results above 0 are capped at 0.
            line.SetTop(Math.Min(0, 9500 - Math.Min(line.GetMetrics().spacing, format.LineSpacing()) - line.GetMetrics().descentBase));
        }
    }

    /// <summary>
    /// Rebuilds metrics only for the last line of an unlocked cell, and only when that line has no
    /// next line and a height above 1.
    /// </summary>
    internal static void TrimRedundantLine(CellItem cell)
    {
        if (cell.IsLocked())
        {
            return;
        }

        if (cell.GetLastChild().Kind() != LayoutElementKinds.Line)
        {
            return;
        }

        LayoutNode2 line = (LayoutNode2)cell.GetLastChild();
        if (line.GetNextLine() != null)
        {
            return;
        }

        if (line.Height() <= 1)
        {
            return;
        }

        ComputeLineMetrics(line);
    }

    /// <summary>
    /// Builds the line's LineMetrics and sets its index, baseline and total height. The
    /// Apply*Spacing helpers change that object in place, so it must exist before they run.
    /// </summary>
    private static void ComputeLineMetrics(LayoutNode2 line)
    {
        // A paragraph that can merge with the next gets no metrics and zero sizes.
        if (line.GetParagraph().CanMergeWithNext())
        {
            line.SetMetrics(null);
            line.SetIndex(0);
            line.SetBaseline(0);
            line.SetTotalHeight(0);
            return;
        }

        if (line.IsContinuation())
        {
            LayoutNode2 previous = line.GetContinuedLine();
            // Continuation lines take a Clone of the previous line's metrics and reuse its height
            // as index, its baseline and its total height.
            line.SetMetrics(previous.GetMetrics().Clone());
            line.SetIndex(previous.Height());
            line.SetBaseline(previous.Baseline());
            line.SetTotalHeight(previous.TotalHeight());
            return;
        }

        line.SetMetrics(new LineMetrics());
        line.GetMetrics().Measure(line.GetStartEntity());
        // ascentBase holds the space before, already reduced by any collapse with the previous
        // paragraph's space after.
        line.GetMetrics().ascentBase = ComputeSpaceBefore(line);
        // Contiguous paragraphs keep the measured content and space before. They get no space
        // after, border widths or spacing, and zero index and total height.
        if (line.GetParagraph().IsContiguous())
        {
            line.GetMetrics().margin = 0;
            line.GetMetrics().ascentExtra = 0;
            line.GetMetrics().trailing = 0;
            line.GetMetrics().spacing = 0;
            line.SetIndex(0);
            line.SetTotalHeight(0);
            return;
        }

        // margin holds the space after, ascentExtra the top border width and trailing the bottom
        // border width.
        line.GetMetrics().margin = ComputeSpaceAfter(line);
        line.GetMetrics().ascentExtra = line.GetBorderInfo().GetTopBorder().GetWidth();
        line.GetMetrics().trailing = line.GetBorderInfo().GetBottomBorderWidth();
        int extraLeading = 0;
        ParagraphFormat3 format = line.GetParagraph().GetFormat();
        // spacing starts as the natural content height, the larger of leftOffset plus baseOffset
        // and maxHeight. Each rule then compares against it or rewrites it.
        line.GetMetrics().spacing = Math.Max(line.GetMetrics().leftOffset + line.GetMetrics().baseOffset, line.GetMetrics().maxHeight);
        // A borderless cell mark line ignores the paragraph's line spacing and uses 0.
        int lineSpacing = IsBorderlessCellMark(line) ? 0 : format.LineSpacing();
        switch (format.LineSpacingRule())
        {
            case ZenbeMex.LineSpacingRule.Multiple:
                ApplyMultipleSpacing(line);
                break;

            case ZenbeMex.LineSpacingRule.Exactly:
                ApplyExactSpacing(line, lineSpacing);
                // Leading from the exact rule counts toward the total height unless both
                // ExactFromBaseline and KeepExactLeading hold.
                if (!line.GetBodyHelper().ExactFromBaseline() || !line.GetBodyHelper().KeepExactLeading())
                {
                    extraLeading = line.GetMetrics().leading;
                }

                break;

            case ZenbeMex.LineSpacingRule.AtLeast:
                ApplyAtLeastSpacing(line, lineSpacing);
                break;

            default:
                line.SetMetrics(null);
                break;
        }

        // Padding comes off leading only when leading is larger, so leading stays positive.
        if (line.GetMetrics().trimPadding && line.GetMetrics().leading > line.GetMetrics().padding)
        {
            line.GetMetrics().leading -= line.GetMetrics().padding;
        }

        line.SetIndex(line.GetMetrics().GetFullWidth());
        bool inPrototype = line.GetContainer().GetSpanParent() is PrototypeItem;
        // Legacy-layout prototype lines keep their height as total height. Other lines use extra
        // leading plus base width plus spacing.
        if (inPrototype && line.GetContainer().GetBodyHelper().UseLegacyLayout())
        {
            line.SetTotalHeight(line.Height());
        }
        else
        {
            line.SetTotalHeight(extraLeading + line.GetMetrics().GetBaseWidth() + line.GetMetrics().spacing);
        }

        // Hidden lines take no vertical space and skip the bottom border spacing.
        if (line.IsHidden())
        {
            line.SetTotalHeight(0);
            return;
        }

        if (!inPrototype)
        {
            line.SetTotalHeight(line.TotalHeight() + GetBottomBorderSpacing(line));
        }
    }

    /// <summary>
    /// Prototype lines get 0. A line that neither ends the story nor ends with a paragraph end uses
    /// the wider of the paragraph's bottom and horizontal borders; other lines use their own bottom
    /// border width.
    /// </summary>
    public static int GetBottomBorderSpacing(LayoutNode2 line)
    {
        if (line.GetContainer().GetSpanParent() is PrototypeItem)
        {
            return 0;
        }

        ParagraphFormat3 format = line.GetParagraph().GetFormat();
        if (!line.EndsStory() && !CharWidths.IsParagraphEnd(line.GetLastItem().EntityKind))
        {
            return Math.Max(format.Shading()[ZenbeMex.BorderType.Bottom].GetWidth(), format.Shading()[ZenbeMex.BorderType.Horizontal].GetWidth());
        }
        else
        {
            return line.GetBorderInfo().GetBottomBorderWidth();
        }
    }

    private static void ApplyMultipleSpacing(LayoutNode2 line)
    {
        // LineSpacingPoints serves as a multiplier of content height, or as a count of grid
        // pitches when the line has a grid.
        double multiple = line.GetParagraph().GetFormat().LineSpacingPoints();
        int gridPitch = line.GetGridPitch();
        if (gridPitch == 0 || multiple == 0d)
        {
            // Without a grid the extra is maxHeight × (multiple - 1). With maxHeight 12000, 1.5
            // adds 6000 to leading, while 0.8 gives -2400, which shrinks spacing and scales
            // baseOffset in the baseline.
            int extra = (int)(line.GetMetrics().maxHeight * (multiple - 1d));
            // Documents with a line grid scale the extra by the section's grid scale.
            if (line.GetStartEntity().Document().HasLineGrid())
            {
                extra = UnitConverter.Scale(extra, line.GetStartEntity().Document().GetSectionLayout().GridScale());
            }

            if (extra >= 0)
            {
                line.GetMetrics().leading += extra;
                line.SetBaseline(line.GetMetrics().spacing - line.GetMetrics().baseOffset);
            }
            else
            {
                line.GetMetrics().spacing += extra;
                line.SetBaseline((int)(line.GetMetrics().spacing - line.GetMetrics().baseOffset * multiple));
            }
        }
        else
        {
            // With a grid, the height is the content spacing rounded up to whole pitches, raised
            // to pitch × multiple if that is more; e.g. spacing 13000 and pitch 6000 give 18000,
            // and multiple 4 raises it to 24000.
            int height = RoundUpToGrid(line.GetMetrics().spacing, gridPitch);
            if (height / gridPitch < multiple)
            {
                height = (int)(gridPitch * multiple);
            }

            CenterInLineHeight(line, height);
        }

        // Both branches then move the baseline down by the metrics' base width.
        line.SetBaseline(line.Baseline() + line.GetMetrics().GetBaseWidth());
    }

    /// <summary>
    /// Rounds up to a multiple of the pitch, treating values of 0 or less as 1, so the result is at
    /// least one pitch. E.g. 13000 with pitch 6000 gives 18000 and 12000 stays 12000; a pitch of 0
    /// or less returns the value unchanged.
    /// </summary>
    private static int RoundUpToGrid(int value, int gridPitch)
    {
        if (value <= 0)
        {
            value = 1;
        }

        if (gridPitch <= 0)
        {
            return value;
        }

        return (value / gridPitch + (value % gridPitch > 0 ? 1 : 0)) * gridPitch;
    }

    private static int GetGridLineHeight(LayoutNode2 line)
    {
        // A line without a grid gives 0, which makes ExceedsSpacing false.
        int gridPitch = line.GetGridPitch();
        if (gridPitch <= 0)
        {
            return 0;
        }

        return RoundUpToGrid(line.GetMetrics().spacing, gridPitch);
    }

    private static bool ExceedsSpacing(int value, int limit)
    {
        // True only when value is positive and limit is strictly larger.
        return (value > 0) && (limit > value);
    }

    private static void ApplyAtLeastSpacing(LayoutNode2 line, int lineSpacing)
    {
        int gridHeight = GetGridLineHeight(line);
        // When the grid line height is above a positive at-least spacing, the content is centered
        // in the grid height instead.
        if (ExceedsSpacing(lineSpacing, gridHeight))
        {
            CenterInLineHeight(line, gridHeight);
            line.SetBaseline(line.Baseline() + line.GetMetrics().GetBaseWidth());
            return;
        }

        // Otherwise descentBase takes the content's shortfall below the requested minimum, never
        // negative; e.g. spacing 12000 under a 15000 minimum gives 3000.
        line.GetMetrics().descentBase = Math.Max(lineSpacing - line.GetMetrics().spacing, 0);
        line.SetBaseline(line.GetMetrics().GetContentWidth() - line.GetMetrics().baseOffset);
    }

    private static void CenterInLineHeight(LayoutNode2 line, int height)
    {
        // The free height is split with the smaller half going to descentBase and the rest to
        // leading; e.g. free 5000 gives 2500 each, and 5001 gives 2500 and 2501.
        int free = height - line.GetMetrics().spacing;
        line.GetMetrics().descentBase = free / 2;
        line.GetMetrics().leading = free - line.GetMetrics().descentBase;
        line.SetBaseline(line.GetMetrics().spacing - line.GetMetrics().baseOffset - line.GetMetrics().padding);
    }

    private static void ApplyExactSpacing(LayoutNode2 line, int lineSpacing)
    {
        // The ascent is 80% of the exact spacing, truncated; e.g. 20000 gives 16000.
        int ascent = (int)(lineSpacing * 0.8f);
        line.SetBaseline(ascent + line.GetMetrics().GetBaseWidth());
        // If the exact spacing covers the content, the content moves down by the gap between the
        // two 80% ascents, or under ExactFromBaseline the baseline follows the content's ascent.
        // Leading fills the rest; e.g. spacing 15000 in 20000 gives descentBase 4000 and leading
        // 1000.
        if (lineSpacing >= line.GetMetrics().spacing)
        {
            int contentAscent = (int)(line.GetMetrics().spacing * 0.8f);
            if (line.GetBodyHelper().ExactFromBaseline())
            {
                line.SetBaseline(line.GetMetrics().GetBaseWidth() + contentAscent);
            }
            else
            {
                line.GetMetrics().descentBase = ascent - contentAscent;
            }

            line.GetMetrics().leading = lineSpacing - line.GetMetrics().spacing - line.GetMetrics().descentBase;
        }
        else
        {
            // A line taller than the exact spacing has its spacing cut to that value.
            line.GetMetrics().spacing = lineSpacing;
        }
    }

    private static int GetInitialTop(LayoutNode2 line)
    {
        // The first applicable top wins: a table ordinal other than int.MinValue, then 0 for
        // merged lines, then a metrics offset for end-marker lines in a story-start column with
        // space before, and last the container's content top.
        int ordinal = TableHelper2.GetOrdinal(line);
        if (ordinal != int.MinValue)
        {
            return ordinal;
        }

        if (TableHelper2.HasMerge(line))
        {
            return 0;
        }

        LayoutColumn column = line.GetContainer() as LayoutColumn;
        if (column != null && !column.IsGroupHead() && line.IsEndMarker() && column.IsStoryStart())
        {
            int spaceBefore = ComputeSpaceBefore(line);
            if (0 < spaceBefore)
            {
                return line.GetMetrics().leftOffset - line.Baseline();
            }
        }

        return line.GetContainer().ContentTop;
    }

    private static CellItem GetWidthContainer(LayoutNode2 line)
    {
        if (line.GetStory().GetStoryType() != ZenbeMex.StoryType.Comments)
        {
            return line.GetContainer();
        }

        return (CellItem)line.FindAncestor(LayoutElementKinds.Comment);
    }

    internal static int GetTopSpaceBefore(LayoutNode2 line)
    {
        // The start side is the right edge for right-to-left lines and the left edge otherwise;
        // GetBottomSpaceAfter takes the opposite side.
        bool rightSide = line.IsRightToLeft();
        return GetSideSpace(line, rightSide);
    }

    internal static int GetBottomSpaceAfter(LayoutNode2 line)
    {
        bool rightSide = !line.IsRightToLeft();
        return GetSideSpace(line, rightSide);
    }

    private static int GetSideSpace(LayoutNode2 line, bool rightSide)
    {
        int space = rightSide ? line.GetParagraph().ComputeRightEdge() : line.GetParagraph().ComputeLeftEdge();
        // Only the left side gets the hanging extra, in either direction.
        if (!rightSide)
        {
            space += GetHangingExtra(line);
        }

        return space;
    }

    internal static int GetTotalVerticalSpace(LayoutNode2 line)
    {
        // Equals GetTopSpaceBefore plus GetBottomSpaceAfter in either direction, since one of them
        // is the left side with the hanging extra and the other is the right side.
        return line.GetParagraph().ComputeLeftEdge() + line.GetParagraph().ComputeRightEdge() + GetHangingExtra(line);
    }

    private static int GetHangingExtra(LayoutNode2 line)
    {
        // The first line gains a positive indent, and later lines gain the size of a negative one;
        // e.g. indent 720 gives 720 then 0, and -720 gives 0 then 720.
        int indent = GetIndentOffset(line);
        if (!line.IsFirstLine())
        {
            if (indent >= 0)
            {
                return 0;
            }

            return -indent;
        }

        if (indent <= 0)
        {
            return 0;
        }

        return indent;
    }

    private static int GetIndentOffset(LayoutNode2 line)
    {
        // Lines that ignore the indent get 0.
        if (!LayoutNode2.IgnoresIndent(line))
        {
            return line.GetParagraph().ComputeIndent();
        }

        return 0;
    }

    private static int GetStartLeft(LayoutNode2 line)
    {
        CellItem container = GetWidthContainer(line);
        return GetTopSpaceBefore(line) + container.ContentLeft;
    }

    private static void FitWidth(LayoutNode2 line, int availableWidth)
    {
        // Width is what is left after the container's right content margin, the end-side indent
        // and the line's left; e.g. 10000 - 500 - 300 - 1200 = 8000.
        int width = availableWidth - line.GetContainer().ContentRight - GetBottomSpaceAfter(line) - line.Left();
        SetClampedWidth(line, width);
    }

    private static void SetClampedWidth(LayoutNode2 line, int width)
    {
        // A negative width becomes 0, but right-to-left lines first move left by the overshoot so
        // that left plus width is unchanged; e.g. left 800 with width -200 becomes left 600, width
        // 0.
        if (width < 0)
        {
            if (line.IsRightToLeft())
            {
                line.SetLeft(line.Left() + width);
            }

            width = 0;
        }

        line.SetWidthHint(width);
    }

    private static void ArrangeLeftToRight(LayoutNode2 line)
    {
        // Children go end to end from 0. Display elements do not advance the position, because
        // GetCellEndPosition returns their left.
        int position = 0;
        for (LayoutEntity entity = line.GetFirstChild(); entity != null; entity = entity.GetFirstSibling())
        {
            entity.SetLeft(position);
            position = GetCellEndPosition(entity);
        }

        LayoutEntity last = line.GetEndEntity();
        // A stretchable end entity is widened to reach the container's width.
        if (CharWidths.IsStretchable(last.EntityKind))
        {
            last.ContentWidth = last.GetContainer().Width() - last.Left();
        }

        LayoutFinalizer.Complete(line);
    }

    private static void ArrangeRightToLeft(LayoutNode2 line)
    {
        LayoutEntity last = line.GetEndEntity();
        if (!CharWidths.IsStretchable(last.EntityKind))
        {
            last = null;
        }

        // Entities are placed leftward from the line's right end, each ending where the one before
        // started. Display elements take no width.
        int position = line.Right() - line.Left();
        for (LayoutEntity entity = line.GetFirstChild(); entity != null; entity = entity.GetFirstSibling())
        {
            if (entity != last)
            {
                entity.SetLeft(position - GetCellHeightOrZero(entity));
            }
            else
            {
                // A stretchable end entity starts at 0 and takes all the width still free.
                entity.ContentWidth = position;
                entity.SetLeft(0);
            }

            position = entity.Left();
        }

        LayoutFinalizer.Complete(line);
    }

    internal static int GetCellEndPosition(LayoutEntity entity)
    {
        // A display element reports its left as its end, so it takes no room; other entities
        // report their right.
        if (!entity.IsDisplayElement())
        {
            return entity.Right();
        }

        return entity.Left();
    }

    internal static int GetCellEndPositionWithOptions(LayoutEntity entity, LayoutOptions7 options)
    {
        if (!entity.IsDisplayElement())
        {
            return entity.Right();
        }

        return entity.Left();
    }

    internal static int GetCellHeightOrZero(LayoutEntity entity)
    {
        // Non-display entities give their Width, and display elements give 0.
        if (!entity.IsDisplayElement())
        {
            return entity.Width();
        }

        return 0;
    }

    private static int ComputeSpaceBefore(LayoutNode2 line)
    {
        // Space before comes from LeftIndentChars as the plain value (negative meaning auto) and
        // RightIndentChars as grid lines. When collapsing is allowed, it is reduced by the
        // previous paragraph's space after.
        if (SuppressSpaceBefore(line))
        {
            return 0;
        }

        int spaceBefore = line.GetParagraph().GetFormat().LeftIndentChars();
        int spaceBeforeLines = line.GetParagraph().GetFormat().RightIndentChars();
        int result = ResolveSpacing(spaceBefore, spaceBeforeLines, line.GetGridPitch());
        bool isAuto = spaceBefore < 0;
        if (!BodyHelper.CanCollapseSpacing(line.GetParagraph()))
        {
            return result;
        }

        ParagraphBox previous = FindPreviousParagraph(line.GetParagraph(), isAuto);
        if (previous == null)
        {
            return result;
        }

        // A previous paragraph whose space after is suppressed leaves the result unchanged, unless
        // that paragraph is Bidi and this one is not.
        if (SuppressSpaceAfter(previous.GetLastLine()))
        {
            if (!previous.GetFormat().Bidi() || line.GetParagraph().GetFormat().Bidi())
            {
                return result;
            }
        }

        int previousAfter = previous.GetFormat().FirstLineIndentChars();
        int previousAfterLines = previous.GetFormat().SpaceBeforeLines();
        int previousSpace = ResolveSpacing(previousAfter, previousAfterLines, previous.GetLastLine().GetGridPitch());
        // The overlap is subtracted and floored at 0; e.g. 12000 after a 6000 space after leaves
        // 6000, and after 15000 leaves 0.
        result = Math.Max(0, result - previousSpace);
        // Grid-based space before that falls below 1000 after subtraction is dropped entirely.
        if (spaceBeforeLines != 0 && result < 1000)
        {
            result = 0;
        }

        return result;
    }

    private static int ComputeSpaceAfter(LayoutNode2 line)
    {
        if (SuppressSpaceAfter(line))
        {
            return 0;
        }

        // Uses the same FirstLineIndentChars and SpaceBeforeLines pair that ComputeSpaceBefore
        // reads from a previous paragraph.
        int spaceAfter = line.GetParagraph().GetFormat().FirstLineIndentChars();
        int spaceAfterLines = line.GetParagraph().GetFormat().SpaceBeforeLines();
        return ResolveSpacing(spaceAfter, spaceAfterLines, line.GetGridPitch());
    }

    private static ParagraphBox FindPreviousParagraph(ParagraphBox paragraph, bool skipEmptyTables)
    {
        FrameFormat2 frame = paragraph.GetFormat().Frame();
        // Walks back through previous nodes. A table ends the search unless skipEmptyTables is set
        // and the table is empty. A framed paragraph accepts only the nearest previous paragraph
        // with an equal frame, while an unframed one skips over framed ones.
        CellClone node = paragraph.PreviousNode();
        while (node != null)
        {
            TableLayoutNode table = node as TableLayoutNode;
            if (table != null)
            {
                if (skipEmptyTables && table.GetLayoutState().IsEmpty())
                {
                    node = node.PreviousNode();
                    continue;
                }

                return null;
            }

            ParagraphBox previous = (ParagraphBox)node;
            FrameFormat2 previousFrame = previous.GetFormat().Frame();
            if (frame.IsDefined())
            {
                if (!frame.Equals(previousFrame))
                {
                    return null;
                }

                return previous;
            }

            if (previousFrame.IsDefined())
            {
                node = previous.PreviousNode();
                continue;
            }

            return previous;
        }

        // With no previous node, the search goes on only for the first paragraph of a main-text or
        // StoryRoot story outside a table cell, through the NextLink of its first span.
        if (!paragraph.GetStory().IsMainText() && !(paragraph.GetStory() is StoryRoot))
        {
            return null;
        }

        if (paragraph.GetSpanParent() is TableCellNode)
        {
            return null;
        }

        if (!paragraph.IsFirst())
        {
            return null;
        }

        LayoutEntity firstSpan = paragraph.GetFirstSpan();
        if (firstSpan.NextLink() != null)
        {
            return (ParagraphBox)firstSpan.NextLink().GetSpanParent();
        }

        return null;
    }

    private static int ResolveAutoSpacing(int value)
    {
        if (value < 0)
        {
            return AutoSpacing;
        }

        return value;
    }

    private static int ResolveSpacing(int points, int lines, int gridPitch)
    {
        int result;
        // A nonzero lines value with a grid uses gridPitch × lines / 100 (integer division)
        // through FromPercent and RoundToPoint. Otherwise lines is ignored and the plain value is
        // used, auto when negative.
        if (lines != 0 && gridPitch != 0)
        {
            result = UnitConverter.FromPercent(gridPitch * lines / 100);
            result = UnitConverter.RoundToPoint(result);
        }
        else
        {
            result = ResolveAutoSpacing(points);
        }

        return result;
    }

    private static bool SuppressSpaceBefore(LayoutNode2 line)
    {
        // The rules run on the paragraph's first line in a fixed order, and the first one that
        // decides wins, so reordering them changes which paragraphs get space before.
        LayoutNode2 firstLine = line.GetFirstLineOfParagraph();
        if (!firstLine.AllowsSpaceBefore())
        {
            return true;
        }

        // Only main-text lines whose container is a column get the column rules.
        LayoutColumn column = firstLine.GetStory().IsMainText() && firstLine.GetContainer().Kind() == LayoutElementKinds.Column ? (LayoutColumn)firstLine.GetContainer() : null;
        if (column != null && IsSuppressedAtColumnTop(firstLine))
        {
            return true;
        }

        bool suppress;
        if (TryGetStoryStartRule(firstLine, out suppress))
        {
            return suppress;
        }

        if (IsContextualSpacing(firstLine, true))
        {
            return true;
        }

        if (TryGetFirstInContainerRule(firstLine, out suppress))
        {
            return suppress;
        }

        if (IsSameTabsAsNext(firstLine))
        {
            return true;
        }

        if (column == null)
        {
            return IsHeaderFooterStart(firstLine);
        }

        return IsSuppressedInColumn(firstLine, column);
    }

    private static bool IsSuppressedAtColumnTop(LayoutNode2 line)
    {
        BodyHelper helper = line.GetBodyHelper();
        // Space before is suppressed at the page top, or after a page or column break unless the
        // line is kept with the previous one.
        if (helper.SuppressAtPageTop() && line.IsAtPageTop())
        {
            return true;
        }

        return helper.SuppressAfterBreak() && FollowsBreak(line) && !line.IsKeptWithPrevious();
    }

    private static bool TryGetStoryStartRule(LayoutNode2 line, out bool suppress)
    {
        suppress = false;
        // Decides only for lines that start a new story outside a cell and whose paragraph's first
        // span has no next entity; there auto spacing is suppressed.
        if (!line.StartsNewStory())
        {
            return false;
        }

        if (line.IsInCell() || GetNextEntity(line) != null)
        {
            return false;
        }

        suppress = HasAutoSpaceBefore(line);
        return true;
    }

    private static bool TryGetFirstInContainerRule(LayoutNode2 line, out bool suppress)
    {
        suppress = false;
        // Decides only for end-marker lines that are first in a cell or sit in a textbox story.
        if (!line.IsEndMarker())
        {
            return false;
        }

        bool firstInCell = line.IsInCell() && line.GetContainer().StartsNewStory();
        bool inTextbox = line.GetStory().GetStoryType() == ZenbeMex.StoryType.Textbox;
        if (!firstInCell && !inTextbox)
        {
            return false;
        }

        suppress = HasAutoSpaceBefore(line) || IsBorderlessCellMark(line);
        return true;
    }

    private static bool IsSameTabsAsNext(LayoutNode2 line)
    {
        // Auto space before is dropped when the next entity's paragraph has the same tabs; with no
        // next entity it is kept.
        if (!HasAutoSpaceBefore(line))
        {
            return false;
        }

        LayoutEntity next = GetNextEntity(line);
        ParagraphFormat3 nextFormat = next == null ? null : next.GetBlockOwner().GetFormat();
        return HaveSameTabs(line.GetParagraph().GetFormat(), nextFormat);
    }

    private static bool IsSuppressedInColumn(LayoutNode2 line, LayoutColumn column)
    {
        // In a column, lines kept with the previous one, or not starting a new story, keep their
        // space before.
        if (line.IsKeptWithPrevious())
        {
            return false;
        }

        if (!line.StartsNewStory())
        {
            return false;
        }

        if (!line.IsEndMarker())
        {
            return IsFirstInColumn(line);
        }

        if (!line.GetBodyHelper().UseLegacyLayout() && line.GetParagraph().GetFormat().SuppressLineNumbers())
        {
            return false;
        }

        return IsColumnGroupStart(line, column);
    }

    private static bool IsColumnGroupStart(LayoutNode2 line, LayoutColumn column)
    {
        // Suppressed when the column group does not start a new story; otherwise only for a
        // non-first paragraph whose group reports IsEndMarker.
        if (!column.Group().StartsNewStory())
        {
            return true;
        }

        if (line.GetParagraph().IsFirst())
        {
            return false;
        }

        return column.Group().IsEndMarker();
    }

    private static bool IsHeaderFooterStart(LayoutNode2 line)
    {
        return line.GetStory().IsHeaderFooter() && line.GetContainer().Kind() == LayoutElementKinds.HeaderFooter && line.IsEndMarker() && HasAutoSpaceBefore(line);
    }

    private static bool HasAutoSpaceBefore(LayoutNode2 line)
    {
        return line.GetParagraph().GetFormat().LeftIndentChars() < 0;
    }

    private static LayoutEntity GetNextEntity(LayoutNode2 line)
    {
        return line.GetParagraph().GetFirstSpan().GetNext();
    }

    private static bool FollowsBreak(LayoutNode2 line)
    {
        // Lines starting a new story never follow a break. Otherwise the entity found on the
        // previous line must be a page or column break.
        if (line.StartsNewStory())
        {
            return false;
        }

        LayoutEntity entity = line.GetPreviousLine().FindEntity(false, true);
        return entity != null && (CharWidths.IsPageBreak(entity.EntityKind) || CharWidths.IsColumnBreak(entity.EntityKind));
    }

    private static bool IsFirstInColumn(LayoutNode2 line)
    {
        // Legacy-layout breaks and merged cells give false. Otherwise the result is true only if
        // nothing precedes the line in the column and either the column starts a story or the line
        // has auto space before.
        if ((CharWidths.IsBreak(line.FindEntity(false, true).EntityKind) && line.GetBodyHelper().UseLegacyLayout()) || TableHelper2.HasMerge(line))
        {
            return false;
        }

        LayoutColumn column = (LayoutColumn)line.GetContainer();
        bool result = false;
        if (column.IsStoryStart() || HasAutoSpaceBefore(line))
        {
            result = column.FindPreceding(line) == null;
        }

        return result;
    }

    private static bool SuppressSpaceAfter(LayoutNode2 line)
    {
        // Space after is kept only where EndsStory is true, and the rules below can still drop it.
        if (!line.EndsStory())
        {
            return true;
        }

        ParagraphFormat3 format = line.GetParagraph().GetFormat();
        bool isAuto = format.FirstLineIndentChars() < 0;
        // A line with no previous one in a header, footer, footnote, endnote or textbox story
        // keeps its space after without the later rules.
        if (line.HasNoPrevious())
        {
            if (line.GetStory().IsHeaderFooter() || line.GetStory().GetStoryType() == ZenbeMex.StoryType.Footnotes || line.GetStory().GetStoryType() == ZenbeMex.StoryType.Endnotes || line.GetStory().GetStoryType() == ZenbeMex.StoryType.Textbox)
            {
                return false;
            }
        }

        CellClone nextBlock = line.GetParagraph().NextNode();
        if (CharWidths.IsParagraphEnd(line.GetEndEntity().EntityKind))
        {
            // A collapsed paragraph end followed directly by a table drops the space after.
            if (line.GetEndEntity().IsCollapsed() && nextBlock is TableLayoutNode)
            {
                return true;
            }
        }

        if (IsContextualSpacing(line, false))
        {
            return true;
        }

        ParagraphFormat3 nextFormat = (nextBlock is ParagraphBox) ? (ParagraphFormat3)nextBlock.GetFormatObject() : null;
        // Auto space after is dropped when the next block is a paragraph with the same tabs, or
        // when the end entity has kind 21577 and the paragraph has no tabs.
        if (isAuto && HaveSameTabs(format, nextFormat))
        {
            return true;
        }

        if (isAuto && line.GetEndEntity().EntityKind == 21577)
        {
            if (!format.HasTabs())
            {
                return true;
            }
        }

        if (IsBorderlessCellMark(line))
        {
            return true;
        }

        return false;
    }

    private static bool IsBorderlessCellMark(LayoutNode2 line)
    {
        if (line.GetEndEntity() == null)
        {
            return false;
        }

        // The cast to ParagraphSectionState is reached only for end entities of kind 21577.
        return line.GetEndEntity().EntityKind == 21577 && ((ParagraphSectionState)line.GetEndEntity()).IsBorderlessCell();
    }

    private static bool HaveSameTabs(ParagraphFormat3 first, ParagraphFormat3 second)
    {
        // A null format, or one without tabs, gives false; otherwise the tab collections' content
        // hashes decide.
        return (first != null) && (second != null) && first.HasTabs() && second.HasTabs() && (first.Tabs().GetContentHash() == second.Tabs().GetContentHash());
    }

    private static bool IsContextualSpacing(LayoutNode2 line, bool before)
    {
        // Only Bidi paragraphs take part, and in-cell lines are left out when the body helper says
        // so. For space before, this paragraph's ListLevelOverride is compared with the
        // neighbour's ListLevel; for space after, the other way round.
        ParagraphFormat3 format = line.GetParagraph().GetFormat();
        if (!format.Bidi())
        {
            return false;
        }

        if (line.IsInCell() && line.GetBodyHelper().IgnoreContextualInCell())
        {
            return false;
        }

        int level = before ? format.ListLevelOverride() : format.ListLevel();
        // A set drop-cap value takes the place of the neighbour: DropCapLines for space before,
        // DropCapPosition for space after.
        if (before && format.HasDropCapLines())
        {
            return format.DropCapLines() == level;
        }

        if (!before && format.HasDropCapPosition())
        {
            return format.DropCapPosition() == level;
        }

        LayoutEntity neighbour = before ? line.GetParagraph().GetFirstSpan().GetNext() : line.GetParagraph().GetLastSpan().GetPrev();
        // With no neighbour, or one that is justified under a nested grandparent, the result holds
        // only at level 0.
        if (neighbour == null || (neighbour.GetJustification() > 0 && neighbour.GetSpanParent().GetSpanParent().IsNested()))
        {
            return level == 0;
        }

        ParagraphFormat3 neighbourFormat = neighbour.GetBlockOwner().GetFormat();
        int neighbourLevel = before ? neighbourFormat.ListLevel() : neighbourFormat.ListLevelOverride();
        return level == neighbourLevel;
    }
}
