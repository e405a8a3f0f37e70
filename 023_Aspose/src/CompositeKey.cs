/// <summary>
/// Key built from a CustomLineCapEntry part and a uint tag, compared by value so that two instances
/// with equal parts match in hash-based lookups. Equals first rejects null or a different runtime
/// type, then compares both parts. The byte size counts four bytes for the tag plus the part's own
/// size.
/// </summary>
internal sealed class CompositeKey : mUE
{
    private CustomLineCapEntry keyPart;
    private uint tag;

    public CompositeKey()
    {
    }

    internal CustomLineCapEntry GetKeyPart()
    {
        return this.keyPart;
    }

    internal void SetKeyPart(CustomLineCapEntry value)
    {
        this.keyPart = value;
    }

    internal uint GetTag()
    {
        return this.tag;
    }

    internal void SetTag(uint value)
    {
        this.tag = value;
    }

    protected bool IsEqualTo(CompositeKey other)
    {
        return object.Equals(this.keyPart, other.keyPart) && this.tag == other.tag;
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

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((CompositeKey)obj);
    }

    public override int GetHashCode()
    {
        // The part's hash is multiplied by 397 and then XORed with the tag, and a null part counts
        // as 0; for example, part hash 1 and tag 2 give 397 ^ 2 = 399.
        return (this.keyPart != null ? this.keyPart.GetHashCode() : 0) * 397 ^ (int)this.tag;
    }

    internal override int GetByteSize()
    {
        // Unlike Equals and GetHashCode, this needs keyPart to be set and throws
        // NullReferenceException when it is null.
        return 4 + this.keyPart.GetSize();
    }
}
