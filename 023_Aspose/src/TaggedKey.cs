/// <summary>
/// Wraps a Record2 with an extra Payload tag and makes equality and hashing depend on both the base
/// comparison and the tag.
/// </summary>
internal sealed class TaggedKey : WrapperBase
{
    private Payload tag;

    internal TaggedKey(Record2 record)
        : base(record)
    {
    }

    internal Payload GetTag()
    {
        return this.tag;
    }

    internal void SetTag(Payload value)
    {
        this.tag = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceCache.Lookup(596779778), base.ToString(), this.GetTag());
    }

    protected bool IsEqualTo(TaggedKey other)
    {
        return base.d(other) && this.tag == other.tag;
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
        // An object of a different runtime type never compares equal.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.IsEqualTo((TaggedKey)obj);
    }

    public override int GetHashCode()
    {
        // The tag is cast to ushort and XORed with the base hash multiplied by 397, so keys with
        // equal bases and equal tags hash alike.
        return base.GetHashCode() * 397 ^ (ushort) this.tag;
    }
}
