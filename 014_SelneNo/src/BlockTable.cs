/// <summary>
/// Parses a table of blocks from a bit stream after the base constructor has run with BoxType.ipma.
/// It reads a 32-bit block count, then for each block an Id of 32 bits when the inherited
/// headerByte is at least 1 (otherwise 16) and an 8-bit entry count. Each entry then takes a 1-bit
/// flag plus a value of 15 bits when flagBits[0] is set (otherwise 7). For example, one block with
/// two entries and both switches off takes 32+16+8+2×(1+7)=72 bits. The parsed blocks go into the
/// blocks array and into a separate list copy held in cachedBlocks. BuildDescription joins entry
/// texts with a separator and drops the final two characters.
/// </summary>
internal sealed class BlockTable : FlaggedRecord
{
	public uint blockCount;

	public BlockRecord[] blocks;

	private global::System.Collections.Generic.List<BlockRecord> cachedBlocks;

	public BlockTable(BitStreamReader reader)
		: base(reader, BoxType.ipma)
	{
		blockCount = (uint)reader.ReadBits(32);
		global::System.Collections.Generic.List<BlockRecord> readBlocks = new global::System.Collections.Generic.List<BlockRecord>();
		for (uint i = 0; i < blockCount; i++)
		{
			BlockRecord block = new BlockRecord();
			block.Id = (uint)reader.ReadBits((headerByte >= 1) ? 32 : 16);
			block.EntryCount = (byte)reader.ReadBits(8);
			block.Entries = new SlotEntry[block.EntryCount];
			for (int j = 0; j < block.EntryCount; j++)
			{
				block.Entries[j] = new SlotEntry();
				block.Entries[j].Flag = reader.ReadBit();
				block.Entries[j].Value = (ushort)reader.ReadBits((!flagBits[0]) ? 7 : 15);
			}
			readBlocks.Add(block);
		}
		blocks = readBlocks.ToArray();
		SetCachedBlocks(new global::System.Collections.Generic.List<BlockRecord>(blocks));
	}

	public string Describe5()
	{
		return $"{BoxType}{StringDecoder.DecodeString(312671510)}{blockCount}";
	}

	public global::System.Collections.Generic.List<BlockRecord> GetCachedBlocks()
	{
		return cachedBlocks;
	}

	public void SetCachedBlocks(global::System.Collections.Generic.List<BlockRecord> value)
	{
		cachedBlocks = value;
	}

	internal sealed class SlotEntry
	{
		public bool Flag;

		public ushort Value;

		public string ToText()
		{
			return $"{(Flag ? 1 : 0)}{StringDecoder.DecodeString(312691584)}{Value}";
		}
	}

	internal sealed class BlockRecord
	{
		public uint Id;

		public byte EntryCount;

		public SlotEntry[] Entries;

		public string BuildDescription()
		{
			string text = string.Empty;
			foreach (SlotEntry entry in Entries)
			{
				text = text + entry.ToText() + StringDecoder.DecodeString(312690111);
			}
			string entriesText = (text.Length >= 2) ? text.Remove(text.Length - 2) : text;
			return $"{StringDecoder.DecodeString(312672231)}{Id}{StringDecoder.DecodeString(312671510)}{EntryCount}{StringDecoder.DecodeString(312672242)}{entriesText}";
		}
	}
}
