/*
 * Keeps ContextHolder7 entries keyed by integer index. SetItem overwrites an existing entry, and
 * RemoveItem ignores absent ones. GetItem throws ArgumentException for a missing index. The typed
 * getters cast its result, so a stored entry of another type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemRegistry
{
    /// <summary>
    ///                 Macro definitions.
    /// </summary>
    private Dictionary<int, ContextHolder7> items = new Dictionary<int, ContextHolder7>();

    public ItemRegistry()
    {
    }

    public void SetItem(int index, ContextHolder7 item)
    {
        items[index] = item;
    }

    public void RemoveItem(int index)
    {
        items.Remove(index);
    }

    public ContextHolder7 GetItem(int index)
    {
        if (items.ContainsKey(index))
        {
            return items[index];
        }

        throw new ArgumentException("Macro index out of range: " + index);
    }

    public RenderContext GetKkrItem(int index)
    {
        return (RenderContext)GetItem(index);
    }

    public SlotHolder GetHqzItem(int index)
    {
        return (SlotHolder)GetItem(index);
    }

    public LabelSettings2 GetHimItem(int index)
    {
        return (LabelSettings2)GetItem(index);
    }

    public ObjectEntryRecord GetAgiItem(int index)
    {
        // -1 is answered with a new, unstored ObjectEntryRecord instead of a lookup.
        if (index == -1)
        {
            return new ObjectEntryRecord();
        }

        return (ObjectEntryRecord)GetItem(index);
    }
}
