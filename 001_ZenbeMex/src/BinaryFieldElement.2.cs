/*
 * Stores a field element as 17 unsigned 32-bit words held below Modulus. Each arithmetic method
 * allocates a fresh 17-word result array, hands it to a FieldElement6 routine together with the
 * operands' Words, and wraps the result in a new instance, so none of the shown methods writes
 * into an existing Words array. ArrayFactory helpers supply the zero, one and equality tests over
 * exactly 17 words. Halve is the only operation here that can return null.
 */
using System;
using System.Runtime.CompilerServices;

#nullable disable
internal sealed class BinaryFieldElement : SimpleObjectBase
{
  /// <summary>
  /// Built once from a string-table entry when the type initializes. It bounds every value the
  /// BigNumber constructor accepts and is mixed into every hash code.
  /// </summary>
  public static readonly BigNumber Modulus = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077933871)));
  /// <summary>
  /// Always 17 words long. The uint[] constructor stores the caller's array reference as is, so a
  /// caller must not reuse that array afterwards.
  /// </summary>
  protected internal readonly uint[] Words;

  public BinaryFieldElement(BigNumber value)
  {
    // Throws when value is null, when value.axjm() is negative, or when CompareTo against Modulus
    // is zero or more. Only values from 0 to Modulus minus 1 reach FieldElement6.ReadElement.
    if (value == null || value.axjm() < 0 || value.CompareTo(BinaryFieldElement.Modulus) >= 0)
      throw new ArgumentException(StringTable2.Lookup(-2077772738), StringTable2.Lookup(-2077772728));
    this.Words = FieldElement6.ReadElement(value);
  }

  public BinaryFieldElement() => this.Words = ArrayFactory.ahoh(17);

  protected internal BinaryFieldElement(uint[] words) => this.Words = words;

  [SpecialName]
  public override bool IsZero()
  {
    return ArrayFactory.ahom(17, this.Words);
  }

  [SpecialName]
  public override bool IsOne()
  {
    return ArrayFactory.ahoq(17, this.Words);
  }

  public override bool IsEven() => ArrayFactory.ahoh(this.Words, 0) == 1U;

  public override BigNumber GetNumber() => ArrayFactory.ahos(17, this.Words);

  [SpecialName]
  public override string ToHexText()
  {
    return StringTable2.Lookup(-2077772731);
  }

  [SpecialName]
  public override int GetBitLength()
  {
    return BinaryFieldElement.Modulus.axjc();
  }

  /// <summary>
  /// The cast means any other FieldElement subtype passed in throws InvalidCastException; the same
  /// holds for Subtract, Multiply and the rest.
  /// </summary>
  public override FieldElement Add(FieldElement other)
  {
    uint[] z = ArrayFactory.ahoh(17);
    FieldElement6.AddMod(this.Words, ((BinaryFieldElement) other).Words, z);
    return new BinaryFieldElement(z);
  }

  public override FieldElement Negate()
  {
    uint[] z = ArrayFactory.ahoh(17);
    FieldElement6.AddModTo(this.Words, z);
    return new BinaryFieldElement(z);
  }

  public override FieldElement Subtract(FieldElement other)
  {
    uint[] z = ArrayFactory.ahoh(17);
    FieldElement6.SubtractMod(this.Words, ((BinaryFieldElement) other).Words, z);
    return new BinaryFieldElement(z);
  }

  public override FieldElement Multiply(FieldElement other)
  {
    uint[] z = ArrayFactory.ahoh(17);
    FieldElement6.MultiplyReduce(this.Words, ((BinaryFieldElement) other).Words, z);
    return new BinaryFieldElement(z);
  }

  public override FieldElement Divide(FieldElement other)
  {
    uint[] z = ArrayFactory.ahoh(17);
    FieldElement6.Negate(((BinaryFieldElement) other).Words, z);
    FieldElement6.MultiplyReduce(z, this.Words, z);
    return new BinaryFieldElement(z);
  }

  public override FieldElement Square()
  {
    uint[] z = ArrayFactory.ahoh(17);
    FieldElement6.NegateMod(this.Words, z);
    return new BinaryFieldElement(z);
  }

  public override FieldElement Increment()
  {
    uint[] z = ArrayFactory.ahoh(17);
    FieldElement6.Square(this.Words, z);
    return new BinaryFieldElement(z);
  }

  public override FieldElement Invert()
  {
    uint[] z = ArrayFactory.ahoh(17);
    FieldElement6.Negate(this.Words, z);
    return new BinaryFieldElement(z);
  }

  public override FieldElement Halve()
  {
    uint[] words = this.Words;
    // Inputs matching the zero or one tests return this unchanged, skipping the work below.
    if (ArrayFactory.ahom(17, words) || ArrayFactory.ahoq(17, words))
      return this;
    // A 33-word scratch buffer shared by the two FieldElement6 calls that follow.
    uint[] scratch = ArrayFactory.ahoh(33);
    uint[] root = ArrayFactory.ahoh(17);
    uint[] check = ArrayFactory.ahoh(17);
    // Root is produced from words with a count of 519, then passed through SquareReduce into
    // check.
    FieldElement6.SquareTimesScratch(words, 519, root, scratch);
    FieldElement6.SquareReduce(root, check, scratch);
    // Root is returned only when check equals the original words across all 17 words; any mismatch
    // yields null, so callers must handle a null result.
    return ArrayFactory.ahoo(17, words, check) ? new BinaryFieldElement(root) : null;
  }

  public override bool Equals(object other) => this.IsEqualTo(other as BinaryFieldElement);

  public override bool EqualsValue(FieldElement other) => this.IsEqualTo(other as BinaryFieldElement);

  public bool IsEqualTo(BinaryFieldElement other)
  {
    // Same reference short-circuits; otherwise null is unequal and the words are compared.
    if ((object) this == (object) other)
      return true;
    return other != null && ArrayFactory.ahoo(17, this.Words, other.Words);
  }

  public override int GetHashCode()
  {
    // Hashing all 17 words together with the Modulus hash gives equal hashes to elements that
    // IsEqualTo treats as equal.
    return BinaryFieldElement.Modulus.GetHashCode() ^ ByteArrayHelper.achx(this.Words, 0, 17);
  }
}
