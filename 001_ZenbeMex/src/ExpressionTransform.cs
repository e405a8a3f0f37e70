/*
 * Combines an expression with a numeric value through a signed-digit expansion. ApplyTransform
 * takes a coefficient from the expression's owner and reduces the value with EncodingTable.
 * ApplyDigits turns the reduced value into an array of small signed digits, using one of two
 * tables picked by the coefficient. Multiply walks those digits, adding precomputed terms or their
 * negations between shifts. The precomputed terms are cached on the owner under
 * PrecomputationName.
 */
using System;

internal sealed class ExpressionTransform : NodeTransformer
{
    internal static readonly string PrecomputationName = StringTable2.Lookup(-2077774293);

    /// <summary>
    /// Only ExpressionBase inputs are accepted; anything else throws before the owner is touched.
    /// The owner's coefficient is narrowed to sbyte and drives both the multiplier and the digit
    /// table.
    /// </summary>
    protected override Expression3 ApplyTransform(Expression3 expression, BigNumber value)
    {
        ExpressionBase source = expression as ExpressionBase;
        if (source == null)
            throw new ArgumentException(StringTable2.Lookup(-2077774300));

        ShapeBase4 owner = (ShapeBase4) source.GetOwner();
        sbyte coefficient = (sbyte) owner.GetCoefficient().ToBigNumber().ToInt32();
        sbyte multiplier = EncodingTable.GetMultiplier(coefficient);
        RangePair2 reduced = EncodingTable.ReduceScalar(owner, value, coefficient, multiplier, (sbyte) 10);
        return ApplyDigits(source, reduced, coefficient, multiplier);
    }

    private ExpressionBase ApplyDigits(ExpressionBase source, RangePair2 reduced, sbyte coefficient, sbyte multiplier)
    {
        // A coefficient of 0 selects FirstTable; every other coefficient value selects
        // SecondTable.
        RangePair2[] table = coefficient == 0 ? EncodingTable.FirstTable : EncodingTable.SecondTable;
        BigNumber width = EncodingTable.GetWidthTerm(multiplier, 4);
        sbyte[] digits = EncodingTable.ComputeDigits(multiplier, reduced, 4, width.ToInt32(), table);
        return Multiply(source, digits);
    }

    /// <summary>
    /// Works from the highest digit index down to index 0. Shift counts up for each digit. A
    /// nonzero digit first applies the pending shift to the accumulated result, then adds a term.
    /// Example: digits [1, 0, -3] give Shift(1) then negative[1] at index 2, then Shift(2) then
    /// positive[0] at index 0, leaving no pending shift.
    /// </summary>
    private static ExpressionBase Multiply(ExpressionBase source, sbyte[] digits)
    {
        ShapeBase4 owner = (ShapeBase4) source.GetOwner();
        sbyte coefficient = (sbyte) owner.GetCoefficient().ToBigNumber().ToInt32();
        OperandSource operandSource = new OperandSource(source, coefficient);
        // The owner computes or reuses the positive terms under PrecomputationName. The negated
        // array is built here on every call, so each index i of negative is the negation of
        // positive[i].
        ExpressionBase[] positive = ((ExpressionArray) owner.Precompute(source, PrecomputationName, operandSource)).GetItems();
        ExpressionBase[] negative = new ExpressionBase[positive.Length];
        for (int i = 0; i < positive.Length; i++)
            negative[i] = (ExpressionBase) positive[i].Negate();

        // The accumulator starts at the owner's infinity element, so an all-zero digit array
        // returns infinity shifted by the digit count.
        ExpressionBase result = (ExpressionBase) source.GetOwner().GetInfinity();
        int shift = 0;
        for (int i = digits.Length - 1; i >= 0; i--)
        {
            shift++;
            int digit = digits[i];
            if (digit != 0)
            {
                result = result.Shift(shift);
                shift = 0;
                // Only the magnitude halved selects the term, so digits 1 and 2 both map to index
                // 0, 3 to index 1, and -5 to negative[2].
                Expression3 term = digit > 0 ? positive[digit >> 1] : negative[-digit >> 1];
                result = (ExpressionBase) result.Add(term);
            }
        }

        // Shifts left pending after the last nonzero digit, which come from trailing zeros at the
        // low indices, still apply to the result.
        if (shift > 0)
            result = result.Shift(shift);

        return result;
    }

    /// <summary>
    /// Carries the source expression and its coefficient into the owner's Precompute call, which
    /// receives it as an ICloner.
    /// </summary>
    private sealed class OperandSource : ICloner
    {
        private readonly ExpressionBase _source;
        private readonly sbyte _coefficient;

        internal OperandSource(ExpressionBase source, sbyte coefficient)
        {
            _source = source;
            _coefficient = coefficient;
        }
    }
}
