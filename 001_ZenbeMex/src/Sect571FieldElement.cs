/*
 * Field element of degree 571 stored as an array of 64-bit limbs, with arithmetic delegated to the
 * Sect571Field helpers and the FieldElementOps2 allocators. Most operations write into a freshly
 * created limb array and wrap it in a new element. Subtract maps to Add and Negate returns the
 * element itself, so each element acts as its own additive inverse. Combined forms such as
 * MultiplyAddCore gather two products in a wide buffer and reduce once.
 */
using System;

internal sealed class Sect571FieldElement
    : PowerBase
{
  /// <summary>
  /// 571 bits fit in 9 limbs of 64 bits, 576 bits in all.
  /// </summary>
  protected internal readonly ulong[] Limbs;

  public Sect571FieldElement(BigNumber2 x)
  {
    // Rejects null, negative values and values longer than 571 bits, so any accepted value fits
    // the field size.
    if (x == null || x.Signum() < 0 || x.BitLength() > 571)
    {
      throw new System.ArgumentException("value invalid for FaeFieldElement", "x");
    }

    this.Limbs = Sect571Field.FromBigNumber(x);
  }

  public Sect571FieldElement()
  {
    this.Limbs = FieldElementOps2.Create();
  }

  protected internal Sect571FieldElement(ulong[] x)
  {
    // Stores the given array itself without copying, so the caller must not change it afterwards.
    this.Limbs = x;
  }

  public override bool IsZero
  {
    get { return FieldElementOps2.IsZero(Limbs); }
  }

  public override bool IsOne
  {
    get { return FieldElementOps2.IsOne(Limbs); }
  }

  public override bool TestBitZero()
  {
    // Reads only the lowest bit of the first limb.
    return (Limbs[0] & 1UL) != 0UL;
  }

  public override BigNumber2 ToBigInteger()
  {
    return FieldElementOps2.ToBigInteger(Limbs);
  }

  public override string GetFieldName
  {
    get { return "FaeField"; }
  }

  public override int FieldSize
  {
    get { return 571; }
  }

  public override IFieldElement Add(IFieldElement b)
  {
    ulong[] z = FieldElementOps2.Create();
    Sect571Field.Add(Limbs, ((Sect571FieldElement)b).Limbs, z);
    return new Sect571FieldElement(z);
  }

  public override IFieldElement Square()
  {
    ulong[] z = FieldElementOps2.Create();
    Sect571Field.Square(Limbs, z);
    return new Sect571FieldElement(z);
  }

  public override IFieldElement Subtract(IFieldElement b)
  {
    return Add(b);
  }

  public override IFieldElement Multiply(IFieldElement b)
  {
    ulong[] z = FieldElementOps2.Create();
    Sect571Field.Multiply(Limbs, ((Sect571FieldElement)b).Limbs, z);
    return new Sect571FieldElement(z);
  }

  public override IFieldElement MultiplyAdd(IFieldElement b, IFieldElement x, IFieldElement y)
  {
    return MultiplyAddCore(b, x, y);
  }

  public override IFieldElement MultiplyAddCore(IFieldElement b, IFieldElement x, IFieldElement y)
  {
    ulong[] aa = this.Limbs, bb = ((Sect571FieldElement)b).Limbs;
    ulong[] xx = ((Sect571FieldElement)x).Limbs, yy = ((Sect571FieldElement)y).Limbs;
    // For a*b + x*y, both unreduced products are added into one wide buffer and Reduce runs once
    // at the end.
    ulong[] tt = FieldElementOps2.CreateWide();
    Sect571Field.MultiplyAddToExt(aa, bb, tt);
    Sect571Field.MultiplyAddToExt(xx, yy, tt);
    ulong[] z = FieldElementOps2.Create();
    Sect571Field.Reduce(tt, z);
    return new Sect571FieldElement(z);
  }

  public override IFieldElement Divide(IFieldElement b)
  {
    // Division multiplies by the inverse of b.
    return Multiply(b.InvertValue());
  }

  public override IFieldElement Negate()
  {
    return this;
  }

  public override IFieldElement SquareRoot()
  {
    ulong[] z = FieldElementOps2.Create();
    Sect571Field.SquareRoot(this.Limbs, z);
    return new Sect571FieldElement(z);
  }

  public override IFieldElement SquareAndAdd(IFieldElement x, IFieldElement y)
  {
    return SquareAndMultiply(x, y);
  }

  public override IFieldElement SquareAndMultiply(IFieldElement x, IFieldElement y)
  {
    ulong[] aa = this.Limbs;
    ulong[] xx = ((Sect571FieldElement)x).Limbs, yy = ((Sect571FieldElement)y).Limbs;
    ulong[] tt = FieldElementOps2.CreateWide();
    // Computes this squared plus x times y with the same single reduction.
    Sect571Field.SquareAddToExt(aa, tt);
    Sect571Field.MultiplyAddToExt(xx, yy, tt);
    ulong[] z = FieldElementOps2.Create();
    Sect571Field.Reduce(tt, z);
    return new Sect571FieldElement(z);
  }

  public override IFieldElement RaiseToPowerOfTwo(int pow)
  {
    // Zero or negative powers return this element unchanged; any other pow is passed to the
    // helper.
    if (pow < 1)
    {
      return this;
    }

    ulong[] z = FieldElementOps2.Create();
    Sect571Field.RaiseToPowerOfTwo(Limbs, pow, z);
    return new Sect571FieldElement(z);
  }

  public override IFieldElement Power()
  {
    ulong[] z = FieldElementOps2.Create();
    Sect571Field.Power(this.Limbs, z);
    return new Sect571FieldElement(z);
  }

  public override bool IsIdentity
  {
    get { return true; }
  }

  public override int DiscreteLogBit()
  {
    return (int)Sect571Field.DiscreteLogBit(this.Limbs);
  }

  public override IFieldElement InvertValue()
  {
    ulong[] z = FieldElementOps2.Create();
    Sect571Field.Invert(Limbs, z);
    return new Sect571FieldElement(z);
  }

  public override IFieldElement HalfTrace()
  {
    ulong[] z = FieldElementOps2.Create();
    Sect571Field.HalfTrace(Limbs, z);
    return new Sect571FieldElement(z);
  }

  public int GetBasisTermCount()
  {
    return 3;
  }

  public int GetDegree()
  {
    return 571;
  }

  public int GetTermLow()
  {
    return 2;
  }

  public int GetTermMid()
  {
    return 5;
  }

  public int GetTermHigh()
  {
    return 10;
  }

  public override bool Equals(object obj)
  {
    // Any object that is not a Sect571FieldElement becomes null through as and compares unequal.
    return IsEqualTo(obj as Sect571FieldElement);
  }

  public override bool EqualsElement(IFieldElement other)
  {
    return IsEqualTo(other as Sect571FieldElement);
  }

  public bool IsEqualTo(Sect571FieldElement other)
  {
    if ((object)this == (object)other)
      return true;
    if (null == other)
      return false;
    return FieldElementOps2.Equals(this.Limbs, other.Limbs);
  }

  public override int GetHashCode()
  {
    // Mixes a fixed constant with a hash of 9 limbs starting at index 0, so equal limb arrays give
    // equal hashes.
    return 5711052 ^
      ByteUtil.ComputeHash(this.Limbs, 0, 9);
  }

}
