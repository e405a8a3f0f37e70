/// <summary>
/// An EMF select-object record that carries one object index; the constructor sets the record type
/// to EmfSelectObject and the revision to 12 through the base setters. Two records are equal only
/// when they have the same runtime type, pass the base IsSameAs check and hold the same index. The
/// hash mixes the base hash with the index.
/// </summary>
internal sealed class EmfSelectObjectRecord : FileCacheKey
{
    private uint objectIndex;

    internal EmfSelectObjectRecord(EmfDocument clipRgn, uint iMode) : base(clipRgn)
    {
        this.SetBounds(EmfRecordType.EmfSelectObject);
        this.SetRevision(12);
        this.objectIndex = iMode;
    }

    internal uint GetObjectIndex()
    {
        return this.objectIndex;
    }

    internal void SetObjectIndex(uint iMode)
    {
        this.objectIndex = iMode;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923736976), base.ToString(), this.objectIndex);
    }

    protected bool IsSameObject(EmfSelectObjectRecord other)
    {
        if (base.IsSameAs(other))
        {
            return this.objectIndex == other.objectIndex;
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return this.IsSameObject((EmfSelectObjectRecord)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() * 397 ^ (int)this.objectIndex;
    }
}
