/*
 * Stack operator that pops two values and pushes a BooleanValue telling whether they compare equal
 * with ==.
 */
using System;

internal sealed class EqualityOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        // Fewer than two items throws before anything is popped, while a null reader returns
        // quietly.
        if (reader.GetItemCount() < 2)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923435806));
        }
        TypedValue first = reader.PopItem();
        TypedValue second = reader.PopItem();
        reader.PushItem(new BooleanValue(first == second));
    }
}
