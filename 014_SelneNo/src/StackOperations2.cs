/*
 * Implements operators over an operand stack: comparisons, equality, logical and bitwise
 * combinations, boolean constants and an integer shift. The push methods and ShiftOperator work on
 * the stack from GetOperands directly. The other public methods pass lambdas to ApplyComparison or
 * ApplyLogical. They pair a double comparer with an ordinal string comparer, or a bool operation
 * with the matching int bitwise one.
 */
using System;

internal sealed partial class StackOperations2 : OperationBase
{
    public void RegisterGreaterThanComparers()
    {
        // Strings compare ordinally by UTF-16 code unit, so the results do not depend on culture.
        ApplyComparison(
            new CombineFunc<double, double, bool>((a, b) => a > b),
            new CombineFunc<string, string, bool>((a, b) => string.CompareOrdinal(a, b) > 0));
    }

    public void RegisterGreaterOrEqualComparers()
    {
        ApplyComparison(
            new CombineFunc<double, double, bool>((a, b) => a >= b),
            new CombineFunc<string, string, bool>((a, b) => string.CompareOrdinal(a, b) >= 0));
    }

    public void RegisterLessThanComparers()
    {
        ApplyComparison(
            new CombineFunc<double, double, bool>((a, b) => a < b),
            new CombineFunc<string, string, bool>((a, b) => string.CompareOrdinal(a, b) < 0));
    }

    public void RegisterLessOrEqualComparers()
    {
        ApplyComparison(
            new CombineFunc<double, double, bool>((a, b) => a <= b),
            new CombineFunc<string, string, bool>((a, b) => string.CompareOrdinal(a, b) <= 0));
    }

    public void RegisterObjectEqualityOperator()
    {
        ApplyComparison(new CombineFunc<object, object, bool>((a, b) => object.Equals(a, b)));
    }

    public void RegisterObjectInequalityOperator()
    {
        ApplyComparison(new CombineFunc<object, object, bool>((a, b) => !object.Equals(a, b)));
    }

    public void RegisterAndOperators()
    {
        ApplyLogical(
            new CombineFunc<bool, bool, bool>((a, b) => a & b),
            new CombineFunc<int, int, int>((a, b) => a & b));
    }

    public void RegisterOrOperators()
    {
        ApplyLogical(
            new CombineFunc<bool, bool, bool>((a, b) => a | b),
            new CombineFunc<int, int, int>((a, b) => a | b));
    }

    public void RegisterXorOperators()
    {
        ApplyLogical(
            new CombineFunc<bool, bool, bool>((a, b) => a ^ b),
            new CombineFunc<int, int, int>((a, b) => a ^ b));
    }

    public void RegisterNotOperators()
    {
        // Not takes one operand: booleans are negated and integers get their bitwise complement,
        // for example ~5 is -6.
        ApplyLogical(
            new ItemPredicate<bool, bool>(a => !a),
            new ItemPredicate<int, int>(a => ~a));
    }

    public void PushTrue()
    {
        GetOperands().Push(true);
    }

    public void PushFalse()
    {
        GetOperands().Push(false);
    }

    public void ShiftOperator()
    {
        // The shift count is on top, above the value. A negative count shifts right by its
        // magnitude, so 16 with -2 gives 4, while 16 with 3 gives 128. C# uses only the low five
        // bits of an int count, so 33 acts like 1.
        int shift = GetOperands().PopInteger();
        int value = GetOperands().PopInteger();
        if (shift < 0)
        {
            GetOperands().Push(value >> Math.Abs(shift));
            return;
        }

        GetOperands().Push(value << shift);
    }

    private void ApplyComparison(CombineFunc<object, object, bool> comparer)
    {
        // The top operand becomes the comparer's first argument and the one beneath it the second;
        // for the equality lambdas here the order does not matter.
        object top = GetOperands().Peek();
        object first = PopOperand(top);
        top = GetOperands().Peek();
        object second = PopOperand(top);
        GetOperands().Push(comparer(first, second));
    }

    private object PopOperand(object top)
    {
        object result;
        // Each operand is popped according to the kind of value on top: string-like entries as
        // strings, numeric values as numbers, and null or anything else as is.
        if (top is ByteSegment2 || top is NamedCommand)
        {
            result = GetOperands().PopString();
        }
        else if (top != null && TypeUtilities.IsNumeric(top))
        {
            result = GetOperands().PopNumber();
        }
        else
        {
            result = GetOperands().Pop();
        }

        return result;
    }
}
