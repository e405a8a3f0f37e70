/*
 * Computes and holds one tab result: a distance, alignment, leader and two flags. ComputeTabStop
 * picks the first that applies of three results. These are a hanging-indent stop, an explicit stop
 * found by FindTabIndex, and a default stop from GetDefaultTabDistance, the last being the only
 * one with the final flag set. ComputeAlignedTab measures from start to a left, center or right
 * target. When the gap is too small it returns zero or int.MaxValue, and IsUnbounded reports the
 * int.MaxValue case.
 */
using System;
using System.Linq;
using ZenbeMex;

sealed class TabStopPlacement
{
    readonly int position;
    readonly ZenbeMex.TabAlignment alignment;
    readonly ZenbeMex.TabLeader leader;
    readonly bool isExplicit;
    readonly bool isClearing;

    TabStopPlacement(int position, ZenbeMex.TabAlignment alignment, ZenbeMex.TabLeader leader, bool isExplicit, bool isClearing)
    {
        this.position = position;
        this.alignment = alignment;
        this.leader = leader;
        this.isExplicit = isExplicit;
        this.isClearing = isClearing;
    }

    internal static TabStopPlacement ComputeTabStop(ParagraphContext context, LayoutNode11 node, int start, int indent, bool forceExact, bool skipPixelCheck)
    {
        // The node kind is compared against the raw value 5121. The result drives the frame-tab,
        // hanging and alignment choices below.
        bool isListLabel = node.akas() == (ContentKind2)5121;
        ParagraphFormat2 format;
        int tabIndex;
        int hangingTab;
        int absolutePosition;
        int nodeOffset = node.fasi();
        // Explicit and default distances are measured from this absolute position, but explicit
        // results are returned relative to start.
        absolutePosition = start + nodeOffset;
        format = context.bdbl().dnge();
        bool useHanging;
        bool useFrameTab = format.GetFrameProperties().btyr() & isListLabel;
        // The value from CompatibilityLevel() is used as the default tab interval.
        int defaultDistance = GetDefaultTabDistance(context.acsi().embm().bjut().CompatibilityLevel(), absolutePosition, context.bjut().IsModernLayout(), forceExact, skipPixelCheck);
        tabIndex = FindTabIndex(absolutePosition, isListLabel, useFrameTab, format);
        // Gives -1 when no tab was found. Otherwise it is the tab position minus absolutePosition,
        // for example 1440 - 1000 = 440.
        int distanceToTab = tabIndex < 0 ? -1 : format.GetFrameProperties().btyp()[tabIndex] - absolutePosition;
        // Positive only when dngo() is negative, so the hanging path needs a negative dngo().
        int hangingIndent = -context.bdbl().dngo();
        if (context.bdcl() && hangingIndent > 0)
        {
            if (isListLabel || !node.faql())
            {
                int indentAdjust = isListLabel && context.bjut().UsesFontMetrics() ? 0 : indent;
                // Example: nodeOffset 100, dngk 720, hangingIndent 360, absolutePosition 300,
                // indentAdjust 0 gives 100 + 720 + 360 - 300 - 0 = 880.
                hangingTab = nodeOffset + context.bdbl().dngk() + hangingIndent - absolutePosition - indentAdjust;
                if (useFrameTab)
                {
                    // When no tab was found, distanceToTab is -1, so Max yields the hanging value
                    // unless that value is below -1.
                    return new TabStopPlacement(
                        System.Math.Max(distanceToTab, hangingTab),
                        ZenbeMex.TabAlignment.Left,
                        ZenbeMex.TabLeader.None,
                        false,
                        false);
                }

                // A zero hanging distance is accepted only for list labels.
                if (hangingTab > 0 || (isListLabel && hangingTab == 0))
                {
                    LayoutSettings doc = context.bjut();
                    bool noTabFound = tabIndex < 0;
                    // PrintHidden turns the hanging stop off. With both the bhze and
                    // PrintBackground settings, a list label uses it only when there is no tab and
                    // the hanging distance is below the default distance. Otherwise the hanging
                    // stop wins when there is no tab or it comes first.
                    if (doc.PrintHidden())
                        useHanging = false;
                    else if (isListLabel && format.bhze() && doc.PrintBackground())
                        useHanging = noTabFound && hangingTab < defaultDistance;
                    else
                        useHanging = noTabFound || hangingTab < distanceToTab;

                    if (useHanging)
                    {
                        return new TabStopPlacement(
                            hangingTab,
                            ZenbeMex.TabAlignment.Left,
                            ZenbeMex.TabLeader.None,
                            false,
                            false);
                    }
                }
            }
        }

        if (tabIndex >= 0)
        {
            // List labels always align left. Other nodes take the tab's own alignment.
            ZenbeMex.TabAlignment tabAlignment = isListLabel ? ZenbeMex.TabAlignment.Left : format.GetFrameProperties().btym()[tabIndex];
            return new TabStopPlacement(
                format.GetFrameProperties().btyp()[tabIndex] - start,
                tabAlignment,
                format.GetFrameProperties().btyn()[tabIndex],
                true,
                false);
        }

        // The fallback adds the default distance to the node offset, not to absolutePosition.
        return new TabStopPlacement(
            nodeOffset + defaultDistance,
            ZenbeMex.TabAlignment.Left,
            ZenbeMex.TabLeader.None,
            false,
            true);
    }

