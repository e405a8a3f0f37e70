/*
 * Pops two operands and pushes their OR. The OR is logical for two booleans and bitwise for two
 * numbers. Fewer than two items, or mixed or other operand types, throw.
 */
using System;

internal sealed class OrOperation : NamedReference
{
    internal override void Accept(DocumentReader3 a)
    {
        if (a == null)
            return;
        if (a.GetItemCount() < 2)
            throw new System.Exception(ResourceStrings2.GetString(-923437906));
        // The right operand is popped first because it was pushed last; a type mismatch throws
        // after both operands are already removed.
        TypedValue right = a.PopItem();
        TypedValue left = a.PopItem();
        if (left is BooleanValue leftBoolean && right is BooleanValue rightBoolean)
        {
            a.PushItem(new BooleanValue(leftBoolean.GetValue() | rightBoolean.GetValue()));
        }
        else
        {
            if (!(left is NumericValue2 leftNumber) || !(right is NumericValue2 rightNumber))
                throw new System.Exception(ResourceStrings2.GetString(-923437906));
            a.PushItem(new NumericValue2(leftNumber.GetValue() | rightNumber.GetValue()));
        }
    }
}
