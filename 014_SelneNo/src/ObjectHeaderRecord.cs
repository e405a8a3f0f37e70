/// <summary>
/// Reads an hdlr block: a skipped word, a 32-bit signature, three skipped words and a title, then
/// skips to the block's end.
/// </summary>
internal sealed class ObjectHeaderRecord : FlaggedBlock
{
    public uint Signature;
    public string Title;

    public ObjectHeaderRecord(BitReader4 reader)
        : base(reader, BlockKind.hdlr)
    {
        ulong pos = reader.GetBitPosition();
        reader.ReadBits(32);
        Signature = (uint)reader.ReadBits(32);
        for (int i = 0; i < 3; i++)
        {
            reader.ReadBits(32);
        }
        Title = reader.ReadString();
        // Skips bytes until those read since pos reach size minus 12. With size 45 and a title
        // that takes 5 bytes, 25 bytes are read and 8 more are skipped.
        while (this.size - 12ul > (reader.GetBitPosition() - pos) / 8ul)
        {
            reader.ReadBits(8);
        }

    }

    public string Describe2()
    {
        return string.Format(StringTable.GetString(1523032133), this.type, Box2.FourCcToString(Signature));
    }
}
