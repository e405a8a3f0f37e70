/// <summary>
/// Reads one index after the flagged header: 16 bits wide when headerFlags is 0, otherwise 32.
/// </summary>
internal sealed class IndexedRecord : FlaggedBlock
{
	public uint index;

	public IndexedRecord(BitReader4 reader, ulong size)
		: base(reader, BlockKind.pitm, size)
	{
		index = (uint)reader.ReadBits((headerFlags == 0) ? 16 : 32);
	}

	public string GetIndexText()
	{
		return string.Format(StringTable.GetString(1523032982), type, index);
	}
}
