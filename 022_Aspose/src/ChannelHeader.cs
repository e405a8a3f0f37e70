/// <summary>
/// Mutable struct grouping version, length, channel count, bit depth and reserved fields, plus a
/// private integer read and written only through GetValue and SetValue.
/// </summary>
internal struct ChannelHeader
{
    public ushort Version;
    public uint Length;
    public ushort Channels;
    public ushort BitDepth;
    public uint Reserved;
    private int value;

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }
}
