/// <summary>
/// Converts log palettes between their stored form and in-memory ARGB integers. The stored form is
/// an int16 version, an int16 entry count and 32-bit entries, and the low and third bytes of each
/// entry are swapped in each direction.
/// </summary>
internal sealed class EmfPaletteSerializer
{
	public static SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPalette ReadLogPalette(System.IO.BinaryReader reader)
	{
		SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPalette emfLogPalette = new SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPalette
		{
			Version = reader.ReadInt16()
		};
		short count = reader.ReadInt16();
		emfLogPalette.PaletteArgb32Entries = EmfPaletteSerializer.ReadArgbEntries(reader, count);
		return emfLogPalette;
	}
	public static void WriteLogPalette(System.IO.BinaryWriter writer, SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPalette palette)
	{
		writer.Write(palette.Version);
		writer.Write((short)palette.PaletteArgb32Entries.Length);
		EmfPaletteSerializer.WriteArgbEntries(writer, palette.PaletteArgb32Entries);
	}
	public static int[] ReadArgbEntries(System.IO.BinaryReader reader, int count)
	{
		int[] array = new int[count];
		int i = 0;
		while (i < count)
		{
			int num = reader.ReadInt32();
			// Swaps bytes 0 and 2 and forces alpha to 0xFF; for example, 0x00112233 becomes
			// 0xFF332211.
			array[i] = -16777216 | (num & 255) << 16 | num & 65280 | num >> 16 & 255;
			i++;
		}
		return array;
	}
	public static void WriteArgbEntries(System.IO.BinaryWriter writer, int[] entries)
	{
		for (int i = 0; i < entries.Length; i++)
		{
			int num = entries[i];
			// Reverses the swap and writes the top byte as zero, so alpha is dropped: 0xFF332211
			// writes 0x00112233.
			writer.Write((num & 255) << 16 | num & 65280 | num >> 16 & 255);
		}
	}
}
