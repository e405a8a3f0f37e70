/// <summary>
/// SpaceCharacterSet builds one shared ChangeList in its static constructor and passes it to
/// EncodingBase for every instance. FieldElement7 keeps a value as a readonly uint array. Its
/// public BigNumber constructor accepts only values from 0 up to, but not including, FieldOrder.
/// Every arithmetic method except Halve writes into a fresh array from Ops.dinx() and returns a new
/// instance.
/// </summary>
internal sealed class SpaceCharacterSet : EncodingBase
{
    private static readonly ChangeList spaceMap;

    public SpaceCharacterSet() : base(spaceMap)
    {
    }

    static SpaceCharacterSet()
    {
        spaceMap = new ChangeList();
        // Pairs the eleven code points 8192 to 8202, which are the Unicode fixed-width space
        // characters U+2000 to U+200A, with 32, the ordinary space U+0020.
        spaceMap.Set(8192, 32);
        spaceMap.Set(8193, 32);
        spaceMap.Set(8194, 32);
        spaceMap.Set(8195, 32);
        spaceMap.Set(8196, 32);
        spaceMap.Set(8197, 32);
        spaceMap.Set(8198, 32);
        spaceMap.Set(8199, 32);
        spaceMap.Set(8200, 32);
        spaceMap.Set(8201, 32);
        spaceMap.Set(8202, 32);
    }
}

internal sealed class FieldElement7 : SimpleObjectBase
{
    public static readonly BigNumber FieldOrder = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077946534)));

    protected internal readonly uint[] limbs;

    public FieldElement7(BigNumber value)
    {
        if (value == null || value.axjm() < 0 || value.CompareTo(FieldOrder) >= 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077773054), StringTable2.Lookup(-2077772964));
        }
        limbs = Arith.etvx(value);
    }

    public FieldElement7()
    {
        limbs = Ops.dinx();
    }

    /// <summary>
    /// Stores the passed array itself without a range check, so later writes to that array show
    /// through this element.
    /// </summary>
    protected internal FieldElement7(uint[] limbs)
    {
        this.limbs = limbs;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsZero()
    {
        return Ops.diny(limbs);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsOne()
    {
        return Ops.dinx(limbs);
    }

    public override bool IsEven()
    {
        return Ops.dinx(limbs, 0) == 1u;
    }

    public override BigNumber GetNumber()
    {
        return Ops.dinz(limbs);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string ToHexText()
    {
        return StringTable2.Lookup(-2077772983);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetBitLength()
    {
        // Comes from FieldOrder, so every element reports the same length whatever its value.
        return FieldOrder.axjc();
    }

    public override FieldElement Add(FieldElement other)
    {
        uint[] result = Ops.dinx();

        // The cast makes any other FieldElement subtype throw InvalidCastException; the same holds
        // for Subtract, Multiply and Divide.
        Arith.etvx(limbs, ((FieldElement7)other).limbs, result);
        return new FieldElement7(result);
    }

    public override FieldElement Negate()
    {
        uint[] result = Ops.dinx();

        Arith.etvx(limbs, result);
        return new FieldElement7(result);
    }

    public override FieldElement Subtract(FieldElement other)
    {
        uint[] result = Ops.dinx();

        Arith.etwb(limbs, ((FieldElement7)other).limbs, result);
        return new FieldElement7(result);
    }

    public override FieldElement Multiply(FieldElement other)
    {
        uint[] result = Ops.dinx();

        Arith.etvz(limbs, ((FieldElement7)other).limbs, result);
        return new FieldElement7(result);
    }

    public override FieldElement Divide(FieldElement other)
    {
        uint[] result = Ops.dinx();

        // Applies the call that Invert uses to the divisor, then combines the result with this
        // value through the call that Multiply uses, reusing one buffer.
        Arith.etvz(((FieldElement7)other).limbs, result);
        Arith.etvz(result, limbs, result);
        return new FieldElement7(result);
    }

    public override FieldElement Square()
    {
        uint[] result = Ops.dinx();

        Arith.etwa(limbs, result);
        return new FieldElement7(result);
    }

    public override FieldElement Increment()
    {
        uint[] result = Ops.dinx();

        Arith.etwc(limbs, result);
        return new FieldElement7(result);
    }

    public override FieldElement Invert()
    {
        uint[] result = Ops.dinx();

        Arith.etvz(limbs, result);
        return new FieldElement7(result);
    }

    public override FieldElement Halve()
    {
        uint[] t1;
        uint[] t2;
        uint[] value = limbs;

        // Zero and one, as IsZero and IsOne test them, come back unchanged.
        if (Ops.diny(value) || Ops.dinx(value))
        {
            return this;
        }
        t1 = Ops.dinx();
        Arith.etwc(value, t1);
        Arith.etvz(t1, value, t1);
        uint[] t3 = Ops.dinx();
        Arith.etvx(t1, 2, t3);
        Arith.etvz(t3, t1, t3);
        uint[] t4 = Ops.dinx();
        Arith.etvx(t3, 4, t4);
        Arith.etvz(t4, t3, t4);
        // Buffers are reused through aliasing, so only three arrays are allocated. Each
        // reassignment overwrites the earlier contents, so the call order and the fixed integer
        // arguments cannot be changed independently.
        t2 = t3;
        Arith.etvx(t4, 2, t2);
        Arith.etvz(t2, t1, t2);
        uint[] t5;
        uint[] t6 = t1;

        Arith.etvx(t2, 10, t6);
        Arith.etvz(t6, t2, t6);
        t5 = t4;
        Arith.etvx(t6, 10, t5);
        Arith.etvz(t5, t2, t5);
        uint[] t7 = t2;

        Arith.etwc(t5, t7);
        Arith.etvz(t7, value, t7);
        uint[] root = t7;

        Arith.etvx(root, 95, root);
        uint[] check = t5;

        Arith.etwc(root, check);
        // Returns null when the value derived from root by Arith.etwc differs from the input, so
        // callers must handle null.
        if (!Ops.dioa(value, check))
        {
            return null;
        }
        return new FieldElement7(root);
    }

    public override bool Equals(object other)
    {
        return EqualsElement(other as FieldElement7);
    }

    public override bool EqualsValue(FieldElement other)
    {
        return EqualsElement(other as FieldElement7);
    }

    public bool EqualsElement(FieldElement7 other)
    {
        // Checks reference equality first, then null, then compares limbs. Equals with an object
        // that is not a FieldElement7 arrives here as null and gives false.
        if (this == other)
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }
        return Ops.dioa(limbs, other.limbs);
    }

    public override int GetHashCode()
    {
        return FieldOrder.GetHashCode() ^ ByteArrayHelper.achx(limbs, 0, 4);
    }
}
