/*
 * Pops the top two stack items and pushes the top one blended with the one below it. Fewer than
 * two items, a null item or an item that is not IWeightedNode2 throws; a null reader does nothing.
 */
using System;

internal sealed class StackAddOperation : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null) return;
        if (reader.GetItemCount() < 2) throw new Exception(ResourceStrings2.GetString(-923439341));
        var pt = reader.PopItem();
        var pt2 = reader.PopItem();
        if (pt == null || pt2 == null) throw new Exception(ResourceStrings2.GetString(-923439341));
        if (pt is IWeightedNode2 first && pt2 is IWeightedNode2 second)
        {
            reader.PushItem(first.Blend(second));
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923439341));
        }
    }
}
