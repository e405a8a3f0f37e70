/*
 * Decodes a value by reading a 32-bit integer as its mode and wrapping the value in a
 * PixelModeRecord; encoding writes that record's mode back as an int.
 */
using System.IO;

internal sealed class EnumValueSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
	{
		PixelModeRecord record = new PixelModeRecord(value);
		record.SetMode((MapMode2)reader.ReadInt32());
		value = record;
		return true;
	}

	public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 context)
	{
		PixelModeRecord record = value as PixelModeRecord;
		writer.Write((int)record.GetMode());
	}
}
