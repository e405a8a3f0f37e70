/*
 * Checks that the reader holds at least one item and that the top one is a StringKey, throwing
 * otherwise; a null reader or context is ignored.
 */
using System;

internal sealed class MarkerProcessor : NamedReference
{
    internal override void Accept(DocumentReader3 item)
    {
        if (item == null || item.GetCurrentContext() == null)
            return;

        if (item.GetItemCount() < 1)
            throw new Exception(ResourceStrings2.GetString(-923441442));

        var entityBase = item.PopItem();
        if (!(entityBase is StringKey))
            throw new Exception(ResourceStrings2.GetString(-923441442));

        // Puts the popped item back so the check leaves the stack unchanged.
        item.PushItem(entityBase);
    }
}
