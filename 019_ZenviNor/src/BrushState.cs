/// <summary>
/// Holds a brush's id, version, stride and packed-colour entries, with value equality built on top
/// of the base class's own comparison and hash.
/// </summary>
internal sealed class BrushState : KeyBase2
{
    private uint id;
    private uint version;
    private uint stride;
    private PackedColor[] entries;

    internal uint GetId()
    {
        return id;
    }

    internal void SetId(uint value)
    {
        id = value;
    }

    internal uint GetVersion()
    {
        return version;
    }

    internal void SetVersion(uint value)
    {
        version = value;
    }

    internal uint GetStride()
    {
        return stride;
    }

    internal void SetStride(uint value)
    {
        stride = value;
    }

    internal PackedColor[] GetEntries()
    {
        return entries;
    }

    internal void SetEntries(PackedColor[] value)
    {
        entries = value;
    }

    protected bool IsEqualTo(BrushState other)
    {
        // Checks run in a fixed order: base-class state, then id, then version and stride, and
        // only then the entries element by element. A mismatch in a cheaper field ends the check
        // before the array is walked.
        if (!IsSameAs(other))
        {
            return false;
        }

        if (id != other.id)
        {
            return false;
        }

        if (version == other.version && stride == other.stride)
        {
            return TextLayout2.ArraysEqual<PackedColor>(entries, other.entries);
        }

        return false;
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

        // Requires exactly the same runtime type, so an instance of any other KeyBase2 type is
        // never equal, even when the shared fields match.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((BrushState)obj);
    }

    /// <summary>
    /// Each field is mixed in with multiplier 397. The entries are hashed element by element, so
    /// equal states with different but equal arrays hash the same.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = base.GetHashCode() * 397;
        // Casting a uint above int.MaxValue wraps to a negative int. The multiplications also wrap
        // in the default unchecked context, so overflow here never throws.
        hash = (hash ^ (int)id) * 397;
        hash = ((hash ^ (int)version) * 397 ^ (int)stride) * 397;
        int entriesHash = ArrayHelper.GetArrayHashCode(entries);
        return hash ^ entriesHash;
    }
}
