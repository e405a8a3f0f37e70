/*
 * Keeps two lists of TaggedValue items, primary and secondary. Both are created in the constructor
 * and then exposed for callers to fill. The setters are private, so the list instances are never
 * replaced.
 */
using System.Collections.Generic;

using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Cad.CadConsts;

internal sealed class XmpItemHolder
{
    private List<TaggedValue> primaryItems;
    private List<TaggedValue> secondaryItems;

    public XmpItemHolder()
    {
        // The primary list starts with capacity 1, while the secondary list starts with the
        // default capacity.
        SetPrimaryItems(new List<TaggedValue>(1));
        SetSecondaryItems(new List<TaggedValue>());
    }

    public List<TaggedValue> GetPrimaryItems()
    {
        return primaryItems;
    }

    private void SetPrimaryItems(List<TaggedValue> items)
    {
        primaryItems = items;
    }

    public List<TaggedValue> GetSecondaryItems()
    {
        return secondaryItems;
    }

    private void SetSecondaryItems(List<TaggedValue> items)
    {
        secondaryItems = items;
    }
}
