/// <summary>
/// Holds a fixed-point number packed into an int with four fraction bits. An arithmetic shift right
/// by 4 gives the integer part, and the low four bits count sixteenths. The float in t is
/// recomputed whenever a part is set. For example 53 (0x35) gives integer 3, fraction 5 and 3.3125,
/// while −1 gives integer −1, fraction 15 and −0.0625. Setting one part alone updates t but leaves
/// packedValue as it was. Equality needs the same runtime type and equal packed, integer and
/// fraction fields, and the hash folds these three fields with 397.
/// </summary>
internal sealed class PackedFraction : AffineTransform2
{
    private int packedValue;
    private int integerPart;
    private int fractionPart;
    private float t;

    internal PackedFraction(int ggn)
    {
        this.SetPackedValue(ggn);
    }

    internal int GetPackedValue()
    {
        return packedValue;
    }

    internal void SetPackedValue(int packedValue)
    {
        this.packedValue = packedValue;
        integerPart = this.packedValue >> 4;
        fractionPart = this.packedValue & 15;
        this.t = (float)(integerPart + fractionPart / 16.0);
    }

    internal int GetIntegerPart()
    {
        return integerPart;
    }

    internal void SetIntegerPart(int integerPart)
    {
        this.integerPart = integerPart;
        this.t = (float)(this.integerPart + fractionPart / 16.0);
    }

    internal int GetFractionPart()
    {
        return fractionPart;
    }

    internal void SetFractionPart(int fractionPart)
    {
        this.fractionPart = fractionPart;
        this.t = (float)(integerPart + this.fractionPart / 16.0);
    }

    internal float ToFloat()
    {
        return this.t;
    }

    protected bool IsEqualTo(PackedFraction cq)
    {
        return packedValue == cq.packedValue && integerPart == cq.integerPart && fractionPart == cq.fractionPart;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if ((object)this == obj)
            return true;
        if (obj.GetType() != GetType())
            return false;
        return this.IsEqualTo((PackedFraction)obj);
    }

    public override int GetHashCode()
    {
        int hashCode = packedValue;

        hashCode = (hashCode * 397) ^ integerPart;
        hashCode = (hashCode * 397) ^ fractionPart;

        return hashCode;
    }
}
