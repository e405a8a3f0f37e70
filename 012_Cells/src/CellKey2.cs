/*
 * Carries a key's position (Group, Slot, Row, Column, Layer), an optional Filter and Order, and a
 * set of state flags. Matches decides whether two keys refer to the same thing by comparing only
 * the position, Filter and Order, and ignores Index, Depth, the flags, Target and Style.
 */
using System;
internal sealed class CellKey2
{
    internal int Index;
    internal bool IsEnabled;
    internal CellFilter Filter;
    internal OrderSpec Order;
    internal int Group;
    internal int Slot;
    internal int Row;
    internal int Column;
    internal int Layer;
    internal int Depth;
    internal bool IsLocked;
    internal bool IsHidden;
    internal bool IsSelected;
    internal bool IsDirty;
    internal bool IsVisible;
    internal bool IsReadOnly;
    internal bool IsPinned;
    internal CellFormat7 Target;
    internal AttributeEntry Style;
    internal bool IsCached;
    /// <summary>
    /// Index and Depth start at -1. IsLocked, IsCached, Target and Style are not assigned here and
    /// keep their default false or null.
    /// </summary>
    internal CellKey2()
    {
        Index = -1;
        IsEnabled = false;
        Filter = null;
        Order = null;
        Group = 0;
        Slot = 0;
        Row = 0;
        Column = 0;
        Layer = 0;
        Depth = -1;
        IsHidden = false;
        IsSelected = false;
        IsDirty = false;
        IsVisible = false;
        IsReadOnly = false;
        IsPinned = false;
    }

    /// <summary>
    /// Group and Slot are checked first, then Row, Column and Layer. For Filter and Order, two
    /// nulls match, one null fails and two objects defer to IsEquivalent. For example, equal
    /// positions with both Filters null but only one Order set give false.
    /// </summary>
    internal bool Matches(CellKey2 a)
    {
        if (Group != a.Group || Slot != a.Slot)
        {
            return false;
        }
        if (Row == a.Row && Column == a.Column && Layer == a.Layer)
        {
            if (Filter == null)
            {
                if (a.Filter != null)
                {
                    return false;
                }
            }
            else
            {
                if (a.Filter == null)
                {
                    return false;
                }
                if (!Filter.IsEquivalent(a.Filter))
                {
                    return false;
                }
            }
            if (Order == null)
            {
                if (a.Order != null)
                {
                    return false;
                }
            }
            else
            {
                if (a.Order == null)
                {
                    return false;
                }
                if (!Order.IsEquivalent(a.Order))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
}
