/*
 * Pops two values off the reader's stack, with the top one as the right operand, and pushes a
 * boolean for left < right. A null reader is ignored, and fewer than two items throws.
 */
using System;

internal sealed class LessThanOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        if (reader.GetItemCount() < 2)
        {
            throw new Exception(ResourceStrings2.GetString(-923438790));
        }
        TypedValue right = reader.PopItem();
        TypedValue left = reader.PopItem();
        reader.PushItem(new BooleanValue(left < right));
    }
}
