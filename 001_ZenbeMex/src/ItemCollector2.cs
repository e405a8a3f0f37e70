/*
 * Holds an ordered list of ListLevelBinding objects and answers questions over them. It gives
 * distinct list ids and levels in first-seen order, moves every binding on one level to another,
 * applies all bindings, and returns the last one added.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;

internal sealed class ItemCollector2
{
    private readonly System.Collections.Generic.List<ListLevelBinding> items;

    internal ItemCollector2()
    {
        items = new System.Collections.Generic.List<ListLevelBinding>();
    }

    internal void AddItem(ListLevelBinding item)
    {
        items.Add(item);
    }

    internal void AddRange(ItemCollector2 other)
    {
        // The references are shared, so a later SetMatchingValues on either collector changes the
        // same binding objects.
        items.AddRange(other.items);
    }

    internal ByteList GetDistinctPrimaryValues()
    {
        ByteList values = new ByteList();
        foreach (ListLevelBinding item in items)
        {
            // Only ids not yet seen are added, so the result keeps the order of first occurrence.
            if (!values.Contains(item.GetListId()))
            {
                values.Add(item.GetListId());
            }
        }
        return values;
    }

    internal ByteList GetDistinctSecondaryValues()
    {
        ByteList values = new ByteList();
        foreach (ListLevelBinding item in items)
        {
            if (!values.Contains(item.GetLevel()))
            {
                values.Add(item.GetLevel());
            }
        }
        return values;
    }

    internal void SetMatchingValues(int level, int newLevel)
    {
        foreach (ListLevelBinding item in items)
        {
            if (item.GetLevel() == level)
            {
                item.SetLevel(newLevel);
            }
        }
    }

    internal void ResetAll()
    {
        foreach (ListLevelBinding item in items)
        {
            item.Apply();
        }
    }

    internal ListLevelBinding GetLast()
    {
        // Returns null on an empty list.
        if (items.Count <= 0)
        {
            return null;
        }
        return items[items.Count - 1];
    }
}
