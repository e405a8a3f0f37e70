/// <summary>
/// Reads a composite entry in a fixed order: a header entry that seeds a SettingsSnapshot, a
/// 192-byte name block, three uint fields each preceded by 4 skipped bytes, a descriptor entry as
/// payload and a final 16-bit rank.
/// </summary>
internal sealed class NamedBlockReader : EntryReaderBase
{
    internal override RecordBase7
    ReadEntry
    (System.IO.BinaryReader reader)
    {
        SettingsSnapshot snapshot = new SettingsSnapshot((EntityRecord2)new HeaderRecordReader3().ReadEntry(reader));
        byte[] names = reader.ReadBytes(192);
        // The 128 bytes decode as 64 UTF-16 characters and the next 64 bytes as 32 characters,
        // with any trailing null characters kept in the strings.
        snapshot.SetPrimaryName(System.Text.Encoding.Unicode.GetString(names, 0, 128));
        snapshot.SetSecondaryName(System.Text.Encoding.Unicode.GetString(names, 128, 64));
        reader.BaseStream.Seek(4, System.IO.SeekOrigin.Current);
        snapshot.SetHeightUnits(reader.ReadUInt32());
        reader.BaseStream.Seek(4, System.IO.SeekOrigin.Current);
        snapshot.SetReservedA(reader.ReadUInt32());
        reader.BaseStream.Seek(4, System.IO.SeekOrigin.Current);
        snapshot.SetReservedC(reader.ReadUInt32());
        snapshot.SetPayload((ResourceSet)new DescriptorReader().ReadEntry(reader));
        snapshot.SetRank(reader.ReadInt16());
        return snapshot;
    }
}
