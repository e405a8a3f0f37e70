/// <summary>
/// Parses a colr box body by reading a 32-bit tag. Only when the tag equals one specific value does
/// it go on to read three 16-bit fields, a one-bit flag and seven padding bits; for any other tag
/// those fields stay zero. GetDescription shows the box type and the tag as a four-character code.
/// </summary>
internal sealed class ColorProfileBlock : Box2
{
    public uint Tag;
    public ushort Major;
    public ushort Minor;
    public ushort Revision;
    public bool IsPrimary;
    public ColorProfileBlock(BitReader4 reader, ulong size) : base(BlockKind.colr, size)
    {
        this.Tag = (uint)reader.ReadBits(32);
        if (this.Tag == 1852009592u)
        {
            this.Major = (ushort)reader.ReadBits(16);
            this.Minor = (ushort)reader.ReadBits(16);
            this.Revision = (ushort)reader.ReadBits(16);
            this.IsPrimary = reader.ReadBit();
            reader.SkipBits(7);
            return;
        }
    }
    public string GetDescription()
    {
        return string.Format(StringTable.GetString(1523032570), this.type, Box2.FourCcToString(this.Tag));
    }
}
