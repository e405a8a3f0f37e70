/// <summary>
/// Pairs a line-cap record reference with an unsigned index and gives the pair value equality.
/// Equals requires the exact same runtime type and then compares both fields, treating two null
/// references as equal. The hash multiplies the reference hash by 397 and XORs in the index: hash
/// 10 and index 3 give 3970 ^ 3 = 3969. GetKind adds 4 to the reference's kind, so it needs a
/// non-null reference.
/// </summary>
internal sealed class ReferenceUintKey : ChangeNotifier3
{
    private LineCapRecord reference;
    private uint index;

    internal LineCapRecord GetReference()
    {
        return this.reference;
    }

    internal void SetReference(LineCapRecord reference)
    {
        this.reference = reference;
    }

    internal uint GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(uint index)
    {
        this.index = index;
    }

    protected bool AreEqualTo(ReferenceUintKey other)
    {
        if (!object.Equals(this.reference, other.reference))
        {
            return false;
        }

        return this.index == other.index;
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

        return this.AreEqualTo((ReferenceUintKey)obj);
    }

    public override int GetHashCode()
    {
        int num = ((reference != null) ? reference.GetHashCode() : 0);
        return (num * 397) ^ (int)index;
    }

    internal override int GetKind()
    {
        return 4 + reference.GetKind();
    }
}
