/*
 * Creates render contexts with sequential names and groups them in lists by key. FindItem picks
 * one entry per key, matching on transform when the group depends on it. ApplyToAll hands a loader
 * to every stored item.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class ResourceResolver2
{
    private int itemCount;
    private readonly string namePrefix;
    private readonly ElementContext context;
    private readonly ItemMap<List<RenderContext3>> itemsByKey;

    internal ResourceResolver2(string namePrefix, ElementContext context)
    {
        itemsByKey = new ItemMap<List<RenderContext3>>();
        this.namePrefix = namePrefix;
        this.context = context;
    }

    internal RenderContext3 AddItem(string key, RectangleF bounds, Transform2 transform)
    {
        itemCount++;
        // The counter is incremented first, so the first name is built with 1.
        string name = string.Format(StringTable2.Lookup(-2076897589), namePrefix, itemCount);
        RenderContext3 item = new RenderContext3(context, name, bounds, transform);
        if (itemsByKey.ContainsKey(key))
        {
            itemsByKey[key].Add(item);
        }
        else
        {
            List<RenderContext3> items = new List<RenderContext3>();
            items.Add(item);
            itemsByKey[key] = items;
        }
        return item;
    }

    internal RenderContext3 FindItem(string key, TransformMatrix transform)
    {
        List<RenderContext3> items = itemsByKey.GetValueOrDefault(key, null);
        if (items == null)
        {
            return null;
        }
        // Only the first item's flag decides how the whole group is searched.
        if (items[0].IsTransformDependent())
        {
            // Searches newest first, so the latest matching item wins; null is returned when none
            // matches.
            for (int i = items.Count - 1; i >= 0; --i)
            {
                if (items[i].GetTransform() == transform)
                {
                    return items[i];
                }
            }
        }
        else
        {
            return items[0];
        }
        return null;
    }

    internal void ApplyToAll(IClipboardLoader loader)
    {
        foreach (List<RenderContext3> items in itemsByKey.Values)
        {
            foreach (RenderContext3 item in items)
            {
                item.ApplyLoader(loader);
            }
        }
    }
}
