/*
 * Pops two values from the reader's stack and pushes their exclusive or, for two booleans or two
 * numeric values.
 */
using System;

internal sealed class XorOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        // Fewer than two items throws the same message as mixed or other types below.
        if (reader.GetItemCount() < 2)
        {
            throw new Exception(ResourceStrings2.GetString(-923431521));
        }

        // The top item is the right operand, so the left one was pushed first.
        TypedValue right = reader.PopItem();
        TypedValue left = reader.PopItem();
        if ((object)left is BooleanValue)
        {
            if ((object)right is BooleanValue)
            {
                reader.PushItem(new BooleanValue(((BooleanValue)(object)left).GetValue() ^ ((BooleanValue)(object)right).GetValue()));
                return;
            }
        }

        if (left is NumericValue2 && right is NumericValue2)
        {
            reader.PushItem(new NumericValue2(((NumericValue2)left).GetValue() ^ ((NumericValue2)right).GetValue()));
            return;
        }

        throw new Exception(ResourceStrings2.GetString(-923431521));
    }
}
