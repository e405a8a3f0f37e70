/*
 * Reads and writes an EMF+ palette as an int32 style-flags field, an int32 entry count, then that
 * many int32 ARGB entries. Reading checks the count before allocating, and writing emits the array
 * length as the count so the two stay in step.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class EmfPlusPaletteSerializer
{
	public EmfPlusPaletteSerializer()
	{
	}

	public static EmfPlusPalette ReadPalette(BinaryReader reader)
	{
		EmfPlusPalette palette = new EmfPlusPalette();
		palette.PaletteStyleFlags = (EmfPlusPaletteStyleFlags)reader.ReadInt32();
		int count = reader.ReadInt32();
		Stream stream = reader.BaseStream;
		// Each entry takes 4 bytes, so 40 bytes left allows at most 10 entries; a negative count
		// always fails, but the size check only runs on seekable streams.
		if (count < 0 || (stream.CanSeek && count > (stream.Length - stream.Position) / 4))
		{
			throw new InvalidDataException("Invalid palette entry count: " + count);
		}
		palette.Argb32Entries = Int32IO.ReadIntArray(count, reader);
		return palette;
	}

	public static void WritePalette(EmfPlusPalette palette, BinaryWriter writer)
	{
		writer.Write((int)palette.PaletteStyleFlags);
		writer.Write(palette.Argb32Entries.Length);
		Int32IO.WriteIntArray(palette.Argb32Entries, writer);
	}
}
