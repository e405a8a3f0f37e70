/*
 * Represents an element of a degree-131 binary field as an array of 64-bit words. Each operation
 * hands the words to BinaryFieldMath, which writes the result into a freshly created array that is
 * then wrapped in a new element. Operations that take other elements cast them to this class and
 * read their words directly, so every operand must be of this class. Sums of products build up
 * unreduced in a five-word buffer and are reduced once at the end. Elements are compared and
 * hashed by their word contents.
 */
using System;
internal sealed class BinaryFieldElement2
    : FieldElementBase
{
    /// <summary>The internal representation of the field.</summary>
    protected internal readonly ulong[] words;

    public BinaryFieldElement2(BigNumber value)
    {
        // A value is accepted only if it is non-null, non-negative and at most 131 bits long; zero
        // passes, while 2^131, which is 132 bits long, is rejected.
        if (value == null || value.GetSign() < 0 || value.GetBitLength() > 131)
        {
            throw new System.ArgumentException("value invalid for SecP256R1FieldElement",
                "x");
        }

        this.words = BinaryFieldMath.FromBigNumber(value);
    }

    public BinaryFieldElement2()
    {
        this.words = ArrayUtil.Create();
    }

    /// <param name="words">The internal representation of the field. Users must not modify this value!</param>
    protected internal BinaryFieldElement2(ulong[] words)
    {
        // The array is kept by reference, not copied, so any later write by the caller changes
        // this element's value and hash.
        this.words = words;
    }

    public override bool IsOne() {
        return ArrayUtil.IsOne(this.words);
    }

    public override bool IsZero() {
        return ArrayUtil.IsZero(this.words);
    }

    public override bool IsEven() {
        return (this.words[0] & 1UL) != 0UL;
    }

    public override BigNumber GetNumber() {
        return ArrayUtil.ToBigNumber(this.words);
    }

    public override string ToHexText() {
        return "SecP256R1Field";
    }

    public override int GetBitLength() {
        return 131;
    }

    public override FieldElement Add(FieldElement other) {
        ulong[] result = ArrayUtil.Create();
        // The cast throws InvalidCastException when other is a different FieldElement subclass,
        // and a null other fails when its words are read.
        BinaryFieldMath.Add(this.words, ((BinaryFieldElement2)other).words, result);
        return new BinaryFieldElement2(result);
    }

    public override FieldElement Negate() {
        ulong[] result = ArrayUtil.Create();
        BinaryFieldMath.AddOne(this.words, result);
        return new BinaryFieldElement2(result);
    }

    public override FieldElement Subtract(FieldElement other) {
        // In a field of characteristic two every element is its own negative, so subtracting is
        // the same as adding.
        return Add(other);
    }

    public override FieldElement Multiply(FieldElement other) {
        ulong[] result = ArrayUtil.Create();
        BinaryFieldMath.Multiply(this.words, ((BinaryFieldElement2)other).words, result);
        return new BinaryFieldElement2(result);
    }

    public override FieldElement MultiplyAndAdd(FieldElement a, FieldElement b, FieldElement c) {
        return MultiplyAndSubtract(a, b, c);
    }

    public override FieldElement MultiplyAndSubtract(FieldElement a, FieldElement b, FieldElement c) {
        ulong[] ext, result;
        // Computes this×a + b×c by adding both products into one five-word buffer before a single
        // reduction; two 131-bit factors give a product of at most 261 bits, which needs five
        // 64-bit words (320 bits).
        ulong[] ax = this.words, bx = ((BinaryFieldElement2)a).words, cx = ((BinaryFieldElement2)b).words, dx = ((BinaryFieldElement2)c).words;
        ext = ArrayFactory.Create(5);
        BinaryFieldMath.MultiplyAddToExt(ax, bx, ext);
        BinaryFieldMath.MultiplyAddToExt(cx, dx, ext);
        result = ArrayUtil.Create();
        BinaryFieldMath.Reduce(ext, result);
        return new BinaryFieldElement2(result);
    }

    public override FieldElement Divide(FieldElement other) {
        return Multiply(other.Invert());
    }

    public override FieldElement Square() {
        return this;
    }

    public override FieldElement Increment() {
        ulong[] result = ArrayUtil.Create();
        BinaryFieldMath.Square(this.words, result);
        return new BinaryFieldElement2(result);
    }

    public override FieldElement AddScaled(FieldElement a, FieldElement b) {
        return SubtractScaled(a, b);
    }

    public override FieldElement SubtractScaled(FieldElement a, FieldElement b) {
        // Forms the square of this plus a×b in the five-word buffer and reduces once, the same
        // build-then-reduce pattern as MultiplyAndSubtract.
        ulong[] ax = this.words, bx = ((BinaryFieldElement2)a).words, cx = ((BinaryFieldElement2)b).words, ext = ArrayFactory.Create(5);
        BinaryFieldMath.SquareExt(ax, ext);
        BinaryFieldMath.MultiplyAddToExt(bx, cx, ext);
        ulong[] result = ArrayUtil.Create();
        BinaryFieldMath.Reduce(ext, result);
        return new BinaryFieldElement2(result);
    }

    public override FieldElement Power(int count) {
        // A count of zero or below returns this element itself without allocating.
        if (count < 1)
        {
            return this;
        }

        ulong[] result = ArrayUtil.Create();
        BinaryFieldMath.SquareN(this.words, count, result);
        return new BinaryFieldElement2(result);
    }

    public override FieldElement HalfTrace()
    {
        ulong[] result = ArrayUtil.Create();
        BinaryFieldMath.HalfTrace(this.words, result);
        return new BinaryFieldElement2(result);
    }

    public override bool HasFastTrace()
    {
        return true;
    }

    public override int Trace()
    {
        return (int)BinaryFieldMath.Trace(this.words);
    }

    public override FieldElement Invert()
    {
        ulong[] result = ArrayUtil.Create();
        BinaryFieldMath.Invert(this.words, result);
        return new BinaryFieldElement2(result);
    }

    public override FieldElement Halve()
    {
        ulong[] result = ArrayUtil.Create();
        BinaryFieldMath.Sqrt(this.words, result);
        return new BinaryFieldElement2(result);
    }

    public int GetReductionExponentA() {
        return 3;
    }

    public int GetFieldDegree() {
        return 131;
    }

    public int GetReductionExponentB() {
        return 2;
    }

    public int GetReductionExponentC() {
        return 3;
    }

    public int GetReductionExponentD() {
        return 8;
    }

    public override bool Equals(object x) {
        // Any object that is not a BinaryFieldElement2, including null, becomes null through the
        // as cast and so compares unequal.
        return IsEqualTo(x as BinaryFieldElement2);
    }

    public override bool EqualsValue(FieldElement other)
    {
        return IsEqualTo(other as BinaryFieldElement2);
    }

    public bool IsEqualTo(BinaryFieldElement2 other)
    {
        // Reference equality is checked before null, so comparing an element with itself never
        // reaches the word comparison.
        if ((object)this == (object)other) {
            return true;
        }

        if (other == null) {
            return false;
        }

        return ArrayUtil.AreEqual(this.words, other.words);
    }

    public override int GetHashCode() {
        // Hashes the three words from index 0, which hold 131 bits (3×64 = 192), and mixes in a
        // fixed constant; equal words give equal hashes, which matches IsEqualTo.
        return 131832 ^ ByteArrayHelper.ComputeHashCode(this.words, 0, 3);
    }
}
