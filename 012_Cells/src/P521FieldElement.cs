/*
 * Represents a field element as 17 32-bit words (0x11, room for 544 bits), bounded by Modulus.
 * Each arithmetic method allocates a fresh 17-word result, hands the operands and the result to
 * P521Field or ModularMath, and wraps the result in a new element. Equality and hashing compare
 * the word arrays.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class P521FieldElement : FieldElementBase2 {
    public static readonly BigNumber2 Modulus = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188324136)));
    protected internal readonly uint[] words;

    /// <summary>
    /// Rejects null, values whose anwl() is negative, and values whose anwc(Modulus) is zero or
    /// more, all with the same message. Only values that pass these checks are decoded into words.
    /// </summary>
    public P521FieldElement(BigNumber2 value) {
        if ((value != null) && (value.anwl() >= 0)) {
            if (value.anwc(Modulus) >= 0) {
                throw new ArgumentException(StringPool.Lookup(-188358190), StringPool.Lookup(-188358272));
            }
            this.words = P521Field.Decode(value);
        } else {
            throw new ArgumentException(StringPool.Lookup(-188358190), StringPool.Lookup(-188358272));
        }
    }

    public P521FieldElement() {
        this.words = ShiftOps.ypr(0x11);
    }

    /// <summary>
    /// Keeps the caller's array itself rather than a copy, so the caller must not change it
    /// afterwards.
    /// </summary>
    protected internal P521FieldElement(uint[] words) {
        this.words = words;
    }

    [SpecialName]
    public override bool IsZero() {
        return ShiftOps.ypv(0x11, this.words);
    }

    [SpecialName]
    public override bool IsOne() {
        return ShiftOps.ypu(0x11, this.words);
    }

    public override bool TestBitZero() {
        return (ShiftOps.ypr(this.words, 0) == 1);
    }

    public override BigNumber2 ToBigInteger() {
        return ShiftOps.ypy(0x11, this.words);
    }

    [SpecialName]
    public override string FieldName() {
        return StringPool.Lookup(-188358251);
    }

    [SpecialName]
    public override int BitLength() {
        return Modulus.anwa();
    }

    public override FieldElement2 Add(FieldElement2 other) {
        uint[] result = ShiftOps.ypr(0x11);
        P521Field.Add(this.words, ((P521FieldElement) other).words, result);
        return new P521FieldElement(result);
    }

    public override FieldElement2 Negate() {
        uint[] result = ShiftOps.ypr(0x11);
        P521Field.AddInPlace(this.words, result);
        return new P521FieldElement(result);
    }

    public override FieldElement2 Multiply(FieldElement2 other) {
        uint[] result = ShiftOps.ypr(0x11);
        P521Field.Subtract(this.words, ((P521FieldElement) other).words, result);
        return new P521FieldElement(result);
    }

    public override FieldElement2 Subtract(FieldElement2 other) {
        uint[] result = ShiftOps.ypr(0x11);
        P521Field.MultiplyReduce(this.words, ((P521FieldElement) other).words, result);
        return new P521FieldElement(result);
    }

    /// <summary>
    /// Inverts other into result with ModularMath.atff against P521Field.Prime. It then passes
    /// result as both input and output of MultiplyReduce with this.
    /// </summary>
    public override FieldElement2 Divide(FieldElement2 other) {
        uint[] result = ShiftOps.ypr(0x11);
        ModularMath.atff(P521Field.Prime, ((P521FieldElement) other).words, result);
        P521Field.MultiplyReduce(result, this.words, result);
        return new P521FieldElement(result);
    }

    public override FieldElement2 Square() {
        uint[] result = ShiftOps.ypr(0x11);
        P521Field.Negate(this.words, result);
        return new P521FieldElement(result);
    }

    public override FieldElement2 Reduce() {
        uint[] result = ShiftOps.ypr(0x11);
        P521Field.Square(this.words, result);
        return new P521FieldElement(result);
    }

    public override FieldElement2 Invert() {
        uint[] result = ShiftOps.ypr(0x11);
        ModularMath.atff(P521Field.Prime, this.words, result);
        return new P521FieldElement(result);
    }

    /// <summary>
    /// Zero and one are returned unchanged. Otherwise a candidate root comes from SquareRepeated
    /// with count 0x207 (519). Squaring the candidate and comparing it with the input confirms it,
    /// and a mismatch returns null, so null means no root was found.
    /// </summary>
    public override FieldElement2 Sqrt() {
        uint[] value = this.words;
        if (ShiftOps.ypv(0x11, value) || ShiftOps.ypu(0x11, value)) {
            return this;
        }
        uint[] root = ShiftOps.ypr(0x11);
        uint[] check = ShiftOps.ypr(0x11);
        P521Field.SquareRepeated(value, 0x207, root);
        P521Field.Square(root, check);
        if (ShiftOps.ypw(0x11, value, check)) {
            return new P521FieldElement(root);
        }
        return null;
    }

    public override bool Equals(object other) {
        return this.EqualsField(other as P521FieldElement);
    }

    public override bool EqualsElement(FieldElement2 other) {
        return this.EqualsField(other as P521FieldElement);
    }

    /// <summary>
    /// Reference equality short-circuits; otherwise all 17 words must match. Objects of other types
    /// become null through as and compare unequal.
    /// </summary>
    public bool EqualsField(P521FieldElement other) {
        return ((this == other) || ((other != null) && ShiftOps.ypw(0x11, this.words, other.words)));
    }

    /// <summary>
    /// Mixes the Modulus hash with a hash over all 17 words, so elements equal by EqualsField hash
    /// the same.
    /// </summary>
    public override int GetHashCode() {
        return (Modulus.GetHashCode() ^ ByteUtil.mha(this.words, 0, 0x11));
    }
}