    static int FindTabIndex(int position, bool isListLabel, bool useFrameTab, ParagraphFormat2 format)
    {
        // The frame tab index is returned as is, without checking it against position.
        if (useFrameTab)
            return format.GetFrameProperties().btyq();

        // A list label takes the first tab when it lies at or beyond the position.
        if (format.GetFrameProperties().btyo() > 0 && !(format.GetFrameProperties().btyp()[0] < position) && isListLabel)
            return 0;

        for (int i = 0; i < format.GetFrameProperties().btyo(); i++)
        {
            // Otherwise the first tab strictly past the position is used, skipping bar tabs and
            // the frame tab index.
            if (format.GetFrameProperties().btyp()[i] > position
                && format.GetFrameProperties().btym()[i] != ZenbeMex.TabAlignment.Bar
                && i != format.GetFrameProperties().btyq())
            {
                return i;
            }
        }

        return -1;
    }

    internal static TabStopPlacement ComputeAlignedTab(ParagraphContext context, tmz tab, int start)
    {
        ZenbeMex.TabAlignment tabAlignment = tab.efyd();
        int target;
        int minDistance;
        switch (tabAlignment)
        {
            case ZenbeMex.TabAlignment.Left:
                target = context.brpo();
                minDistance = 0;
                break;
            case ZenbeMex.TabAlignment.Center:
                if ((int)tab.efye() == 0)
                {
                    // Example: aqhu 9000 and brpo 1000 give a target of 5000. A dngo of 400 moves
                    // it to 4800.
                    target = (context.aqhs().aqhu() + context.brpo()) / 2;
                    if (context.bdcl() && context.bdbl().dngo() > 0)
                        target -= context.bdbl().dngo() / 2;
                }
                else
                    target = context.aqhs().aqhu() / 2;

                minDistance = tab.fasi();
                break;
            case ZenbeMex.TabAlignment.Right:
                target = System.Math.Min(GetRightLimit(context), context.aqhs().aqhu());
                // A right tab needs room for the sum of the tab's fasi and fasj.
                minDistance = tab.fasi() + tab.fasj();
                break;
            default:
                // Any alignment other than left, center or right throws.
                throw new System.InvalidOperationException(StringTable.cgza(1246947494));
        }

        int distance = target - start;
        if (distance < minDistance)
            distance = ReferenceEquals(ElementCursor.dtrp(context.bdbp()), tab) ? 0 : int.MaxValue;

        return new TabStopPlacement(distance, tab.efyd(), tab.bipk(), true, false);
    }

    static int GetRightLimit(ParagraphContext context)
    {
        // Without bajr the limit is didb(). With it, the limit is aqhu minus brpo.
        if (!context.bajr())
            return context.didb();

        return context.aqhs().aqhu() - context.brpo();
    }

    internal int Position()
    {
        return position;
    }

    internal ZenbeMex.TabAlignment Alignment()
    {
        return alignment;
    }

    internal ZenbeMex.TabLeader Leader()
    {
        return leader;
    }

    internal bool IsExplicit()
    {
        return isExplicit;
    }

    internal bool IsClearing()
    {
        return isClearing;
    }

    internal bool IsUnbounded()
    {
        return Position() == int.MaxValue;
    }

    static int GetDefaultTabDistance(int interval, int position, bool modernLayout, bool forceExact, bool skipPixelCheck)
    {
        // An interval of zero or less gives a distance of 0.
        if (interval <= 0) return 0;
        // Measures the distance to the next multiple of the interval. Example: position 1000 and
        // interval 720 give ceil(1.39) = 2, so 1440 - 1000 = 440.
        int distance = (int)System.Math.Ceiling((double)position/(double)interval)*interval-position;
        if (distance == 0)
        {
            int pixelDelta = 0;
            if (!skipPixelCheck)
            {
                int positionPixels = UnitConverter4.dosk(position);
                int intervalPixels = UnitConverter4.dosk(interval);
                // Integer division counts whole intervals, so the difference compares the pixel
                // widths of those intervals with the position's own pixel width.
                pixelDelta = position/interval*intervalPixels - positionPixels;
            }
            // On an exact multiple, for example position 1440 with interval 720, the result stays
            // 0 when forced, when the pixel difference is positive, or in modern layout at a
            // negative position. Otherwise a full 720 moves to the next stop.
            distance = (modernLayout && position < 0 && pixelDelta == 0) || forceExact || pixelDelta > 0 ? 0 : interval;
        }

        return distance;
    }
}
