/*
 * Represents field elements modulo the fixed Modulus, stored as an array of uint limbs. Values are
 * range-checked and converted by FieldArithmetic2.Decode on construction. Each arithmetic method
 * allocates a fresh limb array with BitVectorOps.Create, lets a FieldArithmetic2 routine write
 * into it, and wraps it in a new element. Operands are cast to FieldElement11, so passing another
 * FieldElement subtype throws InvalidCastException.
 */
using System;

#nullable disable
internal sealed class FieldElement11 : SimpleObjectBase
{
  protected internal readonly uint[] limbs;
  public static readonly BigNumber Modulus = new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077946023)));

  /// <summary>
  /// Accepts only 0 &lt;= value &lt; Modulus; null, negative or too-large input throws
  /// ArgumentException.
  /// </summary>
  public FieldElement11(BigNumber value)
  {
    if (value == null || value.GetSign() < 0 || value.CompareTo(FieldElement11.Modulus) >= 0)
      throw new ArgumentException(StringTable2.Lookup(-2077772882), StringTable2.Lookup(-2077772808));
    this.limbs = FieldArithmetic2.Decode(value);
  }

  public FieldElement11() => this.limbs = BitVectorOps.Create();

  /// <summary>
  /// Stores the given array itself, so the caller must not change it afterwards.
  /// </summary>
  protected internal FieldElement11(uint[] limbs) => this.limbs = limbs;

  public override bool IsZero() => BitVectorOps.IsZero(this.limbs);

  public override bool IsOne() => BitVectorOps.IsOne(this.limbs);

  public override bool TestBitZero() => BitVectorOps.GetBit(this.limbs, 0) == 1U;

  public override BigNumber GetField() => BitVectorOps.ToNumber(this.limbs);

  public override string FieldName() => StringTable2.Lookup(-2077772811);

  /// <summary>
  /// Reports the bit length of Modulus, not of this element's value.
  /// </summary>
  public override int Dimension() => FieldElement11.Modulus.GetBitLength();

  public override FieldElement Add(FieldElement other)
  {
    uint[] result = BitVectorOps.Create();
    FieldArithmetic2.Add(this.limbs, ((FieldElement11) other).limbs, result);
    return (FieldElement) new FieldElement11(result);
  }

  public override FieldElement Twice()
  {
    uint[] result = BitVectorOps.Create();
    FieldArithmetic2.Double(this.limbs, result);
    return (FieldElement) new FieldElement11(result);
  }

  public override FieldElement Subtract(FieldElement other)
  {
    uint[] result = BitVectorOps.Create();
    FieldArithmetic2.ConditionalSubtract(this.limbs, ((FieldElement11) other).limbs, result);
    return (FieldElement) new FieldElement11(result);
  }

  public override FieldElement Multiply(FieldElement other)
  {
    uint[] result = BitVectorOps.Create();
    FieldArithmetic2.Multiply(this.limbs, ((FieldElement11) other).limbs, result);
    return (FieldElement) new FieldElement11(result);
  }

  /// <summary>
  /// Produces, for other, the same value Invert would, then multiplies it by this. The result array
  /// serves as both scratch and output.
  /// </summary>
  public override FieldElement Divide(FieldElement other)
  {
    uint[] result = BitVectorOps.Create();
    FieldArithmetic2.Negate(((FieldElement11) other).limbs, result);
    FieldArithmetic2.Multiply(result, this.limbs, result);
    return (FieldElement) new FieldElement11(result);
  }

  public override FieldElement Negate()
  {
    uint[] result = BitVectorOps.Create();
    FieldArithmetic2.NegateField(this.limbs, result);
    return (FieldElement) new FieldElement11(result);
  }

  public override FieldElement Invert()
  {
    uint[] result = BitVectorOps.Create();
    FieldArithmetic2.Negate(this.limbs, result);
    return (FieldElement) new FieldElement11(result);
  }

  public override FieldElement Square()
  {
    uint[] result = BitVectorOps.Create();
    FieldArithmetic2.Square(this.limbs, result);
    return (FieldElement) new FieldElement11(result);
  }

  /// <summary>
  /// Builds a candidate root with a fixed chain of squarings and multiplications of the input, then
  /// squares the candidate and compares it with the input. If they differ, there is no root and
  /// null is returned.
  /// </summary>
  public override FieldElement Sqrt()
  {
    uint[] result;
    uint[] value = this.limbs;
    // Zero and one are their own roots, so the element itself is returned with no computation.
    if (BitVectorOps.IsZero(value) || BitVectorOps.IsOne(value))
      return (FieldElement) this;
    uint[] t1 = BitVectorOps.Create();
    FieldArithmetic2.Square(value, t1);
    FieldArithmetic2.Multiply(t1, value, t1);
    uint[] t2 = BitVectorOps.Create();
    FieldArithmetic2.Square(t1, t2);
    FieldArithmetic2.Multiply(t2, value, t2);
    uint[] t3 = BitVectorOps.Create();
    FieldArithmetic2.Square(t2, t3);
    FieldArithmetic2.Multiply(t3, value, t3);
    uint[] t4 = BitVectorOps.Create();
    FieldArithmetic2.SquareRepeated(t3, 3, t4);
    FieldArithmetic2.Multiply(t4, t2, t4);
    // From here on, arrays whose values are no longer read become targets: t5 takes t3's array, t6
    // t4's, t9 t7's, t10 and result t8's, and check t1's. Only five arrays are ever allocated.
    uint[] t5 = t3;
    FieldArithmetic2.SquareRepeated(t4, 7, t5);
    FieldArithmetic2.Multiply(t5, t4, t5);
    uint[] t6 = t4;
    FieldArithmetic2.SquareRepeated(t5, 3, t6);
    FieldArithmetic2.Multiply(t6, t2, t6);
    uint[] t7 = BitVectorOps.Create();
    FieldArithmetic2.SquareRepeated(t6, 14, t7);
    FieldArithmetic2.Multiply(t7, t5, t7);
    uint[] t8 = t5;
    FieldArithmetic2.SquareRepeated(t7, 31, t8);
    FieldArithmetic2.Multiply(t8, t7, t8);
    uint[] t9 = t7;
    FieldArithmetic2.SquareRepeated(t8, 62, t9);
    FieldArithmetic2.Multiply(t9, t8, t9);
    uint[] t10 = t8;
    FieldArithmetic2.SquareRepeated(t9, 3, t10);
    FieldArithmetic2.Multiply(t10, t2, t10);
    result = t10;
    FieldArithmetic2.SquareRepeated(result, 18, result);
    FieldArithmetic2.Multiply(result, t6, result);
    FieldArithmetic2.SquareRepeated(result, 2, result);
    FieldArithmetic2.Multiply(result, value, result);
    FieldArithmetic2.SquareRepeated(result, 3, result);
    FieldArithmetic2.Multiply(result, t1, result);
    FieldArithmetic2.SquareRepeated(result, 6, result);
    FieldArithmetic2.Multiply(result, t2, result);
    FieldArithmetic2.SquareRepeated(result, 2, result);
    FieldArithmetic2.Multiply(result, value, result);
    // Without this final check, an input lacking a root would return the chain's output unverified
    // instead of null.
    uint[] check = t1;
    FieldArithmetic2.Square(result, check);
    return !BitVectorOps.AreEqual(value, check) ? (FieldElement) null : (FieldElement) new FieldElement11(result);
  }

  public override bool Equals(object obj) => this.IsEqualTo(obj as FieldElement11);

  public override bool EqualsElement(FieldElement other) => this.IsEqualTo(other as FieldElement11);

  /// <summary>
  /// Reference equality short-circuits; otherwise a null other is unequal and limbs are compared by
  /// value.
  /// </summary>
  public bool IsEqualTo(FieldElement11 other)
  {
    if (this == other)
      return true;
    return other != null && BitVectorOps.AreEqual(this.limbs, other.limbs);
  }

  /// <summary>
  /// Equal limbs always give equal hashes, since the modulus part is the same for every instance.
  /// </summary>
  public override int GetHashCode() => FieldElement11.Modulus.GetHashCode() ^ ByteArrayHelper.HashRange(this.limbs, 0, 5);
}
