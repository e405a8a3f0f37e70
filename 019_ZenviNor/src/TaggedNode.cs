/// <summary>
/// Wraps an inner ChangeNotifier3 together with a RegionNodeKind tag. Equals and GetHashCode both
/// use exactly these two fields, with the inner node compared through object.Equals. GetKind adds 4
/// to the inner node's kind, so nested tagged nodes add up their kinds recursively.
/// </summary>
internal sealed class TaggedNode : ChangeNotifier3
{
    private ChangeNotifier3 inner;
    private RegionNodeKind tag;

    internal ChangeNotifier3 GetInner()
    {
        return this.inner;
    }

    internal void SetInner(ChangeNotifier3 value)
    {
        this.inner = value;
    }

    internal RegionNodeKind GetTag()
    {
        return this.tag;
    }

    internal void SetTag(RegionNodeKind value)
    {
        this.tag = value;
    }

    protected bool AreEqual(TaggedNode other)
    {
        return object.Equals(this.inner, other.inner) && this.tag == other.tag;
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
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.AreEqual((TaggedNode)obj);
    }

    public override int GetHashCode()
    {
        // A null inner node contributes 0, so the hash then depends on the tag alone.
        return (((this.inner != null) ? this.inner.GetHashCode() : 0) * 397) ^ (int)(uint)this.tag;
    }

    internal override int GetKind()
    {
        // For example, a tagged node wrapping another tagged node that has no inner node returns 4
        // + 4, which is 8.
        int kind = 4;
        if (this.inner != null)
        {
            kind += this.inner.GetKind();
        }
        return kind;
    }

    public override string ToString()
    {
        // The resource format string is filled with the inner node first and the tag second.
        return string.Format(ResourceStrings2.GetString(-923733097), this.inner, this.tag);
    }
}
