/// <summary>
/// Plain holder for two byte fields, an unsigned length and an offset.
/// </summary>
internal sealed class EntryHeader
{
    public byte Major;
    public byte Minor;
    public uint Length;
    public int Offset;
}
