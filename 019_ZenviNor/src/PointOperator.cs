/*
 * Sets the current point of the reader's context from the top two stack items. The item popped
 * second is x and the top item is y. A null reader does nothing. Fewer than two items, or a value
 * that is neither numeric kind, throws.
 */
using System;

internal sealed class PointOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        if (reader.GetItemCount() < 2)
        {
            throw new Exception(ResourceStrings2.GetString(-923437623));
        }

        // Both items are popped before their types are checked, so a type failure leaves the stack
        // two items shorter.
        TypedValue last = reader.PopItem();
        TypedValue previous = reader.PopItem();
        double x;
        if (previous is NumericValue2)
        {
            x = ((NumericValue2)previous).GetValue();
        }
        else if (previous is DoubleValue)
        {
            x = ((DoubleValue)previous).Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923437623));
        }

        double y;
        if (last is NumericValue2)
        {
            y = ((NumericValue2)last).GetValue();
        }
        else if (last is DoubleValue)
        {
            y = ((DoubleValue)last).Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923437623));
        }

        // The point is built from x and y only.
        reader.GetCurrentContext().SetCurrentPoint(new Vector3D2(x, y));
    }
}
