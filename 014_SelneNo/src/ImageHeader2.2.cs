/// <summary>
/// Plain holder for version, flags, count and an entry array.
/// </summary>
internal sealed class ImageHeader2 : InstanceState
{
    public byte Version;
    public byte Flags;
    public short Count;
    public BoxEntry[] Entries;

    public ImageHeader2(InstanceState state) : base(state)
    {
    }
}
