/// <summary>
/// Holds a header's public fields plus a private position reached only through its getter and
/// setter.
/// </summary>
internal struct ImageHeaderRecord
{
    public ushort Kind;
    public uint Length;
    public ushort Flags;
    public ushort Reserved;
    public uint Checksum;
    int position;

    public readonly int GetPosition() => this.position;

    public void SetPosition(int position) => this.position = position;
}
