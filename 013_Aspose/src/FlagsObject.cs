/// <summary>
/// Adds a 32-bit flags word to an item, and the flags take part in equality and hashing. Equals
/// accepts only an object of exactly the same runtime type, and then needs both the base comparison
/// and equal flags. The hash is the base hash times 397, XORed with the flags. ToString formats the
/// base text and the flags through a string-table format.
/// </summary>
internal sealed class FlagsObject : ItemBase
{
    private uint flags;

    internal FlagsObject(FileHeader3 process)
        : base(process)
    {
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint flags)
    {
        this.flags = flags;
    }

    public override string ToString()
    {
        return string.Format(StringTable.d(2013526046), base.ToString(), this.GetFlags());
    }

    protected bool IsEqualTo(FlagsObject other)
    {
        return base.d((FileHeader3)other) && flags == other.flags;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if ((object)this == obj)
            return true;
        if (obj.GetType() != GetType())
            return false;
        return this.IsEqualTo((FlagsObject)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() * 397 ^ (int)flags;
    }
}
