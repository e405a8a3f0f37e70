/// <summary>
/// Computes a table's width against its container. FitLayout builds a fitter that captures the
/// table's flags and a LayoutEngine built from the measured items, the offset from MeasureOffset,
/// and the indents converted to twips. Fit takes the engine's initial width and lets ComputeWidth
/// widen or shrink it, choosing a case by comparing the required widths with the limit and the max
/// width and adjusting item limits through the helper loops. It then commits the result and reports
/// whether it fitted. availableWidth is set inside ComputeWidth and read back by Fit for the
/// commit.
/// </summary>
internal sealed class RowLayoutFitter
{
    private readonly bool isInnerTable;
    private readonly bool isInTextbox;
    private readonly bool hasOwner;
    private readonly CompatVersion compatVersion;
    private readonly bool isFixedLayout;
    private int availableWidth;
    private readonly int[] minWidths;
    private readonly LayoutEngine engine;

    /// <summary>
    /// Table facts are captured once here and never refreshed. minWidths is held by reference and
    /// indexed in step with the measured items, so it needs at least as many entries as the item
    /// list.
    /// </summary>
    private RowLayoutFitter(TableLayoutNode table, MeasuredItemList items, int[] minWidths)
    {
        isInnerTable = table.IsInnerTable();
        isInTextbox = table.GetStory().GetStoryType() == ZenbeMex.StoryType.Textbox;
        hasOwner = table.GetFirstRow().GetContainer().GetOwner() != null;
        isFixedLayout = table.GetSettings().IsFixedLayout();
        this.minWidths = minWidths;
        compatVersion = table.GetSettings().GetCompatVersion();
        int offset = MeasureOffset(table);
        bool allowOverflow = table.GetSettings().AllowOverflow();
        engine = new LayoutEngine(items, allowOverflow, offset, 0, table.GetLayoutState().GetMode(), UnitConverter.ToTwips(table.GetLayoutState().GetLeftIndent()), UnitConverter.ToTwips(table.GetLayoutState().GetRightIndent()));
    }

    internal static bool FitLayout(TableLayoutNode table, MeasuredItemList items, int[] minWidths)
    {
        RowLayoutFitter fitter = new RowLayoutFitter(table, items, minWidths);
        return fitter.Fit();
    }

    private bool Fit()
    {
        int initial = GetEngine().GetInitialWidth();
        int width = ComputeWidth(initial);
        // When the engine reports UseOffset, the computed width is replaced by the offset.
        // ComputeWidth has still run and may already have changed item limits.
        if (GetEngine().UseOffset())
        {
            width = GetEngine().GetOffset();
        }
        GetEngine().Commit(width, GetAvailableWidth());
        return GetEngine().IsFitted();
    }

    /// <summary>
    /// Chooses a container width in twips from the kind of the first row's container parent: the
    /// cell width, the width of a matching header or footer page, or the textbox width. Other kinds
    /// fall back to the layout state's default width. The extra width is added in every case.
    /// </summary>
    internal static int MeasureOffset(TableLayoutNode table)
    {
        LayoutNode parent = table.GetFirstRow().GetContainer().GetParentNode();
        LayoutElementKinds kind = parent.GetKind();
        int width;
        switch (kind)
        {
            case LayoutElementKinds.Cell:
                width = UnitConverter.ToTwips(parent.GetCellWidth());
                break;
            case LayoutElementKinds.HeaderFooter:
                // The parent is cast to TableRowLayout. If no page of the same story type is
                // found, the default width is used.
                PageNode page = FindHeaderFooter((TableRowLayout)(object)parent);
                if (page != null)
                {
                    width = UnitConverter.ToTwips(page.GetWidth());
                    break;
                }
                else
                {
                    width = table.GetLayoutState().GetDefaultWidth();
                }
                break;
            case LayoutElementKinds.TextBox:
                width = UnitConverter.ToTwips(parent.GetWidth());
                break;
            default:
                width = table.GetLayoutState().GetDefaultWidth();
                break;
        }
        return width + table.GetLayoutState().GetExtraWidth();
    }

