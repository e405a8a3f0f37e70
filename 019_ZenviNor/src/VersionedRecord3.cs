/// <summary>
/// Carries a GridBox key, two uint values named revision and timestamp, and a RegionData payload,
/// and compares by value over them. Equality needs the exact runtime type, a passing base IsSameAs
/// check and matching fields. The hash starts from the base hash and mixes in the four fields in
/// declaration order.
/// </summary>
internal sealed class VersionedRecord3 : StyleBase2
{
    private GridBox key;

    private uint revision;

    private uint timestamp;

    private RegionData payload;

    public GridBox GetKey()
    {
        GridBox result = key;
        return result;
    }

    public void SetKey(GridBox newValue)
    {
        this.key = newValue;
    }

    public uint GetRevision()
    {
        uint result = revision;
        return result;
    }

    public void SetRevision(uint newValue)
    {
        this.revision = newValue;
    }

    public uint GetTimestamp()
    {
        uint result = timestamp;
        return result;
    }

    public void SetTimestamp(uint newValue)
    {
        this.timestamp = newValue;
    }

    public RegionData GetPayload()
    {
        RegionData result = payload;
        return result;
    }

    public void SetPayload(RegionData newValue)
    {
        this.payload = newValue;
    }

    public override string ToString()
    {
        // Passes the base ToString result and then the four fields as the arguments of a resource
        // format string.
        return string.Format(ResourceStrings2.GetString(-923737536), base.ToString(), GetKey(), GetRevision(), GetTimestamp(), GetPayload());
    }

    protected bool EqualsCore(VersionedRecord3 other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }

        // The key and payload go through static object.Equals, so two nulls match but null against
        // non-null does not.
        return Equals(key, other.key) && revision == other.revision && timestamp == other.timestamp && Equals(payload, other.payload);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((VersionedRecord3)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ (key != null ? key.GetHashCode() : 0);
            // The uint is cast to int under unchecked, keeping its bits; with a base hash of 1 and
            // a null key the hash is 397, and revision 5 then gives 397 * 397 ^ 5 = 157609 ^ 5 =
            // 157612.
            hashCode = (hashCode * 397) ^ (int)revision;
            hashCode = (hashCode * 397) ^ (int)timestamp;
            hashCode = (hashCode * 397) ^ (payload != null ? payload.GetHashCode() : 0);
            return hashCode;
        }
    }
}
