internal sealed class ReferenceWrapper : IntegerValue
{
    public ReferenceWrapper(BigNumber2 affectedNodeRange)
        : base(affectedNodeRange)
    {
    }

    /// <summary>
    /// Current range.
    /// </summary>
    public BigNumber2 GetInner()
    {
        return dbxj();
    }

    /// <summary>
    /// Converts the value of this instance to its equivalent string representation.
    /// </summary>
    public override string ToString()
    {
        // A null inner value yields just the prefix.
        return string.Concat(StringTable.cgza(1246091018), GetInner()?.ToString());
    }
}
