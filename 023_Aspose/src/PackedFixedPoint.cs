/*
 * Holds a fixed-point number packed into an int with four fraction bits. The integer part is the
 * packed value shifted right by 4, the fraction is its low four bits, and the float value is
 * integer plus fraction/16. Setting either part alone updates the float but leaves the packed int
 * unchanged.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

internal sealed class PackedFixedPoint : Record2
{
    private int packedValue;
    private int integerPart;
    private int fractionPart;
    private float fixedValue;

    internal PackedFixedPoint(int packedValue)
    {
        this.SetPackedValue(packedValue);
    }

    internal int GetPackedValue()
    {
        return this.packedValue;
    }

    /// <summary>
    /// The shift is arithmetic, so 37 gives integer 2, fraction 5 and value 2.3125. For -1 it gives
    /// integer -1, fraction 15 and value -1 + 15/16 = -0.0625.
    /// </summary>
    internal void SetPackedValue(int value)
    {
        this.packedValue = value;
        this.integerPart = this.packedValue >> 4;
        this.fractionPart = (this.packedValue & 15);
        this.fixedValue = (float)(this.integerPart + this.fractionPart / 16.0);
    }

    internal int GetIntegerPart()
    {
        return this.integerPart;
    }

    internal void SetIntegerPart(int value)
    {
        this.integerPart = value;
        this.fixedValue = (float)(this.integerPart + this.fractionPart / 16.0);
    }

    internal int GetFractionPart()
    {
        return this.fractionPart;
    }

    /// <summary>
    /// No masking is applied, so a fraction of 20 adds 1.25 to the value instead of wrapping.
    /// </summary>
    internal void SetFractionPart(int value)
    {
        this.fractionPart = value;
        this.fixedValue = (float)(this.integerPart + this.fractionPart / 16.0);
    }

    internal float GetFixedValue()
    {
        return this.fixedValue;
    }

    /// <summary>
    /// Compares the packed int and both parts but not the float, which follows from the parts.
    /// </summary>
    protected bool EqualsFields(PackedFixedPoint other)
    {
        return ((this.packedValue == other.packedValue) && (this.integerPart == other.integerPart)) && (this.fractionPart == other.fractionPart);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.EqualsFields((PackedFixedPoint)obj);
    }

    public override int GetHashCode()
    {
        return (((this.packedValue * 397) ^ this.integerPart) * 397) ^ this.fractionPart;
    }
}
