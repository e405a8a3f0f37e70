/*
 * Replaces the reader's top item with the match found in the reader's scopes. A null reader is
 * ignored, and an empty item stack throws.
 */
using System;
using System.Text;

internal sealed class ItemCountRule : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        if (reader.GetItemCount() < 1)
        {
            throw new Exception(ResourceStrings2.GetString(-923438492));
        }
        TypedValue top = reader.PopItem();
        TypedValue match = reader.FindInScopes(top);
        // This throws after the pop, so a failed lookup leaves the stack one item shorter.
        if (match == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923438505));
        }
        reader.PushItem(match);
    }
}
