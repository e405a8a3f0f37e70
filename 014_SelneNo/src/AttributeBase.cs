/// <summary>
/// Abstract record that forwards streamPos to RecordBase, stores an XF index returned unchanged by
/// GetSize3, and leaves Kind() to subclasses.
/// </summary>
internal abstract class AttributeBase : RecordBase
{
    protected int xfIndex;

    internal abstract string Kind();

    internal AttributeBase(long streamPos, int xfIndex) : base(streamPos)
    {
        this.xfIndex = xfIndex;
    }

    /// <summary>
    /// xf index
    /// </summary>
    public int GetSize3()
    {
        return this.xfIndex;
    }
}
