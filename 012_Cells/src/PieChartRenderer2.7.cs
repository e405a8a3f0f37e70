/*
 * Repositions pie-chart data labels, each fetched as series.knl().aqjd(i).lhw(), by moving the X
 * and Y of its atnf rectangle, so that neighbouring labels stop overlapping. ArrangeAroundPivot
 * takes one group of label indices and rotates it into a run. It then offsets the middle label
 * according to atoo() and chains the other labels outward from it. After that it clamps all of
 * them into the plot area and may refit a group clamped to the top edge around the pie circle,
 * checking the chain with IsChainAligned first. ArrangeChainRecursive repeatedly takes the first
 * pending index, pulls every pending index with the same atoo() into one chain through
 * MoveNodesOfType, and stacks that chain vertically, adding any chain that passes the chart bounds
 * to overflow. ResolveOverlap pushes one label off its predecessor, and GroupNodesByType buckets
 * indices by atoo() values 1 to 4.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct PieChartRenderer2
{
    /// <summary>
    /// Works on the indices in place only through their labels. The bounds parameter and the
    /// overflow list are not read here, and the list passed as indices is not changed.
    /// </summary>
    private static void ArrangeAroundPivot(Series series, IntList indices, Rectangle bounds, Rectangle pieBounds, IntList overflow)
    {
        DataLabel2 label;
        // Every clamp in this method uses the adbk rectangle of series.kmm() as its limit.
        Rectangle plotArea = series.kmm().adbk;
        // Zero or one label leaves nothing to chain, so the method returns before any label is
        // touched.
        if (indices.GetCount() <= 1)
        {
            return;
        }
        // A fixed 2-pixel gap is used here, while ArrangeChainRecursive uses the Spacing member
        // instead.
        float spacing = 2f;
        // The run starts with the first index and grows while the following indices can join it.
        IntList run = new IntList();
        run.Add(indices[0]);
        int position = 1;
        while (position < indices.GetCount())
        {
            int last = run[run.GetCount() - 1];
            int current = indices[position];
            // A directly consecutive index always joins the run.
            if (current == last + 1)
            {
                run.Add(indices[position]);
            }
            else
            {
                // For a jump in the indices, the labels strictly between the two indices are
                // scanned. The jump is accepted only if every skipped label's atnf has a zero
                // width or a zero height.
                int between = last + 1;
                while (between < current)
                {
                    DataLabel2 gapLabel = series.knl().aqjd(between).lhw();
                    if (gapLabel.atnf.Width != 0 && gapLabel.atnf.Height != 0)
                    {
                        break;
                    }
                    between++;
                }
                // A sized label in the gap ends the outer loop, so position is left at the first
                // index that is not in the run.
                if (between != current)
                {
                    break;
                }
                run.Add(indices[position]);
            }
            position++;
        }

        IntList ordered = new IntList();
        // If the whole list formed one run it is used unchanged. Otherwise the rest of the list
        // goes first and the run follows. For example, indices [5, 6, 9, 10] with a sized label at
        // 7 give ordered [9, 10, 5, 6].
        if (position == indices.GetCount())
        {
            ordered.AddRange(indices);
        }
        else
        {
            int rest = position;
            while (rest < indices.GetCount())
            {
                ordered.Add(indices[rest]);
                rest++;
            }
            ordered.AddRange(run);
        }
        // The pivot is the middle entry, or the first entry for exactly two. Counts 3, 4 and 5
        // give pivots 1, 2 and 2, and a count of 2 gives 0.
        int pivot = ordered.GetCount() / 2;
        if (ordered.GetCount() == 2)
        {
            pivot = 0;
        }
        DataLabel2 pivotLabel = series.knl().aqjd(ordered[pivot]).lhw();
        // Half the pie width is divided by 1 + kpu/100, so kpu acts as a percentage. For example,
        // width 300 and kpu 50 give 150 / 1.5 = 100.
        double radius = pieBounds.Width / 2.0 / (1f + series.kpu() / 100f);
        // Each atoo() value from 1 to 8 has its own placement. Any other value skips straight to
        // the clamping pass below.
        switch (pivotLabel.atoo())
        {
            // The pivot is raised by half its height and moved right by half its width, and in
            // each direction it stops at the plot-area edge.
            case 1:
                label = series.knl().aqjd(ordered[pivot]).lhw();
                if (label.atnf.Y > plotArea.Y)
                {
                    if (label.atnf.Y - label.atnf.Height / 2 > plotArea.Y)
                    {
                        label.atnf.Y -= label.atnf.Height / 2;
                    }
                    else
                    {
                        label.atnf.Y = plotArea.Y;
                    }
                }
                if (label.atnf.Right < plotArea.Right)
                {
                    if (label.atnf.Right + label.atnf.Width / 2 < plotArea.Right)
                    {
                        label.atnf.X += label.atnf.Width / 2;
                    }
                    else
                    {
                        label.atnf.X = plotArea.Right - label.atnf.Width;
                    }
                }
                // The labels before the pivot are chained leftward from it, and each one is also
                // raised by its full height, never above the plot top.
                for (int i = pivot - 1; i >= 0; i--)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    // Because of Abs the move is always to the left. If next overlaps label by 10
                    // px (label.X 100, next.Right 110), next moves left 12 px and ends with Right
                    // 98, which is spacing px left of label.
                    float gap = System.Math.Abs(label.atnf.X - next.atnf.Right);
                    next.atnf.X -= gap + spacing;
                    label = next;
                    if (label.atnf.Y > plotArea.Y)
                    {
                        if (label.atnf.Y - label.atnf.Height > plotArea.Y)
                        {
                            label.atnf.Y -= label.atnf.Height;
                        }
                        else
                        {
                            label.atnf.Y = plotArea.Y;
                        }
                    }
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                // The labels after the pivot are stacked downward from it, and each one is also
                // pushed right by half its width, never past the plot's right edge.
                for (int i = pivot + 1; i < ordered.GetCount(); i++)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Bottom - next.atnf.Y);
                    next.atnf.Y += gap + spacing;
                    label = next;
                    if (label.atnf.Right < plotArea.Right)
                    {
                        if (label.atnf.Right + label.atnf.Width / 2 < plotArea.Right)
                        {
                            label.atnf.X += label.atnf.Width / 2;
                        }
                        else
                        {
                            label.atnf.X = plotArea.Right - label.atnf.Width;
                        }
                    }
                }
                break;
            // Every label is first pushed right by half its width, clamped to the right edge. Then
            // the earlier labels are stacked upward from the pivot and the later ones downward.
            case 2:
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = 0; i < ordered.GetCount(); i++)
                {
                    label = series.knl().aqjd(ordered[i]).lhw();
                    if (label.atnf.Right < plotArea.Right)
                    {
                        if (label.atnf.Right + label.atnf.Width / 2 < plotArea.Right)
                        {
                            label.atnf.X += label.atnf.Width / 2;
                        }
                        else
                        {
                            label.atnf.X = plotArea.Right - label.atnf.Width;
                        }
                    }
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot - 1; i >= 0; i--)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Y - next.atnf.Bottom);
                    next.atnf.Y -= gap + spacing;
                    label = next;
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot + 1; i < ordered.GetCount(); i++)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Bottom - next.atnf.Y);
                    next.atnf.Y += gap + spacing;
                    label = next;
                }
                break;
            // The pivot moves down by half its height and right by half its width, clamped to the
            // plot. The earlier labels are stacked upward with the same rightward nudge, and the
            // later labels are stacked downward.
            case 3:
                label = series.knl().aqjd(ordered[pivot]).lhw();
                if (label.atnf.Bottom < plotArea.Bottom)
                {
                    if (label.atnf.Bottom + label.atnf.Height / 2 < plotArea.Bottom)
                    {
                        label.atnf.Y += label.atnf.Height / 2;
                    }
                    else
                    {
                        label.atnf.Y = plotArea.Bottom - label.atnf.Height;
                    }
                }
                if (label.atnf.Right < plotArea.Right)
                {
                    if (label.atnf.Right + label.atnf.Width / 2 < plotArea.Right)
                    {
                        label.atnf.X += label.atnf.Width / 2;
                    }
                    else
                    {
                        label.atnf.X = plotArea.Right - label.atnf.Width;
                    }
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot - 1; i >= 0; i--)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Y - next.atnf.Bottom);
                    next.atnf.Y -= gap + spacing;
                    label = next;
                    if (label.atnf.Right < plotArea.Right)
                    {
                        if (label.atnf.Right + label.atnf.Width / 2 < plotArea.Right)
                        {
                            label.atnf.X += label.atnf.Width / 2;
                        }
                        else
                        {
                            label.atnf.X = plotArea.Right - label.atnf.Width;
                        }
                    }
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot + 1; i < ordered.GetCount(); i++)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Bottom - next.atnf.Y);
                    next.atnf.Y += gap + spacing;
                    label = next;
                }
                break;
            // The pivot may move left by half its width and is lowered by a full height. The
            // labels on each side are chained horizontally from it, and then spread vertically
            // between their position and the plot bottom.
            case 4:
                label = series.knl().aqjd(ordered[pivot]).lhw();
                // The left shift needs atnt above -π/2 and more than two labels in the group.
                if (label.atnt > -1.5707963267948966 && ordered.GetCount() > 2)
                {
                    label.atnf.X -= label.atnf.Width / 2;
                }
                if (label.atnf.Bottom < plotArea.Bottom)
                {
                    if (label.atnf.Bottom + label.atnf.Height < plotArea.Bottom)
                    {
                        label.atnf.Y += label.atnf.Height;
                    }
                    else
                    {
                        label.atnf.Y = plotArea.Bottom - label.atnf.Height;
                    }
                }
                // This loop starts from the pivot as just moved and places each earlier label to
                // the right of the one before it.
                for (int i = pivot - 1; i >= 0; i--)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Right - next.atnf.X);
                    next.atnf.X += gap + spacing;
                    label = next;
                }
                // The vertical spread of the earlier labels needs at least two of them so that the
                // divisor pivot - 1 is at least 1.
                if (pivot >= 2)
                {
                    DataLabel2 beforePivot = series.knl().aqjd(ordered[pivot - 1]).lhw();
                    // step is an equal share of the space left below the label just before the
                    // pivot. For example, plot bottom 400, that label's Bottom 340 and pivot 3
                    // give step 30.
                    float step = plotArea.Bottom - beforePivot.atnf.Bottom;
                    step /= pivot - 1;
                    label = series.knl().aqjd(ordered[0]).lhw();
                    for (int i = 1; i < pivot; i++)
                    {
                        DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                        float gap = System.Math.Abs(label.atnf.Bottom - next.atnf.Y);
                        // A gap smaller than step moves the label by gap + spacing. Otherwise it
                        // moves by step, but only when step is positive, so a label already at the
                        // bottom stays put.
                        if (gap < step)
                        {
                            next.atnf.Y += gap + spacing;
                        }
                        else if (step > 0)
                        {
                            next.atnf.Y += step;
                        }
                        label = next;
                    }
                }
                // The labels after the pivot are chained leftward from it.
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot + 1; i < ordered.GetCount(); i++)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.X - next.atnf.Right);
                    next.atnf.X -= gap + spacing;
                    label = next;
                }
                // The condition requires at least two labels after the pivot, so the divisor count
                // - pivot - 2 is at least 1. The walk goes from the last label back toward the
                // pivot.
                if (ordered.GetCount() - (pivot + 1) >= 2)
                {
                    label = series.knl().aqjd(ordered[ordered.GetCount() - 1]).lhw();
                    DataLabel2 afterPivot = series.knl().aqjd(ordered[pivot + 1]).lhw();
                    float step = plotArea.Bottom - afterPivot.atnf.Bottom;
                    step /= ordered.GetCount() - pivot - 2;
                    for (int i = ordered.GetCount() - 2; i > pivot; i--)
                    {
                        DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                        float gap = System.Math.Abs(label.atnf.Bottom - next.atnf.Y);
                        if (gap < step)
                        {
                            next.atnf.Y += gap + spacing;
                        }
                        else if (step > 0)
                        {
                            next.atnf.Y += step;
                        }
                        label = next;
                    }
                }
                break;
            // The pivot moves down by half its height and left by half its width, clamped to the
            // plot. The earlier labels are chained rightward and each is lowered by a full height.
            // The later labels are stacked upward and each is moved left by a full width.
            case 5:
                label = series.knl().aqjd(ordered[pivot]).lhw();
                if (label.atnf.Bottom < plotArea.Bottom)
                {
                    if (label.atnf.Bottom + label.atnf.Height / 2 < plotArea.Bottom)
                    {
                        label.atnf.Y += label.atnf.Height / 2;
                    }
                    else
                    {
                        label.atnf.Y = plotArea.Bottom - label.atnf.Height;
                    }
                }
                if (label.atnf.X > plotArea.X)
                {
                    if (label.atnf.X - label.atnf.Width / 2 > plotArea.X)
                    {
                        label.atnf.X -= label.atnf.Width / 2;
                    }
                    else
                    {
                        label.atnf.X = plotArea.X;
                    }
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot - 1; i >= 0; i--)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Right - next.atnf.X);
                    next.atnf.X += gap + spacing;
                    label = next;
                    if (label.atnf.Bottom < plotArea.Bottom)
                    {
                        if (label.atnf.Bottom + label.atnf.Height < plotArea.Bottom)
                        {
                            label.atnf.Y += label.atnf.Height;
                        }
                        else
                        {
                            label.atnf.Y = plotArea.Bottom - label.atnf.Height;
                        }
                    }
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot + 1; i < ordered.GetCount(); i++)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Y - next.atnf.Bottom);
                    next.atnf.Y -= gap + spacing;
                    label = next;
                    if (label.atnf.X > plotArea.X)
                    {
                        if (label.atnf.X - label.atnf.Width > plotArea.X)
                        {
                            label.atnf.X -= label.atnf.Width;
                        }
                        else
                        {
                            label.atnf.X = plotArea.X;
                        }
                    }
                }
                break;
            // Every label is first moved left by half its width, clamped to the plot's left edge.
            // Then the later labels are stacked upward from the pivot and the earlier ones
            // downward, the reverse of the order used for case 2.
            case 6:
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = 0; i < ordered.GetCount(); i++)
                {
                    label = series.knl().aqjd(ordered[i]).lhw();
                    if (label.atnf.X > plotArea.X)
                    {
                        if (label.atnf.X - label.atnf.Width / 2 > plotArea.X)
                        {
                            label.atnf.X -= label.atnf.Width / 2;
                        }
                        else
                        {
                            label.atnf.X = plotArea.X;
                        }
                    }
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot + 1; i < ordered.GetCount(); i++)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Y - next.atnf.Bottom);
                    next.atnf.Y -= gap + spacing;
                    label = next;
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot - 1; i >= 0; i--)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Bottom - next.atnf.Y);
                    next.atnf.Y += gap + spacing;
                    label = next;
                }
                break;
            // The pivot moves up by half its height and left by half its width, clamped to the
            // plot. The earlier labels are stacked downward and each is moved left by a full
            // width. The later labels are chained rightward and each is raised by a full height.
            case 7:
                label = series.knl().aqjd(ordered[pivot]).lhw();
                if (label.atnf.Y > plotArea.Y)
                {
                    if (label.atnf.Y - label.atnf.Height / 2 > plotArea.Y)
                    {
                        label.atnf.Y -= label.atnf.Height / 2;
                    }
                    else
                    {
                        label.atnf.Y = plotArea.Y;
                    }
                }
                if (label.atnf.X > plotArea.X)
                {
                    if (label.atnf.X - label.atnf.Width / 2 > plotArea.X)
                    {
                        label.atnf.X -= label.atnf.Width / 2;
                    }
                    else
                    {
                        label.atnf.X = plotArea.X;
                    }
                }
                for (int i = pivot - 1; i >= 0; i--)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Bottom - next.atnf.Y);
                    next.atnf.Y += gap + spacing;
                    label = next;
                    if (label.atnf.X > plotArea.X)
                    {
                        if (label.atnf.X - label.atnf.Width > plotArea.X)
                        {
                            label.atnf.X -= label.atnf.Width;
                        }
                        else
                        {
                            label.atnf.X = plotArea.X;
                        }
                    }
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot + 1; i < ordered.GetCount(); i++)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Right - next.atnf.X);
                    next.atnf.X += gap + spacing;
                    label = next;
                    if (label.atnf.Y > plotArea.Y)
                    {
                        if (label.atnf.Y - label.atnf.Height > plotArea.Y)
                        {
                            label.atnf.Y -= label.atnf.Height;
                        }
                        else
                        {
                            label.atnf.Y = plotArea.Y;
                        }
                    }
                }
                break;
            // This case mirrors case 4 toward the top of the plot. The pivot may move right by
            // half its width and is raised by a full height. The labels on each side are chained
            // horizontally, then spread upward toward the plot top.
            case 8:
                label = series.knl().aqjd(ordered[pivot]).lhw();
                // atnt is treated as radians. The degree value feeds only skipShift and the
                // comparison with -270 below.
                double degrees = label.atnt * 180 / System.Math.PI;
                // Inside the open 168 to 173 degree window the pivot is not raised and the later
                // labels are not moved sideways. The snap to the plot top still applies.
                bool skipShift = degrees > 168 && degrees < 173;
                // The right shift needs atnt strictly between -3π/2 and 0 and more than two labels
                // in the group.
                if (label.atnt < 0 && label.atnt > -4.71238898038469 && ordered.GetCount() > 2)
                {
                    label.atnf.X += label.atnf.Width / 2;
                }
                if (label.atnf.Y > plotArea.Y)
                {
                    if (label.atnf.Y - label.atnf.Height > plotArea.Y)
                    {
                        if (!skipShift)
                        {
                            label.atnf.Y -= label.atnf.Height;
                        }
                    }
                    else
                    {
                        label.atnf.Y = plotArea.Y;
                    }
                }
                for (int i = pivot - 1; i >= 0; i--)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.X - next.atnf.Right);
                    next.atnf.X -= gap + spacing;
                    label = next;
                }
                // step is an equal share of the distance from the plot top to the label just
                // before the pivot. The earlier labels are moved up by gap + spacing, or by step
                // when the gap is at least step and step is positive.
                if (pivot >= 2)
                {
                    float step = series.knl().aqjd(ordered[pivot - 1]).lhw().atnf.Y - plotArea.Y;
                    step /= pivot - 1;
                    label = series.knl().aqjd(ordered[0]).lhw();
                    for (int i = 1; i < pivot; i++)
                    {
                        DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                        float gap = System.Math.Abs(label.atnf.Y - next.atnf.Bottom);
                        if (gap < step)
                        {
                            next.atnf.Y -= gap + spacing;
                        }
                        else if (step > 0)
                        {
                            next.atnf.Y -= step;
                        }
                        label = next;
                    }
                }
                label = series.knl().aqjd(ordered[pivot]).lhw();
                for (int i = pivot + 1; i < ordered.GetCount(); i++)
                {
                    DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                    float gap = System.Math.Abs(label.atnf.Right - next.atnf.X);
                    if (!skipShift)
                    {
                        // When DoubleComparer.olc(degrees, -270) holds and the gap exceeds 10 px,
                        // both labels move left, next by three times the gap and the current label
                        // by twice the gap. Otherwise next is chained to the right.
                        if (DoubleComparer.olc(degrees, -270) && gap > 10)
                        {
                            next.atnf.X -= gap * 3;
                            label.atnf.X -= gap * 2;
                        }
                        else
                        {
                            next.atnf.X += gap + spacing;
                        }
                    }
                    label = next;
                }
                // This mirrors the block for the earlier labels, walking from the last label back
                // toward the pivot and moving each one upward. The two-label condition keeps the
                // divisor at least 1.
                if (ordered.GetCount() - (pivot + 1) >= 2)
                {
                    label = series.knl().aqjd(ordered[ordered.GetCount() - 1]).lhw();
                    float step = series.knl().aqjd(ordered[pivot + 1]).lhw().atnf.Y - plotArea.Y;
                    step /= ordered.GetCount() - pivot - 2;
                    for (int i = ordered.GetCount() - 2; i > pivot; i--)
                    {
                        DataLabel2 next = series.knl().aqjd(ordered[i]).lhw();
                        float gap = System.Math.Abs(label.atnf.Y - next.atnf.Bottom);
                        if (gap < step)
                        {
                            next.atnf.Y -= gap + spacing;
                        }
                        else if (step > 0)
                        {
                            next.atnf.Y -= step;
                        }
                        label = next;
                    }
                }
                break;
        }
        // side records the last edge that was clamped: 1 left, 2 top, 3 right, 4 bottom, and 0 if
        // no label left the plot. sameSide turns false as soon as a clamp hits a different edge
        // from an earlier one, including two edges of a single label.
        int side = 0;
        bool sameSide = true;
        for (int i = 0; i < ordered.GetCount(); i++)
        {
            label = series.knl().aqjd(ordered[i]).lhw();
            if (label.atnf.X < plotArea.X)
            {
                label.atnf.X = plotArea.X;
                if (side != 1 && side != 0)
                {
                    sameSide = false;
                }
                side = 1;
            }
            if (label.atnf.Y < plotArea.Y)
            {
                label.atnf.Y = plotArea.Y;
                if (side != 2 && side != 0)
                {
                    sameSide = false;
                }
                side = 2;
            }
            if (label.atnf.Right > plotArea.Right)
            {
                label.atnf.X = plotArea.Right - label.atnf.Width;
                if (side != 3 && side != 0)
                {
                    sameSide = false;
                }
                side = 3;
            }
            if (label.atnf.Bottom > plotArea.Bottom)
            {
                label.atnf.Y = plotArea.Bottom - label.atnf.Height;
                if (side != 4 && side != 0)
                {
                    sameSide = false;
                }
                side = 4;
            }
        }
        // The alignment check runs on the clamped positions and only looks for horizontal gaps
        // when side is 2.
        bool aligned = IsChainAligned(series, ordered, side, spacing);
        Point center = new Point(pieBounds.X + pieBounds.Width / 2, pieBounds.Y + pieBounds.Height / 2);
        // The refit runs only when every clamp hit the top edge and no label in the chain starts
        // more than 1 px past the previous label's right edge plus spacing.
        if (aligned && side != 0 && sameSide && side == 2)
        {
            // split becomes the first label whose left edge lies right of the pie centre, or the
            // count if no label does.
            int split = 0;
            while (split < ordered.GetCount())
            {
                label = series.knl().aqjd(ordered[split]).lhw();
                if (label.atnf.X > center.X)
                {
                    break;
                }
                split++;
            }
            // If even the first label is right of centre and there are at least two labels, the
            // group is split in half instead.
            if (split == 0 && ordered.GetCount() > 1)
            {
                split = ordered.GetCount() / 2;
            }
            // The label just left of the split is placed so that its right edge meets the circle
            // of the computed radius, measured at the height of the label's bottom edge.
            if (split > 0)
            {
                label = series.knl().aqjd(ordered[split - 1]).lhw();
                // This equals center.Y minus the label's Bottom.
                double dy = center.Y - label.atnf.Y - label.atnf.Height;
                // The horizontal offset of the pie's edge at this label's height, by Pythagoras.
                // For example, radius 100 and dy 60 give sqrt(10000 - 3600) = 80. The cast
                // truncates to whole pixels. If |dy| exceeds the radius, the offset is zero.
                double dx = (int)System.Math.Sqrt(System.Math.Max(0, radius * radius - dy * dy));
                // The right edge is placed dx pixels left of the centre.
                label.atnf.X = center.X - (float)dx - label.atnf.Width;
                float nextRight = label.atnf.X - spacing;
                // The remaining left-hand labels, from split - 2 down to index 1, are packed
                // leftward with spacing between them.
                for (int i = split - 2; i > 0; i--)
                {
                    label = series.knl().aqjd(ordered[i]).lhw();
                    label.atnf.X = nextRight - label.atnf.Width;
                    nextRight = label.atnf.X - spacing;
                }
            }
            // The first label at or right of the split has its left edge put on the circle. Each
            // following label is placed spacing px after the previous one's right edge.
            if (split < ordered.GetCount())
            {
                label = series.knl().aqjd(ordered[split]).lhw();
                double dy = center.Y - label.atnf.Y - label.atnf.Height;
                double dx = (int)System.Math.Sqrt(System.Math.Max(0, radius * radius - dy * dy));
                label.atnf.X = center.X + (float)dx;
                float nextLeft = label.atnf.X + label.atnf.Width + spacing;
                for (int i = split + 1; i < ordered.GetCount(); i++)
                {
                    label = series.knl().aqjd(ordered[i]).lhw();
                    label.atnf.X = nextLeft;
                    nextLeft = label.atnf.X + label.atnf.Width + spacing;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless label.atof() is true. Only two things act on the label: its own position
    /// and the previous label's X, the latter when an overlapping label lies left of centre near
    /// the top of the pie.
    /// </summary>
    private static void ResolveOverlap(DataLabel2 label, Series series, IntList indices, int position, Rectangle pieBounds, Rectangle plotBounds, float spacing)
    {
        if (label.atof())
        {
            // This is the same radius formula as in ArrangeAroundPivot.
            double radius = pieBounds.Width / 2.0 / (1f + series.kpu() / 100f);
            float centerX = pieBounds.X + pieBounds.Width / 2;
            // The previous label is the entry before position in indices, or the label index just
            // before this one when position is 0. An index of -1 wraps to the last point, so
            // position 0 with indices[0] = 0 compares against point Count - 1.
            int previousIndex = position > 0 ? indices[position - 1] : indices[position] - 1;
            if (previousIndex < 0)
            {
                previousIndex = series.knl().Count - 1;
            }
            DataLabel2 previous = series.knl().aqjd(previousIndex).lhw();
            // These test whether the horizontal and vertical extents intersect. Either one alone
            // triggers the adjustment, so the two labels need not truly overlap.
            bool overlapsX = label.atnf.X < previous.atnf.Right && label.atnf.Right > previous.atnf.X;
            bool overlapsY = label.atnf.Y < previous.atnf.Bottom && label.atnf.Bottom > previous.atnf.Y;
            if (overlapsX || overlapsY)
            {
                float labelCenter = label.atnf.X + label.atnf.Width / 2;
                // A label whose top is above the pie bounds gets the detailed handling. Any other
                // label is moved only when the vertical extents intersect.
                if (label.atnf.Y < pieBounds.Y)
                {
                    // Within 0.7 of the radius from the centre line, only horizontal intersection
                    // is resolved. A label left of centre pushes previous to its left, and a label
                    // right of centre moves itself to previous's right, both with spacing between
                    // them.
                    if (System.Math.Abs(label.atnf.X - centerX) < radius * 0.7f)
                    {
                        if (overlapsX)
                        {
                            if (labelCenter < centerX)
                            {
                                previous.atnf.X = label.atnf.X - previous.atnf.Width - spacing;
                            }
                            else
                            {
                                label.atnf.X = previous.atnf.Right + spacing;
                            }
                        }
                    }
                    else if (overlapsY)
                    {
                        // shift is the distance needed to clear the previous label's bottom. For
                        // example, previous.Bottom 120, spacing 2 and label.Y 110 give 12. Labels
                        // right of centre move down by shift. Labels left of centre move up by
                        // shift, but only while below the plot top. X moves outward by the same
                        // amount.
                        float shift = previous.atnf.Bottom + spacing - label.atnf.Y;
                        if (labelCenter > centerX)
                        {
                            label.atnf.Y += shift;
                        }
                        else if (label.atnf.Y > plotBounds.Y)
                        {
                            label.atnf.Y -= shift;
                        }
                        label.atnf.X += labelCenter < centerX ? -shift : shift;
                    }
                    else if (position == 0)
                    {
                        // This branch is reached away from the centre with only horizontal
                        // intersection, and only for the first label in the list. X is set
                        // relative to previous's X instead of being shifted.
                        float shift = previous.atnf.Bottom + spacing - label.atnf.Y;
                        label.atnf.Y += labelCenter < centerX ? -shift : shift;
                        label.atnf.X = previous.atnf.X + (labelCenter < centerX ? -shift : shift);
                    }
                }
                else if (overlapsY)
                {
                    // Below the top of the pie, the label moves diagonally outward by shift: up
                    // and left when left of centre, down and right otherwise.
                    float shift = previous.atnf.Bottom + spacing - label.atnf.Y;
                    label.atnf.Y += labelCenter < centerX ? -shift : shift;
                    label.atnf.X += labelCenter < centerX ? -shift : shift;
                }
                // These clamps run only after an adjustment. They keep X between 0 and the right
                // edge of series.kmm().adew(), and Y no higher than the plot top.
                if (label.atnf.X < 0)
                {
                    label.atnf.X = 0;
                }
                else if (label.atnf.Right > series.kmm().adew().Right)
                {
                    label.atnf.X = series.kmm().adew().Right - label.atnf.Width;
                }
                if (label.atnf.Y < plotBounds.Y)
                {
                    label.atnf.Y = plotBounds.Y;
                }
            }
        }
    }

    /// <summary>
    /// Returns false only when side is 0, or when side is 2 and some label starts more than 1 px
    /// after the previous label's right edge plus spacing. Overlaps are not treated as
    /// misalignment, and every other side returns true.
    /// </summary>
    private static bool IsChainAligned(Series series, IntList indices, int side, float spacing)
    {
        if (side == 0)
        {
            return false;
        }
        // Indices are read from 0, so the list must not be empty when side is 2.
        if (side == 2)
        {
            DataLabel2 label = series.knl().aqjd(indices[0]).lhw();
            float previousRight = label.atnf.Right;
            for (int i = 1; i < indices.GetCount(); i++)
            {
                label = series.knl().aqjd(indices[i]).lhw();
                if (label.atnf.X - previousRight - spacing > 1)
                {
                    return false;
                }
                previousRight = label.atnf.Right;
            }
        }
        return true;
    }

    /// <summary>
    /// Each call takes the first pending index and removes every pending index that has the same
    /// atoo() value. It stacks that chain, then recurses on what remains, so the depth equals the
    /// number of distinct atoo() values plus the final empty call. The pending list ends empty, and
    /// pieBounds and bounds are not read.
    /// </summary>
    private static void ArrangeChainRecursive(Series series, IntList pending, Rectangle bounds, Rectangle pieBounds, IntList overflow)
    {
        IntList chain;
        DataLabel2 first;
        DataLabel2 neighbor;
        ChartArea chartArea = series.kmm();
        // An empty pending list ends the recursion.
        if (pending.GetCount() < 1)
        {
            return;
        }
        // Here the gap between labels comes from the Spacing member, unlike the fixed 2 used in
        // ArrangeAroundPivot.
        float spacing = Spacing;
        DataPointCollection points = series.knl();
        // The start index is removed before the move so that MoveNodesOfType cannot add it to the
        // chain a second time.
        int startIndex = pending[0];
        DataLabel2 startLabel = points.aqjd(startIndex).lhw();
        pending.RemoveAt(0);
        chain = new IntList();
        chain.Add(startIndex);
        // The chain keeps the start index first, followed by the matching pending indices in their
        // original order until sorting.
        MoveNodesOfType(series, chain, pending, startLabel);
        // Only atoo() values 1 to 4 are stacked. Chains with other values are dropped from pending
        // without being moved.
        switch (startLabel.atoo())
        {
            // Case 1 sorts with true, compares against the following point (wrapping to 0), and
            // stacks the chain upward. The whole chain goes to overflow if its last label's top is
            // above 0.
            case 1:
                if (points.aqjd(chain[0]).lhw().atnt >= 0)
                {
                    SortIndexRange(series, chain, 0, chain.GetCount() - 1, true);
                }
                else
                {
                    SortIndexRange(series, chain, 0, chain.GetCount() - 1, true);
                }
                first = points.aqjd(chain[0]).lhw();
                // The following point wraps from the last index back to 0.
                if (chain[0] == points.Count - 1)
                {
                    neighbor = points.aqjd(0).lhw();
                }
                else
                {
                    neighbor = points.aqjd(chain[0] + 1).lhw();
                }
                // If first overlaps its neighbour, the pair are pulled apart by the overlap plus
                // spacing. When the neighbour's atnu is set, the move is split evenly, so an
                // overlap of 10 with spacing 2 moves each label 6. Otherwise first takes the whole
                // move.
                if (RectsOverlap(first.atnf, neighbor.atnf, spacing))
                {
                    float overlap = System.Math.Abs(neighbor.atnf.Y - first.atnf.Bottom);
                    float half = (overlap + spacing) / 2;
                    if (neighbor.atnu)
                    {
                        first.atnf.Y -= half;
                        neighbor.atnf.Y += half;
                    }
                    else
                    {
                        first.atnf.Y -= overlap + spacing;
                    }
                }
                // Each later chain label is placed above the one before it, using the same shift
                // rule as in ArrangeAroundPivot.
                for (int i = 1; i < chain.GetCount(); i++)
                {
                    DataLabel2 next = points.aqjd(chain[i]).lhw();
                    float gap = System.Math.Abs(first.atnf.Y - next.atnf.Bottom);
                    next.atnf.Y -= gap + spacing;
                    first = next;
                }
                // Only the last label is checked, and a hit sends every index of the chain to
                // overflow.
                if (points.aqjd(chain[chain.GetCount() - 1]).lhw().atnf.Y < 0)
                {
                    for (int i = 0; i < chain.GetCount(); i++)
                    {
                        overflow.Add(chain[i]);
                    }
                }
                break;
            // Case 2 sorts with false, compares against the preceding point (wrapping to the
            // last), and stacks downward. It overflows when the last label's top passes
            // chartArea.cden.
            case 2:
                SortIndexRange(series, chain, 0, chain.GetCount() - 1, false);
                first = points.aqjd(chain[0]).lhw();
                // The preceding point wraps from index 0 to Count - 1.
                if (chain[0] == 0)
                {
                    neighbor = points.aqjd(points.Count - 1).lhw();
                }
                else
                {
                    neighbor = points.aqjd(chain[0] - 1).lhw();
                }
                if (RectsOverlap(first.atnf, neighbor.atnf, spacing))
                {
                    float overlap = System.Math.Abs(neighbor.atnf.Bottom - first.atnf.Y);
                    float half = (overlap + spacing) / 2;
                    if (neighbor.atnu)
                    {
                        first.atnf.Y += half;
                        neighbor.atnf.Y -= half;
                    }
                    else
                    {
                        first.atnf.Y += overlap + spacing;
                    }
                }
                for (int i = 1; i < chain.GetCount(); i++)
                {
                    DataLabel2 next = points.aqjd(chain[i]).lhw();
                    float gap = System.Math.Abs(first.atnf.Bottom - next.atnf.Y);
                    next.atnf.Y += gap + spacing;
                    first = next;
                }
                if (points.aqjd(chain[chain.GetCount() - 1]).lhw().atnf.Y > chartArea.cden)
                {
                    for (int i = 0; i < chain.GetCount(); i++)
                    {
                        overflow.Add(chain[i]);
                    }
                }
                break;
            // Case 3 sorts like case 1 and uses the following neighbour, but separates and stacks
            // downward like case 2, with the same cden overflow test.
            case 3:
                SortIndexRange(series, chain, 0, chain.GetCount() - 1, true);
                first = points.aqjd(chain[0]).lhw();
                if (chain[0] == points.Count - 1)
                {
                    neighbor = points.aqjd(0).lhw();
                }
                else
                {
                    neighbor = points.aqjd(chain[0] + 1).lhw();
                }
                if (RectsOverlap(first.atnf, neighbor.atnf, spacing))
                {
                    float overlap = System.Math.Abs(neighbor.atnf.Bottom - first.atnf.Y);
                    float half = (overlap + spacing) / 2;
                    if (neighbor.atnu)
                    {
                        first.atnf.Y += half;
                        neighbor.atnf.Y -= half;
                    }
                    else
                    {
                        first.atnf.Y += overlap + spacing;
                    }
                }
                for (int i = 1; i < chain.GetCount(); i++)
                {
                    DataLabel2 next = points.aqjd(chain[i]).lhw();
                    float gap = System.Math.Abs(first.atnf.Bottom - next.atnf.Y);
                    next.atnf.Y += gap + spacing;
                    first = next;
                }
                if (points.aqjd(chain[chain.GetCount() - 1]).lhw().atnf.Y > chartArea.cden)
                {
                    for (int i = 0; i < chain.GetCount(); i++)
                    {
                        overflow.Add(chain[i]);
                    }
                }
                break;
            // Case 4 sorts like case 2 and uses the preceding neighbour, but separates and stacks
            // upward like case 1, overflowing when the last label's top is above 0.
            case 4:
                SortIndexRange(series, chain, 0, chain.GetCount() - 1, false);
                first = points.aqjd(chain[0]).lhw();
                if (chain[0] == 0)
                {
                    neighbor = points.aqjd(points.Count - 1).lhw();
                }
                else
                {
                    neighbor = points.aqjd(chain[0] - 1).lhw();
                }
                if (RectsOverlap(first.atnf, neighbor.atnf, spacing))
                {
                    float overlap = System.Math.Abs(neighbor.atnf.Y - first.atnf.Bottom);
                    float half = (overlap + spacing) / 2;
                    if (neighbor.atnu)
                    {
                        first.atnf.Y -= half;
                        neighbor.atnf.Y += half;
                    }
                    else
                    {
                        first.atnf.Y -= overlap + spacing;
                    }
                }
                for (int i = 1; i < chain.GetCount(); i++)
                {
                    DataLabel2 next = points.aqjd(chain[i]).lhw();
                    float gap = System.Math.Abs(first.atnf.Y - next.atnf.Bottom);
                    next.atnf.Y -= gap + spacing;
                    first = next;
                }
                if (points.aqjd(chain[chain.GetCount() - 1]).lhw().atnf.Y < 0)
                {
                    for (int i = 0; i < chain.GetCount(); i++)
                    {
                        overflow.Add(chain[i]);
                    }
                }
                break;
        }
        // The recursion always makes progress because each call removes at least the start index
        // from pending.
        ArrangeChainRecursive(series, pending, bounds, pieBounds, overflow);
    }

    /// <summary>
    /// Moves, rather than copies, every source index whose label has the same atoo() as reference,
    /// keeping their order. It returns target for chaining.
    /// </summary>
    private static IntList MoveNodesOfType(Series series, IntList target, IntList source, DataLabel2 reference)
    {
        for (int i = 0; i < source.GetCount(); i++)
        {
            int index = source[i];
            DataLabel2 label = series.knl().aqjd(index).lhw();
            // atoo() is called for the reference on every iteration, so the result depends on it
            // returning the same value each time.
            if (label.atoo() == reference.atoo())
            {
                target.Add(source[i]);
                source.RemoveAt(i);
                // Stepping back after RemoveAt makes the next iteration read the element that slid
                // into this slot, so no index is skipped.
                i--;
            }
        }
        return target;
    }

    /// <summary>
    /// Returns four ArrayLists holding the indices whose labels have atoo() values 1, 2, 3 and 4,
    /// in that order. Indices with any other value appear in none of them.
    /// </summary>
    private static object[] GroupNodesByType(Series series, ArrayList indices)
    {
        object[] groups;
        // The lists are created up front, so a group with no matching labels is an empty list
        // rather than null.
        groups = new object[4];
        groups[0] = new ArrayList();
        groups[1] = new ArrayList();
        groups[2] = new ArrayList();
        groups[3] = new ArrayList();
        for (int i = 0; i < indices.Count; i++)
        {
            int index = (int)indices[i];
            DataLabel2 label = series.knl().aqjd(index).lhw();
            // Each value maps to the slot one below it, so value 3 lands in groups[2]. The
            // original element from indices is added, not the unboxed int.
            switch (label.atoo())
            {
                case 1:
                    ((ArrayList)groups[0]).Add(indices[i]);
                    break;
                case 2:
                    ((ArrayList)groups[1]).Add(indices[i]);
                    break;
                case 3:
                    ((ArrayList)groups[2]).Add(indices[i]);
                    break;
                case 4:
                    ((ArrayList)groups[3]).Add(indices[i]);
                    break;
            }
        }
        return groups;
    }
}
