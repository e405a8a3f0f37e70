/// <summary>
/// Holds one object handle on a record that the constructor sets up as EmfDeleteObject with
/// revision 12. Equality and the hash combine the base record's state with the handle.
/// </summary>
internal sealed class EmfObjectRecord :
    FileCacheKey
{
    private uint handle;

    internal EmfObjectRecord(EmfDocument document, uint objectHandle) : base(document)
    {
        SetBounds(EmfRecordType.EmfDeleteObject);
        SetRevision(12);
        handle = objectHandle;
    }

    internal uint GetHandle()
    {
        return handle;
    }

    internal void SetHandle(uint value)
    {
        handle = value;
    }

    public override string ToString()
       => string.Format(ResourceStrings2.GetString(-923737698), base.ToString(), GetHandle());

    /// <summary>
    /// Equals calls this only after confirming that both runtime types match exactly, so an
    /// instance of a subclass never equals an instance of this class.
    /// </summary>
    protected bool HandleEquals(EmfObjectRecord other)
    {
        return base.IsSameAs(other) && handle == other.handle;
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
        return HandleEquals((EmfObjectRecord)obj);
    }

    public override int GetHashCode()
    {
        // The base hash is multiplied by 397 before the handle is XOR-ed in, so the handle bits do
        // not simply cancel against the base hash.
        return (base.GetHashCode() * 397) ^ (int)handle;
    }
}
