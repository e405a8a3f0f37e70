/*
 * Moves page content down to apply a vertical alignment. ApplyVerticalAlignment gathers the group
 * columns of etdo(), finds their lowest content bottom and measures the gap to the bottom of
 * etdn().LastRootSegment(). It then moves every column, together with its header and descriptor,
 * and each floating figure that ShouldShift accepts by that gap. The gap is halved for Center and
 * used in full for any other alignment.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class VerticalPositioner : AlignmentStrategy
{
    private readonly bool _footnoteAtPageBottom;
    private readonly PageVerticalAlignment _align;

    internal VerticalPositioner(PageNode cs, PageVerticalAlignment valign)
        : base(cs)
    {
        _footnoteAtPageBottom = !cs.IsOddNumbered();
        _align = valign;
    }

    internal override void ApplyVerticalAlignment()
    {
        int excessSpace;

        int minTextBottom = 0;
        List<LayoutColumn> causingFloatingFigures = CollectGroupColumns(etdo());
        foreach (LayoutColumn paragrapgh in causingFloatingFigures)
        {
            minTextBottom = System.Math.Max(
                GetContentBottom(paragrapgh) + paragrapgh.Top(),
                minTextBottom);
        }

        // For example, a last segment with top 100 and height 600 ends at 700. With minTextBottom
        // 500 the gap is 200, or 100 when centred.
        excessSpace = etdn().LastRootSegment().Top() + etdn().LastRootSegment().Height() - minTextBottom;

        // Nothing moves when the content already reaches or passes the bottom.
        if (excessSpace <= 0)
            return;

        if (_align == PageVerticalAlignment.Center)
            excessSpace /= 2;
        foreach (LayoutColumn paragraph in causingFloatingFigures)
        {
            paragraph.bmzi(excessSpace);
            if (paragraph.Header() != null)
                paragraph.Header().bmzi(excessSpace);
            if (paragraph.Descriptor() != null)
                paragraph.Descriptor().bmzi(excessSpace);
        }

        foreach (FloatingLayoutBase figure in etdm())
        {
            if (ShouldShift(figure))
            {
                figure.bfhe(excessSpace);
            }
        }
    }

    private bool ShouldShift(FloatingLayoutBase tf)
    {
        // Figures for which ewoj() is false always move. The others stay put when anchored to the
        // bottom margin, the page bottom, or the inside or outside margin on pages that are not
        // odd-numbered.
        if (!tf.bfib().ewoj())
        {
            return true;
        }

        RelativeVerticalPosition rp = tf.bfib().ewok();
        VerticalAlignment alignment = tf.bfib().ewoi();

        bool handle =
            ((rp == RelativeVerticalPosition.BottomMargin)
             || (rp == RelativeVerticalPosition.Page
                 && alignment == VerticalAlignment.Bottom)
             || (rp == RelativeVerticalPosition.OutsideMargin
                 && _footnoteAtPageBottom)
             || (rp == RelativeVerticalPosition.InsideMargin
                 && _footnoteAtPageBottom));

        return !handle;
    }

    private int GetContentBottom(
        LayoutColumn paragraph    )
    {
        if (paragraph.ezit())
        {
            return 0;
        }

        // The content bottom is the larger of td's bottom (0 when td is null) and etdm(paraRect)
        // minus the rectangle's Y, plus etdn(paragraph). A column for which ezit() holds counts as
        // 0.
        LayoutEntity2 td = etdm(paragraph.ezis(), paragraph.ezis().PreviousSibling());

        int tdHeight = td == null
            ? 0
            : td.Bottom();

        System.Drawing.Rectangle paraRect = etdm(paragraph, paragraph.Bottom());

        return System.Math.Max(
                   tdHeight,
                   etdm(paraRect) - paraRect.Y) + etdn(paragraph);
    }

    private static List<LayoutColumn> CollectGroupColumns(
        List<LayoutColumn> paragraphs)
    {
        List<LayoutColumn> shapes = new List<LayoutColumn>();

        foreach (LayoutColumn paragraph in paragraphs)
        {
            shapes.AddRange(paragraph.GetGroupColumns());
        }
        return shapes;
    }

    /// <summary>
    /// True when every group column passes etdq, and also when there are none.
    /// </summary>
    internal static bool AllRowsCompatible(List<LayoutColumn> providers)
    {
        foreach (LayoutColumn p in CollectGroupColumns(providers))
        {
            if (!etdq(p))
                return false;
        }
        return true;
    }
}
