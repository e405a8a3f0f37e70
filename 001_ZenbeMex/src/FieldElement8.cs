/*
 * Represents an integer modulo Modulus, held as an array of uint words. Each arithmetic method
 * allocates a new word array, lets FieldArithmetic4 fill it and wraps it in a new FieldElement8.
 * Binary operations cast the other operand to FieldElement8, so mixing in another element type
 * throws InvalidCastException.
 */
using System;
internal sealed class FieldElement8 : SimpleObjectBase {
    protected internal readonly uint[] values;
    public FieldElement8(BigNumber value) {
        // Rejects null, negative values and values at or above Modulus, so an element built here
        // always lies between 0 and Modulus − 1.
        if (value == null || value.GetSignum() < 0 || value.CompareTo(Modulus) >= 0) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077772398), StringTable2.Lookup(-2077772372));
        }
        values = FieldArithmetic4.FromBigNumber(value);
    }
    public FieldElement8() {
        values = BigIntArithmetic.Create();
    }
    /// <summary>
    /// Keeps the caller's array itself, not a copy. Every method here passes a freshly allocated
    /// one.
    /// </summary>
    protected internal FieldElement8(uint[] d) {
        values = d;
    }
    public static readonly BigNumber Modulus = new BigNumber(1, NumberParser2.Parse(StringTable2.Lookup(-2077934863)));
    public override bool IsZero() {
        return BigIntArithmetic.IsZero(values);
    }
    public override bool IsOne() {
        return BigIntArithmetic.IsOne(values);
    }
    public override bool IsEven() {
        return BigIntArithmetic.GetBit(values, 0) == 1u;
    }
    public override BigNumber GetNumber() {
        return BigIntArithmetic.ToBigNumber(values);
    }
    public override string ToHexText() {
        return StringTable2.Lookup(-2077772327);
    }
    /// <summary>
    /// Reports the bit length of Modulus, not of this element, so every element gives the same
    /// answer.
    /// </summary>
    public override int GetBitLength() {
        return Modulus.GetBitLength();
    }
    public override FieldElement Add(FieldElement other) {
        uint[] result = BigIntArithmetic.Create();
        FieldArithmetic4.Add(values, ((FieldElement8)other).values, result);
        return new FieldElement8(result);
    }
    public override FieldElement Negate() {
        uint[] result = BigIntArithmetic.Create();
        FieldArithmetic4.Negate(values, result);
        return new FieldElement8(result);
    }
    public override FieldElement Subtract(FieldElement other) {
        uint[] result = BigIntArithmetic.Create();
        FieldArithmetic4.Subtract(values, ((FieldElement8)other).values, result);
        return new FieldElement8(result);
    }
    public override FieldElement Multiply(FieldElement other) {
        uint[] result = BigIntArithmetic.Create();
        FieldArithmetic4.Multiply(values, ((FieldElement8)other).values, result);
        return new FieldElement8(result);
    }
    public override FieldElement Divide(FieldElement other) {
        uint[] result = BigIntArithmetic.Create();
        // Division is multiplication by the inverse of other. Here result serves as both an input
        // and the destination of Multiply.
        FieldArithmetic4.Invert(((FieldElement8)other).values, result);
        FieldArithmetic4.Multiply(result, values, result);
        return new FieldElement8(result);
    }
    public override FieldElement Square() {
        uint[] result = BigIntArithmetic.Create();
        FieldArithmetic4.Square(values, result);
        return new FieldElement8(result);
    }
    public override FieldElement Increment() {
        uint[] result = BigIntArithmetic.Create();
        FieldArithmetic4.AddOne(values, result);
        return new FieldElement8(result);
    }
    public override FieldElement Invert() {
        uint[] result = BigIntArithmetic.Create();
        FieldArithmetic4.Invert(values, result);
        return new FieldElement8(result);
    }
    /// <summary>
    /// Returns an element whose square equals this one, or null. Zero and one come back as they
    /// are. Any other value is raised to one constant power by a fixed chain of squarings and
    /// multiplications, and the square of that candidate is then compared with the input.
    /// </summary>
    public override FieldElement Halve() {
        uint[] source = values;
        if (BigIntArithmetic.IsZero(source) || BigIntArithmetic.IsOne(source)) {
            return this;
        }
        uint[] buffer = BigIntArithmetic.CreateExtended();
        uint[] first = BigIntArithmetic.Create();
        uint[] second = BigIntArithmetic.Create();
        FieldArithmetic4.SquareInto(source, first, buffer);
        FieldArithmetic4.MultiplyInto(first, source, first, buffer);
        FieldArithmetic4.SquareRepeated(first, 2, second, buffer);
        FieldArithmetic4.MultiplyInto(second, first, second, buffer);
        FieldArithmetic4.SquareRepeated(second, 4, first, buffer);
        FieldArithmetic4.MultiplyInto(first, second, first, buffer);
        FieldArithmetic4.SquareRepeated(first, 8, second, buffer);
        FieldArithmetic4.MultiplyInto(second, first, second, buffer);
        FieldArithmetic4.SquareRepeated(second, 16, first, buffer);
        FieldArithmetic4.MultiplyInto(first, second, first, buffer);
        // Before this step the chain has built x^3, x^15, x^255, x^(2^16 − 1) and x^(2^32 − 1),
        // each by squaring the last result k times and multiplying by it. This step and the next
        // give x^(2^64 − 2^32 + 1).
        FieldArithmetic4.SquareRepeated(first, 32, first, buffer);
        FieldArithmetic4.MultiplyInto(first, source, first, buffer);
        FieldArithmetic4.SquareRepeated(first, 96, first, buffer);
        FieldArithmetic4.MultiplyInto(first, source, first, buffer);
        FieldArithmetic4.SquareRepeated(first, 94, first, buffer);
        // The candidate is squared into second and must equal the input. If it does not, null is
        // returned instead of an element.
        FieldArithmetic4.MultiplyInto(first, first, second, buffer);
        if (!BigIntArithmetic.AreEqual(source, second)) {
            return null;
        }
        return new FieldElement8(first);
    }
    /// <summary>
    /// Two elements are equal when their stored words match. Any object that isn't a FieldElement8
    /// compares unequal.
    /// </summary>
    public override bool Equals(object obj) {
        return EqualsElement(obj as FieldElement8);
    }
    public override bool EqualsValue(FieldElement other) {
        return EqualsElement(other as FieldElement8);
    }
    public bool EqualsElement(FieldElement8 other) {
        if ((object)this == (object)other) {
            return true;
        }
        if (other == null) {
            return false;
        }
        return BigIntArithmetic.AreEqual(values, other.values);
    }
    public override int GetHashCode() {
        return Modulus.GetHashCode() ^ ByteArrayHelper.ComputeHashCode(values, 0, 8);
    }
}