    /// <summary>
    /// Finds the first marker in the table's chain that holds a header or footer of the table's
    /// story type. It then rescans every marker up to and including that one, and checks up to
    /// three nodes from each marker's first page, skipping a continuation page first. It looks for
    /// a node owned by that marker with the same story type. A later match overwrites an earlier
    /// one.
    /// </summary>
    private static PageNode FindHeaderFooter(TableRowLayout row)
    {
        PageNode candidate;
        BoundsInfo bounds, current;
        PageNode table;
        int step;
        bool inTable = row.IsInTable();
        table = row.GetTable();
        if (table == null)
        {
            return null;
        }
        ZenbeMex.StoryType storyType = BorderSet3.GetStoryType(table, inTable);
        bounds = table.GetMarker();
        for (; bounds != null; bounds = bounds.Next())
        {
            if (bounds.GetHeaderFooters() != null && bounds.GetHeaderFooters().Find((Document4)null, storyType, false) != null)
            {
                break;
            }
        }
        if (bounds == null)
        {
            return null;
        }
        PageNode result = null;
        BoundsInfo stop = bounds.Next();
        for (current = table.GetMarker(); !ReferenceEquals(current, stop); current = current.Next())
        {
            candidate = current.GetFirstPage();
            if (candidate.IsContinuation())
            {
                candidate = candidate.NextNode();
            }
            for (step = 0; step < 3; step++)
            {
                if (ReferenceEquals(candidate.GetMarker(), current))
                {
                    ZenbeMex.StoryType candidateType = BorderSet3.GetStoryType(candidate, inTable);
                    if (storyType == candidateType)
                    {
                        result = candidate;
                        break;
                    }
                }
                candidate = candidate.NextNode();
                if (candidate == null)
                {
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Three cases. If the flexible plus fixed widths fit under the limit (the max width less the
    /// offset), the spare room is handed out. If they do not, but the content plus padding is below
    /// the max width, the slack above the minimum widths is spread. Otherwise the content is too
    /// wide and may be shrunk.
    /// </summary>
    private int ComputeWidth(int initial)
    {
        int width = initial;
        int total = GetEngine().GetContentWidth() + GetEngine().GetPadding();
        // The content plus padding becomes the width that Fit passes to Commit. Only the shrink
        // branch replaces it.
        SetAvailableWidth(total);
        int required = GetEngine().GetFlexibleWidth() + GetEngine().GetFixedWidth();
        int limit = GetEngine().GetMaxWidth() - GetEngine().GetOffset();
        if (required < limit)
        {
            bool hasFlexible = GetEngine().GetFlexibleWidth() > 0;
            int space;
            int amount;
            // Example: a limit of 9000, fixed 3000 and flexible 4000 gives a space of 6000 over an
            // amount of 4000. The width gains 3000 before the distributed share is added.
            if (hasFlexible)
            {
                space = limit - GetEngine().GetFixedWidth();
                amount = GetEngine().GetFlexibleWidth();
                width += GetEngine().GetFixedWidth();
            }
            else
            {
                space = limit;
                amount = GetEngine().GetFixedWidth();
            }
            width += GetEngine().Distribute(space, amount, hasFlexible);
        }
        else if (total < GetEngine().GetMaxWidth())
        {
            int start;
            int extra;
            // If the minimum flexible widths plus the fixed widths fit under the limit, items that
            // are neither paused nor idle go back to their maximum, and only the flexible slack is
            // spread. Otherwise idle items are pinned to their secondary limit, and the slack
            // comes from the fixed widths.
            if (GetEngine().GetMinFlexibleWidth() + GetEngine().GetFixedWidth() < limit)
            {
                ResetUnlockedWidths();
                start = GetEngine().GetMinFlexibleWidth() + GetEngine().GetFixedWidth() + GetEngine().GetOffset();
                extra = GetEngine().GetFlexibleWidth() - GetEngine().GetMinFlexibleWidth();
            }
            else
            {
                ApplyIdleWidths();
                start = GetEngine().GetMinFlexibleWidth() + GetEngine().GetMinFixedWidth() + GetEngine().GetOffset();
                extra = GetEngine().GetFixedWidth() - GetEngine().GetMinFixedWidth();
            }
            width += GetEngine().Distribute(extra, start, GetEngine().GetMaxWidth(), false);
        }
        else
        {
            ResetAllWidths();
            width = total;
            if (ShouldShrink(total))
            {
                // The limit is read before SetTotal and written back afterwards, so the shrink
                // leaves the engine's limit as it was.
                int savedLimit = GetEngine().GetLimit();
                GetEngine().SetTotal(ApplyMinimumWidths());
                // Example: a total of 12000 with a minimum total of 10000 leaves 2000 to
                // distribute.
                int excess = total - GetEngine().ComputeTotal();
                width = GetEngine().Distribute(excess, GetEngine().ComputeTotal(), savedLimit, true);
                RestoreWidths();
                GetEngine().SetLimit(savedLimit);
                SetAvailableWidth(GetEngine().ComputeTotal());
            }
        }
        return width;
    }

    private void ResetUnlockedWidths()
    {
        for (int i = 0; i < GetItems().GetCount(); i++)
        {
            LoadGovernor item = GetItems()[i];
            if (!item.IsPaused() && !item.IsIdle())
            {
                item.GetLimits().SetPreferred(item.MaxQueue());
            }
        }
    }

    /// <summary>
    /// Raises each item's minimum to its minWidths entry when its primary limit is below that
    /// entry. It then sums the primary limits as read after any raise.
    /// </summary>
    private int ApplyMinimumWidths()
    {
        int sum = 0;
        for (int i = 0; i < GetItems().GetCount(); i++)
        {
            LoadGovernor item = GetItems()[i];
            int minWidth = GetMinWidths()[i];
            if (item.PrimaryLimit() < minWidth)
            {
                item.GetLimits().SetMinimum(minWidth);
            }
            sum += item.PrimaryLimit();
        }
        GetEngine().ComputeTotal();
        return sum;
    }

    private void ApplyIdleWidths()
    {
        for (int i = 0; i < GetItems().GetCount(); i++)
        {
            LoadGovernor item = GetItems()[i];
            // Only idle items change: both their max queue and their minimum are set to the
            // secondary limit.
            if (item.IsIdle())
            {
                item.SetMaxQueue(item.SecondaryLimit());
                item.GetLimits().SetMinimum(item.SecondaryLimit());
            }
        }
    }

    private void ResetAllWidths()
    {
        for (int i = 0; i < GetItems().GetCount(); i++)
        {
            GetItems()[i].SetMaxQueue(GetItems()[i].SecondaryLimit());
        }
    }

    private void RestoreWidths()
    {
        for (int i = 0; i < GetItems().GetCount(); i++)
        {
            GetItems()[i].GetLimits().SetPreferred(GetItems()[i].PrimaryLimit());
        }
    }

    /// <summary>
    /// Never shrinks fixed-layout tables, tables in a textbox story, or tables whose first row's
    /// container has an owner when the compat version is at or below Word2003.
    /// </summary>
    private bool ShouldShrink(int total)
    {
        if (IsFixedLayout())
        {
            return false;
        }
        if (IsInTextbox())
        {
            return false;
        }
        if (HasOwner() && GetCompatVersion() <= CompatVersion.Word2003)
        {
            return false;
        }
        // Otherwise a table shrinks only when the limit is below the total and the table is inner
        // or its max width does not exceed the limit. For example, a limit of 8000, a total of
        // 9000 and a max of 8000 on an outer table shrinks.
        return GetEngine().GetLimit() < total && (IsInnerTable() || !(GetEngine().GetMaxWidth() > GetEngine().GetLimit()));
    }

    private MeasuredItemList GetItems()
    {
        return GetEngine().GetItems();
    }

    private bool IsInnerTable()
    {
        return isInnerTable;
    }

    private bool IsInTextbox()
    {
        return isInTextbox;
    }

    private bool HasOwner()
    {
        return hasOwner;
    }

    private CompatVersion GetCompatVersion()
    {
        return compatVersion;
    }

    private bool IsFixedLayout()
    {
        return isFixedLayout;
    }

    private int GetAvailableWidth()
    {
        return availableWidth;
    }

    private void SetAvailableWidth(int value)
    {
        availableWidth = value;
    }

    private int[] GetMinWidths()
    {
        return minWidths;
    }

    private LayoutEngine GetEngine()
    {
        return engine;
    }
}
