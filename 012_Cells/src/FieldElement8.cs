/*
 * Represents an element of a prime field stored as a uint limb array, with arithmetic delegated to
 * FieldArithmetic and ModularMath. Every arithmetic method allocates a fresh result array, fills
 * it through a static helper and wraps it in a new instance, so existing instances are not
 * modified. Binary operations cast the other operand to FieldElement8, so mixing element types
 * fails with an invalid-cast exception. SquareRoot is built from a fixed chain of squarings and
 * multiplications whose candidate is checked by squaring it back.
 */
using System;
internal sealed class FieldElement8 : FieldElementBase2
{
  public static readonly BigNumber2 FieldPrime = null;
  private static readonly uint[] SqrtFactor = null;
  protected internal readonly uint[] Limbs;
  public FieldElement8(BigNumber2 value)
  {
    // Accepts only values in the range zero up to, but not including, FieldPrime; null, negative
    // or too-large input throws ArgumentException.
    if (value == null || value.anwl() < 0 || value.anwc(FieldPrime) >= 0)
    {
      throw new System.ArgumentException(StringPool.Lookup(-188354988), StringPool.Lookup(
       -188355014));
    }
    this.Limbs = FieldArithmetic.FromEncoded(value);
  }
  public FieldElement8()
  {
    this.Limbs = BigIntHelper.bekb();
  }
  /// <summary>
  /// Takes ownership of the array without copying, so callers must not reuse it afterwards.
  /// </summary>
  protected internal FieldElement8(uint[] limbs)
  {
    this.Limbs = limbs;
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override bool IsZero()
  {
    return BigIntHelper.bekc(this.Limbs);
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override bool IsOne()
  {
    return BigIntHelper.bekb(this.Limbs);
  }
  public override bool IsOdd()
  {
    return BigIntHelper.bekb(this.Limbs, 0) == 1u;
  }
  public override BigNumber2 Field()
  {
    return BigIntHelper.bekf(this.Limbs);
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override string Name()
  {
    return StringPool.Lookup(-188355057);
  }
  [System.Runtime.CompilerServices.SpecialName]
  public override int BitLength()
  {
    return FieldPrime.anwa();
  }
  public override FieldElement2 Add(FieldElement2 other)
  {
    uint[] array = BigIntHelper.bekb();
    FieldArithmetic.AddModulo(this.Limbs, ((FieldElement8)(object)other).Limbs, array);
    return new FieldElement8(array);
  }
  public override FieldElement2 Negate()
  {
    uint[] array = BigIntHelper.bekb();
    FieldArithmetic.SubtractAssign(this.Limbs, array);
    return new FieldElement8(array);
  }
  public override FieldElement2 Subtract(FieldElement2 other)
  {
    uint[] array = BigIntHelper.bekb();
    FieldArithmetic.ConditionalSubtract(this.Limbs, ((FieldElement8)(object)other).Limbs, array);
    return new FieldElement8(array);
  }
  public override FieldElement2 Multiply(FieldElement2 other)
  {
    uint[] array = BigIntHelper.bekb();
    FieldArithmetic.MultiplyModulo(this.Limbs, ((FieldElement8)(object)other).Limbs, array);
    return new FieldElement8(array);
  }
  public override FieldElement2 Divide(FieldElement2 other)
  {
    uint[] array = BigIntHelper.bekb();
    // The inverse of the divisor is written into the result buffer, then multiplied by this value
    // in place, so the buffer is both input and output of the multiply.
    ModularMath.ModularInverse(FieldArithmetic.modulus, ((FieldElement8)(object)other).Limbs, array);
    FieldArithmetic.MultiplyModulo(array, this.Limbs, array);
    return new FieldElement8(array);
  }
  public override FieldElement2 Square()
  {
    uint[] array = BigIntHelper.bekb();
    FieldArithmetic.Negate(this.Limbs, array);
    return new FieldElement8(array);
  }
  public override FieldElement2 Double()
  {
    uint[] array = BigIntHelper.bekb();
    FieldArithmetic.SquareReduced(this.Limbs, array);
    return new FieldElement8(array);
  }
  public override FieldElement2 Invert()
  {
    uint[] array = BigIntHelper.bekb();
    ModularMath.ModularInverse(FieldArithmetic.modulus, this.Limbs, array);
    return new FieldElement8(array);
  }
  public override FieldElement2 SquareRoot()
  {
    // Fast path: zero and one are returned unchanged because each is its own square root.
    uint[] array = this.Limbs;

    uint[] array7;
    if (BigIntHelper.bekc(array) || BigIntHelper.bekb(array))
    {
      return this;
    }
    uint[] array2 = BigIntHelper.bekb();
    FieldArithmetic.SquareReduced(array, array2);
    FieldArithmetic.MultiplyModulo(array2, array, array2);
    // Several locals below are aliases of earlier buffers. Each buffer is reused only after its
    // last read, so reordering these steps would overwrite values still needed later.
    uint[] array3 = array2;
    FieldArithmetic.SquareReduced(array2, array3);
    FieldArithmetic.MultiplyModulo(array3, array, array3);
    uint[] array4 = BigIntHelper.bekb();
    FieldArithmetic.SquareReduced(array3, array4);
    FieldArithmetic.MultiplyModulo(array4, array, array4);
    uint[] array5 = BigIntHelper.bekb();
    // The repeated-squaring counts and the multipliers that follow form a fixed exponent chain;
    // changing any count changes the exponent.
    FieldArithmetic.SquareRepeated(array4, 4, array5);
    FieldArithmetic.MultiplyModulo(array5, array4, array5);
    uint[] temp = BigIntHelper.bekb();
    FieldArithmetic.SquareRepeated(array5, 3, temp);
    FieldArithmetic.MultiplyModulo(temp, array3, temp);
    uint[] array6 = temp;
    FieldArithmetic.SquareRepeated(temp, 8, array6);
    FieldArithmetic.MultiplyModulo(array6, array5, array6);
    array7 = array5;
    FieldArithmetic.SquareRepeated(array6, 4, array7);
    FieldArithmetic.MultiplyModulo(array7, array4, array7);
    uint[] array8 = array4;
    FieldArithmetic.SquareRepeated(array7, 19, array8);
    FieldArithmetic.MultiplyModulo(array8, array6, array8);
    uint[] array9 = BigIntHelper.bekb();
    FieldArithmetic.SquareRepeated(array8, 42, array9);
    FieldArithmetic.MultiplyModulo(array9, array8, array9);
    uint[] array10 = array8;
    FieldArithmetic.SquareRepeated(array9, 23, array10);
    FieldArithmetic.MultiplyModulo(array10, array7, array10);
    uint[] array11 = array7;
    FieldArithmetic.SquareRepeated(array10, 84, array11);
    FieldArithmetic.MultiplyModulo(array11, array9, array11);
    array7 = array11;
    FieldArithmetic.SquareRepeated(array7, 20, array7);
    FieldArithmetic.MultiplyModulo(array7, array6, array7);
    FieldArithmetic.SquareRepeated(array7, 3, array7);
    FieldArithmetic.MultiplyModulo(array7, array, array7);
    FieldArithmetic.SquareRepeated(array7, 2, array7);
    FieldArithmetic.MultiplyModulo(array7, array, array7);
    FieldArithmetic.SquareRepeated(array7, 4, array7);
    FieldArithmetic.MultiplyModulo(array7, array3, array7);
    // The extra squaring gives the final candidate; array12 then receives its square for checking
    // against the input.
    FieldArithmetic.SquareReduced(array7, array7);
    uint[] array12 = array9;
    FieldArithmetic.SquareReduced(array7, array12);
    // A candidate whose square equals the input is returned as the root.
    if (BigIntHelper.bekd(array, array12))
    {
      return new FieldElement8(array7);
    }
    // On a failed check the candidate is multiplied by SqrtFactor and tested once more; if that
    // also fails the input has no root and null is returned.
    FieldArithmetic.MultiplyModulo(array7, FieldElement8.SqrtFactor, array7);
    FieldArithmetic.SquareReduced(array7, array12);
    if (BigIntHelper.bekd(array, array12))
    {
      return new FieldElement8(array7);
    }
    return null;
  }
  public override bool Equals(object other)
  {
    return this.IsEqualTo(other as FieldElement8);
  }
  public override bool Equals2(FieldElement2 other)
  {
    return this.IsEqualTo((object)other as FieldElement8);
  }
  public bool IsEqualTo(FieldElement8 other)
  {
    // Reference equality short-circuits; otherwise equality compares limb arrays, and null never
    // equals an instance.
    if ((object)this == (object)other)
    {
      return true;
    }
    if (other == null)
    {
      return false;
    }
    return BigIntHelper.bekd(this.Limbs, other.Limbs);
  }
  public override int GetHashCode()
  {
    int num = FieldElement8.FieldPrime.GetHashCode();
    // Mixes the field prime's hash with a hash over the limbs so that equal values produce equal
    // hashes.
    return num ^ ByteUtil.mha(this.Limbs, 0, 7);
  }
}
