/*
 * Collects, from a dictionary of items keyed by integer, the records this group refers to,
 * following references one level at a time. ResolveRelations first gathers FallbackDescriptor
 * items listed in the group's own integer values, following chains between them. From those
 * fallbacks it gathers ncz items, then from the ncz items it gathers name-provider, text, link and
 * anchor items, and from the name providers it gathers czu items. Only items whose exact runtime
 * type matches are taken, and each list keeps an item once. Equals compares every list in order,
 * plus the cycle flag, on top of the base comparison.
 */
using System.Collections.Generic;

[Label]
internal sealed class ElementGroup : CadValueBase
{
    //fields
    private bool cycleDetected;
    /// <summary>
    /// Filled by ResolveRelations in first-seen order, without duplicates.
    /// </summary>
    private List<FallbackDescriptor> fallbacks;
    private List<ncz> secondaryItems;
    private List<PositionedShape> textItems;
    private List<CadObjectNameProvider> objectNames;
    private List<czu> imageItems;
    private List<GradientFill2> linkItems;
    private List<ShapeGroupRecord> anchorItems;

    //methods
    public ElementGroup()
    {
        fallbacks = new List<FallbackDescriptor>();
        secondaryItems = new List<ncz>();
        textItems = new List<PositionedShape>();
        objectNames = new List<CadObjectNameProvider>();
        imageItems = new List<czu>();
        linkItems = new List<GradientFill2>();
        anchorItems = new List<ShapeGroupRecord>();
    }

    public List<PositionedShape> GetTextItems()
    {
        return textItems;
    }

    public List<GradientFill2> GetLinkItems()
    {
        return linkItems;
    }

    public List<ShapeGroupRecord> GetAnchorItems()
    {
        return anchorItems;
    }

    public List<czu> GetImageItems()
    {
        return imageItems;
    }

    public List<ncz> GetSecondaryItems()
    {
        return secondaryItems;
    }

    //properties
    public override string GetTypeKey()
    {
        return StringTable.GetString(1522664165);
    }

    //methods
    public void ResolveRelations(Dictionary<int, CadValueBase> items)
    {
        // Keys missing from items are ignored here and at every later stage.
        foreach (int key in GetIntValues())
        {
            if (items.ContainsKey(key))
            {
                CadValueBase item = items[key];
                // Exact type comparison, so subclasses of FallbackDescriptor are not taken.
                if (item.GetType() == typeof(FallbackDescriptor))
                {
                    FallbackDescriptor fallback = (FallbackDescriptor)item;
                    if (!fallbacks.Contains(fallback))
                    {
                        fallbacks.Add(fallback);
                        CollectFallbacks(items, fallback);
                    }
                }
            }
        }
        // Each stage runs after the previous list is complete, so it sees all of that list's
        // items.
        for (int i = 0; i < fallbacks.Count; ++i)
        {
            foreach (int key in fallbacks[i].GetIntValues())
            {
                if (items.ContainsKey(key))
                {
                    AddIfOfType<ncz>(items[key], secondaryItems);
                }
            }
        }
        for (int i = 0; i < secondaryItems.Count; ++i)
        {
            foreach (int key in secondaryItems[i].GetIntValues())
            {
                if (items.ContainsKey(key))
                {
                    CadValueBase item = items[key];
                    AddIfOfType<CadObjectNameProvider>(item, objectNames);
                    AddIfOfType<PositionedShape>(item, textItems);
                    AddIfOfType<GradientFill2>(item, linkItems);
                    AddIfOfType<ShapeGroupRecord>(item, anchorItems);
                }
            }
        }
        for (int i = 0; i < objectNames.Count; ++i)
        {
            foreach (int key in objectNames[i].GetIntValues())
            {
                if (items.ContainsKey(key))
                {
                    AddIfOfType<czu>(items[key], imageItems);
                }
            }
        }
    }

    private void AddIfOfType<T>(CadValueBase item, List<T> target) where T : class
    {
        // GetType equality skips derived types, and Contains uses the items' Equals to avoid
        // adding duplicates.
        if (item.GetType() == typeof(T) && !target.Contains(item as T))
        {
            target.Add(item as T);
        }
    }

    /// <summary>
    /// Depth-first walk along fallback chains. Meeting a fallback already in the list, including
    /// one reached by two paths, sets cycleDetected and stops the current loop. The flag is never
    /// reset, so every later call returns at once, while loops already running still add the
    /// fallbacks they reach without following them.
    /// </summary>
    private void CollectFallbacks(Dictionary<int, CadValueBase> items, FallbackDescriptor fallback)
    {
        if (!cycleDetected)
        {
            foreach (int key in fallback.GetIntValues())
            {
                if (items.ContainsKey(key) && items[key].GetType() == typeof(FallbackDescriptor))
                {
                    FallbackDescriptor next = (FallbackDescriptor)items[key];
                    if (fallbacks.Contains(next))
                    {
                        cycleDetected = true;
                        break;
                    }
                    fallbacks.Add(next);
                    CollectFallbacks(items, next);
                }
            }
        }
    }

    /// <summary>
    /// Appends the other group's links without removing duplicates; a null group is ignored.
    /// </summary>
    public void MergeLinks(ElementGroup other)
    {
        if (other != null)
        {
            linkItems.AddRange(other.linkItems);
        }
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        ElementGroup other = obj as ElementGroup;
        if (other == null)
        {
            return false;
        }
        return SequencesEqual<FallbackDescriptor>(fallbacks, other.fallbacks) && SequencesEqual<ncz>(secondaryItems, other.secondaryItems)
            && SequencesEqual<PositionedShape>(textItems, other.textItems) && SequencesEqual<CadObjectNameProvider>(objectNames, other.objectNames)
            && SequencesEqual<czu>(imageItems, other.imageItems) && SequencesEqual<GradientFill2>(linkItems, other.linkItems)
            && SequencesEqual<ShapeGroupRecord>(anchorItems, other.anchorItems) && cycleDetected == other.cycleDetected;
    }

    /// <summary>
    /// Uses only the base hash; this fits Equals, which also requires base equality.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
