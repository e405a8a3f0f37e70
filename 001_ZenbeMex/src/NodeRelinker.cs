/// <summary>
/// Swaps shading holders between two cell items and decides whether one layout column can be
/// adjusted toward another. All members are static and no state is kept.
/// </summary>
internal sealed class NodeRelinker
{
    public NodeRelinker()
    {
    }

    /// <summary>
    /// Saves first's holder before it is overwritten. SetValue is called after each move so that
    /// each holder points back to its new owner.
    /// </summary>
    internal static void SwapContents(CellItem first, CellItem second)
    {
        XfdHolder holder = first.Shading;
        first.SetShading(second.Shading);
        first.Shading.SetValue(first);
        second.SetShading(holder);
        second.Shading.SetValue(second);
    }

    internal static bool IsAdjustable(LayoutColumn current, LayoutColumn target)
    {
        return IsNextColumnCandidate(current, target) || IsGroupCandidate(current, target);
    }

    /// <summary>
    /// True only when target directly follows current, is a continuation but not a group head, and
    /// current is first in its section and not a group end.
    /// </summary>
    private static bool IsNextColumnCandidate(LayoutColumn current, LayoutColumn target)
    {
        if (!target.IsContinuation)
        {
            return false;
        }

        if (target.IsGroupHead)
        {
            return false;
        }

        if (current.NextColumn != target)
        {
            return false;
        }

        if (current.IsGroupEnd)
        {
            return false;
        }

        if (!current.IsFirstInSection)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Target must be an empty group head that is first in its section. Every column after current,
    /// through the end of the chain and including target, must be a continuation; the scan goes
    /// past target, so any later non-continuation fails.
    /// </summary>
    private static bool IsGroupCandidate(LayoutColumn current, LayoutColumn target)
    {
        if (!target.IsGroupHead)
        {
            return false;
        }

        if (!target.HasNoContent)
        {
            return false;
        }

        if (!target.IsFirstInSection)
        {
            return false;
        }

        bool found = false;

        for (LayoutColumn column = current.NextColumn; column != null; column = column.NextColumn)
        {
            if (!column.IsContinuation)
            {
                return false;
            }

            if (column == target)
            {
                found = true;
            }
        }

        return found;
    }
}
