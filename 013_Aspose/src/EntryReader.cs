/// <summary>
/// Reads one entry from a binary stream: four unsigned 32-bit fields, a nested value read by a CUq,
/// and three signed 32-bit fields, each passed to the entry in read order.
/// </summary>
internal sealed class EntryReader : DirectoryReaderBase
{
    public EntryReader()
    {
    }

    internal override ShallowCopyable EUqiFd(System.IO.BinaryReader reader)
    {
        long start = reader.BaseStream.Position - 8L;
        NU5 entry = new NU5();
        entry.d(reader.ReadUInt32());
        entry.v(reader.ReadUInt32());
        entry.d((iUZ)(int)reader.ReadUInt32());
        entry.d((AUZ)(int)reader.ReadUInt32());
        entry.d((bU5)(object)new CUq().EUqiFd(reader));
        entry.d(reader.ReadInt32());
        entry.v(reader.ReadInt32());
        entry.c(reader.ReadInt32());
        // start lies 8 bytes before the entry position, so the text length counts those 8 bytes
        // plus every field just read.
        int consumed = (int)(reader.BaseStream.Position - start);
        if (consumed > 0)
        {
            byte[] textBytes = reader.ReadBytes(consumed);
            entry.d(System.Text.Encoding.Unicode.GetString(textBytes));
        }
        return entry;
    }
}
