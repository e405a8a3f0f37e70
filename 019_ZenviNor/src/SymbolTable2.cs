/// <summary>
/// Reads a color table: an int32 level, a skipped int16, an int16 count, then that many int32
/// packed colors. The level is also the handle that HandleTable3 sets or reads.
/// </summary>
internal sealed class SymbolTable2 : IConfigurable
{
	private PackedColor3[] entries;

	private int level;

	internal void Read(ExtendedBinaryReader stream)
	{
		level = stream.ReadInt32();
		stream.ReadInt16();
		int count = stream.ReadInt16();
		entries = new PackedColor3[count];
		for (int i = 0; i < count; i++)
		{
			entries[i] = new PackedColor3(stream.ReadInt32());
		}
	}

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		level = value;
	}

	FontFamily IConfigurable.GetConfig()
	{
		return FontFamily.ColorTable;
	}

	internal PackedColor3[] GetEntries()
	{
		return entries;
	}
}
