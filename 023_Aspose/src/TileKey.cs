/// <summary>
/// Extends a WrapperBase over a Record2 with a mutable TextAlignment handle that is part of its
/// identity. Equals needs the exact same runtime type, a true base.d comparison and an equal
/// handle. GetHashCode multiplies the base hash by 397 and XORs in the handle, so changing the
/// handle while the key sits in a hashed collection makes it unfindable.
/// </summary>
internal sealed class TileKey : WrapperBase
{
    private TextAlignment sourceHandle;

    internal TileKey(Record2 record)
        : base(record)
    {
    }

    internal TextAlignment GetSourceHandle()
    {
        return sourceHandle;
    }

    internal void SetSourceHandle(TextAlignment value)
    {
        sourceHandle = value;
    }

    public override string ToString()
    {
        return string.Format(
            ResourceCache.Lookup(596779922),
            base.ToString(),
            GetSourceHandle());
    }

    protected bool IsEqualTo(TileKey other)
    {
        return base.d((Record2)other) && sourceHandle == other.sourceHandle;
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
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((TileKey)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() * 397 ^ (int)sourceHandle;
    }
}
