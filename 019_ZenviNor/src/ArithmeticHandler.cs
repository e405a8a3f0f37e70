/*
 * Pops the top two stack items, right operand first, and pushes the result of comparing the left
 * one against the right one through IMeasurable2. Fewer than two items, a null item or an operand
 * that is not measurable throws.
 */
using System;

internal sealed class ArithmeticHandler : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
            return;
        if (reader.GetItemCount() < 2)
            throw new Exception(ResourceStrings2.GetString(-923443018));
        TypedValue right = reader.PopItem();
        TypedValue left = reader.PopItem();
        if (left == null || right == null)
            throw new Exception(ResourceStrings2.GetString(-923443018));
        if (left is IMeasurable2 && right is IMeasurable2)
        {
            reader.PushItem(((IMeasurable2)left).CompareTo2((IMeasurable2)right));
            return;
        }
        throw new Exception(ResourceStrings2.GetString(-923443018));
    }
}
