/// <summary>
/// A value record holding one Opacity reference. Equality needs the same runtime type, the base
/// IsSameAs check and an equal reference. The hash multiplies the base hash by 397 and XORs in the
/// reference cast to int, and ToString formats the base string together with the reference.
/// </summary>
internal sealed class ReferenceRecord3 : ValueBase3
{
    private Opacity reference;

    internal Opacity GetReference()
    {
        return this.reference;
    }

    internal void SetReference(Opacity iMode)
    {
        this.reference = iMode;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923737042), base.ToString(), this.GetReference());
    }

    protected bool IsSameReference(ReferenceRecord3 other)
    {
        if (base.IsSameAs(other))
        {
            return this.reference == other.reference;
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
        return this.IsSameReference((ReferenceRecord3)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() * 397 ^ (int)this.reference;
    }
}
