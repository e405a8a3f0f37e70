/// <summary>
/// Represents a clip-rectangle record whose combine mode is kept in the upper nibble of the
/// inherited flags, next to a rectangle region. Two records are equal only when they have the same
/// runtime type, the base AreEqual check passes and object.Equals matches the regions. The hash
/// xors the base hash times 397 with the region hash, using 0 for a null region. The body size is
/// taken from the region's GetKind value.
/// </summary>
internal sealed class EmfPlusClipRectRecord : ControlWordBase
{
    private FloatRect3 region;

    internal EmfPlusClipRectRecord()
    {
        SetTag(EmfPlusRecordType.EmfPlusSetClipRect);
    }

    internal CombineMode GetFlags()
    {
        return (CombineMode)GetUpperNibble();
    }

    internal void SetFlags(CombineMode mode)
    {
        SetUpperNibble((byte)mode);
    }

    internal FloatRect3 GetRegion()
    {
        return region;
    }

    internal void SetRegion(FloatRect3 value)
    {
        region = value;
    }

    protected bool IsEqualTo(EmfPlusClipRectRecord other)
    {
        if (!AreEqual(other)) {
            return false;
        }

        return object.Equals(region, other.region);
    }

    public override bool Equals(object obj)
    {
        if (obj == null) {
            return false;
        }

        if ((object)this == obj) {
            return true;
        }

        if (obj.GetType() != GetType()) {
            return false;
        }

        return IsEqualTo((EmfPlusClipRectRecord)obj);
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode() * 397;
        int regionHash = region != null ? region.GetHashCode() : 0;
        return hash ^ regionHash;
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-922808902);
        return string.Format(format, base.ToString(), region, GetFlags());
    }

    internal override int GetBodySize()
    {
        return region.GetKind();
    }
}
