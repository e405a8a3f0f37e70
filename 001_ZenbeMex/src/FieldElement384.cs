/// <summary>
/// Represents an element modulo Modulus as twelve 32-bit words (384 bits). Each arithmetic
/// operation allocates a fresh word array, lets FieldOps fill it, and wraps it in a new element.
/// Operands must also be FieldElement384, because every binary operation casts its argument.
/// </summary>
internal sealed class FieldElement384 : FieldElementBase
{
    /// <summary>
    /// The modulus is parsed from a hex string held in StringTable; valid elements lie in [0,
    /// Modulus).
    /// </summary>
    public static readonly BigNumber2 Modulus = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.cgza(1245976018)));

    protected internal readonly uint[] words;

    public FieldElement384(BigNumber2 b)
    {
        // A null value, a negative value, or a value at or above the modulus throws
        // ArgumentException.
        if (b == null || b.eugz() < 0 || b.CompareTo(FieldElement384.Modulus) >= 0)
            throw new global::System.ArgumentException(StringTable.cgza(1246138041), StringTable.cgza(1246137995));

        this.words = FieldOps.avon(b);
    }

    public FieldElement384()
    {
        this.words = ArrayOps.cefj(12);
    }

    /// <summary>
    /// Uses x as its words directly, without copying; the methods in this class always pass a
    /// freshly allocated array.
    /// </summary>
    protected internal FieldElement384(uint[] x)
    {
        this.words = x;
    }

    public override bool IsZero()
    {
        return ArrayOps.cefo(12, this.words);
    }

    public override bool IsMinusOne()
    {
        return ArrayOps.cefs(12, this.words);
    }

    public override bool IsOne()
    {
        return 1 == (int)ArrayOps.cefj(this.words, 0);
    }

    public override BigNumber2 ToBigInteger()
    {
        return ArrayOps.cefu(12, this.words);
    }

    public override string FieldName()
    {
        return StringTable.cgza(1246137984);
    }

    public override int BitLength()
    {
        return FieldElement384.Modulus.eugp();
    }

    public override IFieldElement Multiply(IFieldElement b)
    {
        uint[] z = ArrayOps.cefj(12);
        // The cast throws InvalidCastException if b is a different field element type.
        FieldOps.avon(this.words, ((FieldElement384)b).words, z);
        return new FieldElement384(z);
    }

    public override IFieldElement Square()
    {
        uint[] z = ArrayOps.cefj(12);
        FieldOps.avon(this.words, z);
        return new FieldElement384(z);
    }

    public override IFieldElement Subtract(IFieldElement b)
    {
        uint[] z = ArrayOps.cefj(12);
        FieldOps.avor(this.words, ((FieldElement384)b).words, z);
        return new FieldElement384(z);
    }

    public override IFieldElement Add(IFieldElement b)
    {
        uint[] z = ArrayOps.cefj(12);
        FieldOps.avop(this.words, ((FieldElement384)b).words, z);
        return new FieldElement384(z);
    }

    public override IFieldElement Divide(IFieldElement b)
    {
        uint[] z = ArrayOps.cefj(12);
        // Division is done by computing b's inverse into z and then multiplying it by this
        // element, reusing z as the output.
        FieldOps.avoq(((FieldElement384)b).words, z);
        FieldOps.avon(z, this.words, z);
        return new FieldElement384(z);
    }

    public override IFieldElement Invert()
    {
        uint[] z = ArrayOps.cefj(12);
        FieldOps.avoq(this.words, z);
        return new FieldElement384(z);
    }

    public override IFieldElement Cube()
    {
        uint[] z = ArrayOps.cefj(12);
        FieldOps.avos(this.words, z);
        return new FieldElement384(z);
    }

    public override IFieldElement Double()
    {
        uint[] z = ArrayOps.cefj(12);
        FieldOps.avop(this.words, z);
        return new FieldElement384(z);
    }

    public override IFieldElement SquareRoot()
    {
        uint[] x = this.words;
        // Values for which IsZero or IsMinusOne hold (the same cefo and cefs checks) are returned
        // as their own result.
        if (ArrayOps.cefo(12, x) || ArrayOps.cefs(12, x))
        {
            return this;
        }

        // v is a 24-word scratch buffer used by every step; x2, z, x3 and x4 hold intermediate
        // values that are overwritten as the chain proceeds, and i1 is just another name for z.
        uint[] v = ArrayOps.cefj(24);
        uint[] x2 = ArrayOps.cefj(12);
        uint[] z = ArrayOps.cefj(12);

        uint[] x3 = ArrayOps.cefj(12);

        uint[] x4 = ArrayOps.cefj(12);

        FieldOps.avoq(x, x2, v);
        FieldOps.avon(x2, x, x2, v);
        FieldOps.avon(x2, 2, z, v);
        FieldOps.avon(z, x2, z, v);
        FieldOps.avoq(z, z, v);
        FieldOps.avon(z, x, z, v);
        FieldOps.avon(z, 5, x3, v);

        FieldOps.avon(x3, z, x3, v);
        FieldOps.avon(x3, 5, x4, v);
        FieldOps.avon(x4, z, x4, v);
        FieldOps.avon(x4, 15, z, v);
        FieldOps.avon(z, x4, z, v);
        FieldOps.avon(z, 2, x3, v);
        FieldOps.avon(x2, x3, x2, v);
        FieldOps.avon(x3, 28, x3, v);
        FieldOps.avon(z, x3, z, v);
        FieldOps.avon(z, 60, x3, v);
        FieldOps.avon(x3, z, x3, v);

        uint[] i1 = z;
        FieldOps.avon(x3, 120, i1, v);
        FieldOps.avon(i1, x3, i1, v);
        FieldOps.avon(i1, 15, i1, v);
        FieldOps.avon(i1, x4, i1, v);
        FieldOps.avon(i1, 33, i1, v);
        FieldOps.avon(i1, x2, i1, v);
        FieldOps.avon(i1, 64, i1, v);
        FieldOps.avon(i1, x, i1, v);
        FieldOps.avon(i1, 30, x2, v);
        FieldOps.avoq(x2, z, v);

        // The last step derives z from the candidate in x2. Only if z equals the input is x2 a
        // root; otherwise none exists and null is returned.
        if (!ArrayOps.cefq(12, x, z))
            return null;

        return new FieldElement384(x2);
    }

    public override bool Equals(object other)
    {
        return this.IsEqualElement(other as FieldElement384);
    }

    public override bool IsEqualTo(IFieldElement other)
    {
        return this.IsEqualElement(other as FieldElement384);
    }

    public bool IsEqualElement(FieldElement384 other)
    {
        // The same reference is equal at once; a null argument, or one that the as casts turned
        // into null, compares unequal.
        if (this == other)
            return true;

        if (other == null)
            return false;

        return ArrayOps.cefq(12, this.words, other.words);
    }

    /// <summary>
    /// Mixes the modulus hash with a hash of all 12 words, so elements with equal words hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return FieldElement384.Modulus.GetHashCode() ^ ByteUtil.bxfu(this.words, 0, 12);
    }
}
