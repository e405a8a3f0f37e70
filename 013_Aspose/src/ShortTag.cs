/// <summary>
/// ShortTag class
/// </summary>
internal sealed class ShortTag : IntegerValue2
{
    public ShortTag(ushort value) : base(value)
    {
    }

    public ShortTag(TagId2 value) : base((ushort)value)
    {
    }

    /// <summary>
    /// Returns TagType.IFD8 for every instance, whichever constructor stored the ushort value.
    /// </summary>
    public override TagType Type()
    {
        return TagType.IFD8;
    }
}
