/// <summary>
/// Record holding one object index, with value equality over the base record fields plus that
/// index. One constructor wraps an existing Record2; the other builds a new select-object record of
/// fixed size 12 in a context.
/// </summary>
internal sealed class EmfSelectObjectRecord : Record2
{
    private uint objectIndex;

    internal EmfSelectObjectRecord(Record2 record) : base(record)
    {
    }

    internal EmfSelectObjectRecord(EmfContext context, uint objectIndex) : base(context)
    {
        base.SetRecordType(EmfRecordType.EmfSelectObject);
        base.SetSize(12);
        this.objectIndex = objectIndex;
    }

    internal uint GetObjectIndex()
    {
        return objectIndex;
    }

    internal void SetObjectIndex(uint value)
    {
        objectIndex = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceCache.Lookup(596779026), base.ToString(), objectIndex);
    }

    protected bool IsSameRecord(EmfSelectObjectRecord other)
    {
        return base.IsSameRecord(other) && objectIndex == other.objectIndex;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        // Requires an exact runtime type match, so an object of a different record type is never
        // equal even when its fields match.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return this.IsSameRecord((EmfSelectObjectRecord)obj);
    }

    public override int GetHashCode()
    {
        // Mixes the same two parts that Equals compares, so records that are equal get the same
        // hash.
        return base.GetHashCode() * 397 ^ (int)objectIndex;
    }
}
