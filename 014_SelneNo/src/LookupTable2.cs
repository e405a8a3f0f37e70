/// <summary>
/// Reads a table at offset cjbp: it skips a leading UInt16, keeps a flags UInt16, then reads as
/// many UInt16 entries as the following count gives. GetEntries returns a fresh array copy on each
/// call.
/// </summary>
internal sealed class LookupTable2 : TaggedRecord
{
	private ushort flags;

	private System.Collections.Generic.List<ushort> entries;

	public ushort GetFlags()
	{
		return flags;
	}

	public ushort[] GetEntries()
	{
		return entries.ToArray();
	}

	internal LookupTable2(long offset, string tag)
		: base(offset, tag)
	{
		entries = new System.Collections.Generic.List<ushort>();
	}

	internal override void Read(BinaryStreamReader reader)
	{
		reader.Seek(cjbp);
		reader.ReadUInt16();
		flags = reader.ReadUInt16();
		ushort num = reader.ReadUInt16();
		entries.Capacity = num;
		for (int i = 0; i < num; i++)
		{
			entries.Add(reader.ReadUInt16());
		}
	}
}
