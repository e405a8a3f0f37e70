/*
 * Needs at least two stack items. Pops the top, then the next, and passes the deeper item and then
 * the top item to AddToScope.
 */
using System;

internal sealed class SwapOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        if (reader.GetItemCount() < 2)
        {
            throw new Exception(ResourceStrings2.GetString(-923436508));
        }

        TypedValue first = reader.PopItem();
        TypedValue second = reader.PopItem();
        reader.AddToScope(second, first);
    }
}
