/// <summary>
/// Reads entryCount width-and-offset pairs from a big-endian reader, then glyphCount minus
/// entryCount further signed offsets, clamping negative counts to zero. GetEntry serves indexes
/// past the pairs from those extra offsets, reusing the last pair's atkp.
/// </summary>
internal sealed class GlyphTable
{
	internal readonly GlyphEntry[] Entries;

	internal readonly short[] Deltas;

	internal GlyphTable(BigEndianReader reader, int entryCount, int glyphCount)
	{
		Entries = new GlyphEntry[System.Math.Max(0, entryCount)];
		for (int i = 0; i < Entries.Length; i++)
		{
			ushort width = reader.uze();
			short offset = reader.uzd();
			Entries[i] = new GlyphEntry(width, offset);
		}
		int num = glyphCount - Entries.Length;
		Deltas = new short[System.Math.Max(0, num)];
		for (int j = 0; j < Deltas.Length; j++)
		{
			Deltas[j] = reader.uzd();
		}
	}

	internal GlyphEntry GetEntry(int index)
	{
		if (index >= 0 && index < Entries.Length)
		{
			return Entries[index];
		}
		if (Entries.Length == 0)
		{
			if (index >= 0 && index < Deltas.Length)
			{
				return new GlyphEntry(0, Deltas[index]);
			}
			return new GlyphEntry(0, 0);
		}
		GlyphEntry last = Entries[Entries.Length - 1];
		if (index < 0)
		{
			return new GlyphEntry(last.atkp, 0);
		}
		// Example: 3 entries and 5 glyphs give 2 deltas; index 4 returns the last atkp with
		// Deltas[1], and index 6 returns the last atkp with 0.
		if (index - Entries.Length < Deltas.Length)
		{
			short offset = Deltas[index - Entries.Length];
			return new GlyphEntry(last.atkp, offset);
		}
		return new GlyphEntry(last.atkp, 0);
	}
}
