/// <summary>
/// Abstract record that hands a hash code to DwfRecordBase and keeps a name fixed at construction.
/// </summary>
internal abstract class NamedBlock : DwfRecordBase
{
    protected readonly string Name;

    internal NamedBlock(long hashCode, string name)
        : base(hashCode)
    {
        this.Name = name;
    }

    /// <summary>
    /// Returns the name.
    /// </summary>
    public string GetName()
    {
        return this.Name;
    }
}
