/*
 * Implements comparison, bitwise and shift operators on the operand stack returned by
 * GetTextStyles. Each method pops its operands and pushes one result. Ordering comparisons give
 * ApplyComparison a test on doubles and an ordinal test on strings. Equality uses object.Equals.
 * The bitwise methods give ApplyLogical a bool form and an int form. PushTrue and PushFalse push
 * boolean literals.
 */
using System;

internal sealed partial class ArithmeticOperatorSet : ElementBase2
{
    public ArithmeticOperatorSet()
    {
    }

    public void AddGreaterThan()
    {
        ApplyComparison(
            new Combiner<double, double, bool>((a, b) => a > b),
            new Combiner<string, string, bool>((a, b) => string.CompareOrdinal(a, b) > 0));
    }

    public void AddGreaterOrEqual()
    {
        ApplyComparison(
            new Combiner<double, double, bool>((a, b) => a >= b),
            new Combiner<string, string, bool>((a, b) => string.CompareOrdinal(a, b) >= 0));
    }

    public void AddLessThan()
    {
        ApplyComparison(
            new Combiner<double, double, bool>((a, b) => a < b),
            new Combiner<string, string, bool>((a, b) => string.CompareOrdinal(a, b) < 0));
    }

    public void AddLessOrEqual()
    {
        ApplyComparison(
            new Combiner<double, double, bool>((a, b) => a <= b),
            new Combiner<string, string, bool>((a, b) => string.CompareOrdinal(a, b) <= 0));
    }

    public void AddEqual()
    {
        // Equality passes only an object test, so both operands are compared with object.Equals
        // after PopOperand has popped each one by its type.
        ApplyComparison(new Combiner<object, object, bool>((a, b) => object.Equals(a, b)));
    }

    public void AddNotEqual()
    {
        ApplyComparison(new Combiner<object, object, bool>((a, b) => !object.Equals(a, b)));
    }

    public void AddBitAnd()
    {
        ApplyLogical(
            new Combiner<bool, bool, bool>((a, b) => a & b),
            new Combiner<int, int, int>((a, b) => a & b));
    }

    public void AddBitOr()
    {
        ApplyLogical(
            new Combiner<bool, bool, bool>((a, b) => a | b),
            new Combiner<int, int, int>((a, b) => a | b));
    }

    public void AddBitXor()
    {
        ApplyLogical(
            new Combiner<bool, bool, bool>((a, b) => a ^ b),
            new Combiner<int, int, int>((a, b) => a ^ b));
    }

    public void AddBitNot()
    {
        ApplyLogical(
            new Selector<bool, bool>(a => !a),
            new Selector<int, int>(a => ~a));
    }

    public void PushTrue()
    {
        GetTextStyles().Push(true);
    }

    public void PushFalse()
    {
        GetTextStyles().Push(false);
    }

    public void AddBitShift()
    {
        // The shift count is on top, so it is popped before the value. For value 16, a count of 3
        // gives 128 and a count of -2 gives 4.
        int shift = GetTextStyles().PopInt();
        int value = GetTextStyles().PopInt();
        if (shift < 0)
        {
            // A negative count is an arithmetic right shift by its magnitude, so -16 with count -2
            // gives -4.
            GetTextStyles().Push(value >> Math.Abs(shift));
            return;
        }
        // C# masks int shift counts to their low five bits, so a count of 33 shifts by 1.
        GetTextStyles().Push(value << shift);
    }

    private void ApplyComparison(Combiner<object, object, bool> comparer)
    {
        // The operand pushed last is peeked and popped first, so comparer receives it as its first
        // argument. Each Peek decides which typed pop PopOperand uses.
        object top = GetTextStyles().Peek();
        object first = PopOperand(top);
        top = GetTextStyles().Peek();
        object second = PopOperand(top);
        GetTextStyles().Push(comparer.Invoke(first, second));
    }

    /// <summary>
    /// Chooses the pop from the peeked value. ByteText or KeyHolder values come off as strings,
    /// values that TypeConversions.IsNumericValue accepts come off through PopDouble, and anything
    /// else, including null, comes off through plain Pop.
    /// </summary>
    private object PopOperand(object top)
    {
        object result;
        if (top is ByteText || top is KeyHolder)
        {
            result = GetTextStyles().PopString();
        }
        else if (top != null && TypeConversions.IsNumericValue(top))
        {
            result = GetTextStyles().PopDouble();
        }
        else
        {
            result = GetTextStyles().Pop();
        }
        return result;
    }
}
