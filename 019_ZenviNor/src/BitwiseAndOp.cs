/*
 * Pops two operands from the reader's item stack and pushes their bitwise AND. Two BooleanValues
 * give a BooleanValue, two NumericValue2s give a NumericValue2, and any other pairing throws. A
 * null reader is ignored.
 */
using System;
using System.Text;

internal sealed class BitwiseAndOp : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        if (reader.GetItemCount() < 2)
        {
            throw new Exception(ResourceStrings2.GetString(-923442023));
        }
        // The top of the stack is the right operand.
        TypedValue right = reader.PopItem();
        TypedValue left = reader.PopItem();
        if (left is BooleanValue && right is BooleanValue)
        {
            reader.PushItem(new BooleanValue((left as BooleanValue).GetValue() & (right as BooleanValue).GetValue()));
        }
        else
        {
            // A mixed pair, such as a boolean and a number, fails this check and throws the same
            // error as a short stack.
            if (!(left is NumericValue2) || !(right is NumericValue2))
            {
                throw new Exception(ResourceStrings2.GetString(-923442023));
            }
            reader.PushItem(new NumericValue2((left as NumericValue2).GetValue() & (right as NumericValue2).GetValue()));
        }
    }
}
