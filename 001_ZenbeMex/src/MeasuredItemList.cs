using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Ordered list of measured items; the vertical flag decides which limits serve as width and
/// height.
/// </summary>
internal sealed class MeasuredItemList
{
    private readonly bool vertical;
    private readonly List<LoadGovernor> items;

    internal MeasuredItemList(bool containsSourceObjects)
    {
        items = new List<LoadGovernor>();
        vertical = containsSourceObjects;
    }

    internal bool IsVertical() => vertical;

    private List<LoadGovernor> GetItems() => items;

    internal int GetCount() => GetItems().Count;

    internal LoadGovernor this[int n]
    {
        get => GetItems()[n];
        set => GetItems()[n] = value;
    }

    //Adds the element {@code box} to the page.
    internal void Add2(LoadGovernor d) => GetItems().Add(d);

    //Returns the logical height (ascent) of the element at index {@code j} in this
    //page.
    internal int GetWidth(int j)
    {
        LoadGovernor element = GetItems()[j];

        // Vertical lists swap axes, using the secondary limit in place of the primary one.
        return IsVertical() ? element.SecondaryLimit() : element.PrimaryLimit();
    }

    //Returns the logical descent of the element at index {@code j} in this
    //page.
    //{@code j} the index of the element.
    //Returns the descent of the element at index {@code j} in this
    //page.
    internal int GetHeight(int j)
    {
        LoadGovernor element = GetItems()[j];

        return IsVertical() ? element.EffectiveLoadWithTertiary() : element.EffectiveLoad();
    }

    //Returns the composed height of the elements with indices within the range {@code i} to {@code (i + k - 1)}, both inclusive, where {@code k = count}.
    //{@code i} the index of the first element to be considered.
    //{@code count} the number of elements to be considered.
    //Returns the composed height of the {@code Box}es with indices within the
    //specified range.
    internal int SumSize(int i, int count)
    {
        // Throws when i is out of range, or when count is zero or less or runs past the end.
        CheckRange(i, count);

        int height = 0;

        for (int j = i, n = i + count; j < n; j++)
        {
            LoadGovernor box = this[j];

            // Sums MaxQueue rather than GetHeight, so the vertical flag does not affect this
            // total.
            height += box.MaxQueue();
        }

        return height;
    }

    private void CheckRange(int i, int count)
    {
        if (!IsValidIndex(i))
        {
            throw new ArgumentOutOfRangeException(nameof(i));
        }

        if (!IsValidRange(i, count))
        {
            throw new ArgumentOutOfRangeException(nameof(count));
        }
    }

    //Returns the metrics for individual sublines of the whole {@code Page Line}.
    //Returns the metrics for individual sublines of the whole {@code Page Line} in format {@code MultiLineMetrics}.
    internal LayoutBounds ComputeTotals()
    {
        LoadGovernor box;
        int i;

        // Calculate ascent and decent.
        int ascent = 0;
        int descent = 0;
        int spaceAscent = 0;

        for (i = 0; i < GetCount(); i++)
        {
            box = this[i];
            ascent += box.PrimaryLimit();

            // Descent adds up the larger of the two limits for each item, so it is never less than
            // the ascent total.
            int height = Math.Max(box.PrimaryLimit(), box.SecondaryLimit());
            descent += height;

            // Each item's space height is never smaller than its own height.
            int spaceHeight = box.HasActive() ? box.MaxActive() : box.TertiaryLimit();
            spaceHeight = Math.Max(spaceHeight, height);
            spaceAscent += spaceHeight;
        }

        return new LayoutBounds(ascent, descent, spaceAscent);
    }

    //Returns {@code True} if the element at index {@code i} exists.
    //{@code i} the index of the element.
    //Returns {@code True} if the element at index {@code i} exists. Otherwise
    //returns {@code false}.
    private bool IsValidIndex(int i) => 0 <= i && i < GetCount();

    //Returns {@code True} if {@code count} elements with indices within the range
    //{@code i} to {@code (i + count -)}, both inclusive can be obtained.
    //{@code i} the index of the first element in the range to be checked.
    //{@code count} the number of elements in the range to be checked.
    //Returns {@code True} if {@code count} elements with indices within the
    //specified range can be obtained. Otherwise returns {@code False}.
    private bool IsValidRange(int i, int count)
    {
        // Requires at least one item, so an empty range counts as invalid.
        return IsValidIndex(i) && 0 < count && !(i + count > GetCount());
    }

    //Removes the {@code Box} at the specified index from the page.
    //{@code int} the index of the element to be removed.
    internal void RemoveItem(int d) => GetItems().RemoveAt(d);

    internal void ClearItems() => GetItems().Clear();

    internal IntList ToLengths()
    {
        IntList result = new IntList(GetCount());

        for (int i = 0; i < GetCount(); i++)
        {
            result.Append(this[i].MaxQueue());
        }

        return result;
    }

    /// <summary>
    /// Calls are removed from the build unless DEBUG_ASSERT is defined.
    /// </summary>
    [Conditional("DEBUG_ASSERT")]
    internal void DebugAssert(string d)
    {
    }
}
