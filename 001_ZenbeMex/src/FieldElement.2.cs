/// <summary>
/// Field-element arithmetic whose subclasses supply the number, bit length and core operations,
/// while the virtual helpers here are composed from them. Equality, hashing, hex text and byte
/// output all go through GetNumber, so elements of different subclasses that hold the same number
/// compare equal and hash alike. ToBytes and CopyTo pad the number to GetByteLength bytes, so all
/// elements of one bit length serialize to the same width.
/// </summary>
internal abstract class FieldElement
{
    public abstract BigNumber GetNumber();

    public abstract string ToHexText();

    public abstract int GetBitLength();

    public abstract FieldElement Add(FieldElement other);

    public abstract FieldElement Negate();

    public abstract FieldElement Subtract(FieldElement other);

    public abstract FieldElement Multiply(FieldElement other);

    public abstract FieldElement Divide(FieldElement other);

    public abstract FieldElement Square();

    public abstract FieldElement Increment();

    public abstract FieldElement Invert();

    public abstract FieldElement Halve();

    protected FieldElement()
    {
    }

    public virtual int GetSign()
    {
        return this.GetNumber().GetBitLength();
    }

    /// <summary>
    /// GetSign returns the bit length, so this holds when the number has exactly one significant
    /// bit, which for a non-negative number means the value 1.
    /// </summary>
    public virtual bool IsOne()
    {
        return this.GetSign() == 1;
    }

    public virtual bool IsZero()
    {
        return this.GetNumber().GetSignum() == 0;
    }

    /// <summary>
    /// Computes this × factor minus left × right.
    /// </summary>
    public virtual FieldElement MultiplyAndAdd(FieldElement factor, FieldElement left, FieldElement right)
    {
        return this.Multiply(factor).Subtract(left.Multiply(right));
    }

    /// <summary>
    /// Computes this × factor plus left × right.
    /// </summary>
    public virtual FieldElement MultiplyAndSubtract(FieldElement factor, FieldElement left, FieldElement right)
    {
        return this.Multiply(factor).Add(left.Multiply(right));
    }

    /// <summary>
    /// Applies Increment to this once, then subtracts left × right.
    /// </summary>
    public virtual FieldElement AddScaled(FieldElement left, FieldElement right)
    {
        return this.Increment().Subtract(left.Multiply(right));
    }

    public virtual FieldElement SubtractScaled(FieldElement left, FieldElement right)
    {
        return this.Increment().Add(left.Multiply(right));
    }

    /// <summary>
    /// Applies Increment count times in a row, and a count of zero or less returns this unchanged.
    /// </summary>
    public virtual FieldElement Power(int count)
    {
        FieldElement result = this;
        for (int index = 0; index < count; ++index)
            result = result.Increment();
        return result;
    }

    public virtual bool IsEven()
    {
        return this.GetNumber().TestBit(0);
    }

    public override bool Equals(object obj)
    {
        return this.EqualsValue(obj as FieldElement);
    }

    public virtual bool EqualsValue(FieldElement other)
    {
        if (this == other)
            return true;
        if (other == null)
            return false;
        return this.GetNumber().Equals(other.GetNumber());
    }

    public override int GetHashCode()
    {
        return this.GetNumber().GetHashCode();
    }

    public override string ToString()
    {
        return this.GetNumber().ToString(16);
    }

    public virtual byte[] ToBytes()
    {
        return BigIntegerHelpers.ToByteArrayPadded(this.GetByteLength(), this.GetNumber());
    }

    /// <summary>
    /// Rounds the bit length up to whole bytes: 255 or 256 bits give 32 bytes, 257 bits give 33.
    /// </summary>
    public virtual int GetByteLength()
    {
        return (this.GetBitLength() + 7) / 8;
    }

    public virtual void CopyTo(byte[] buffer, int offset)
    {
        BigIntegerHelpers.WriteBytesPadded(this.GetNumber(), buffer, offset, this.GetByteLength());
    }
}
