/*
 * Serializes a SettingsRecord to a stream in a fixed field order: four byte-narrowed fields, three
 * written at their own width, two more bytes, the transform components, and an entry only when v()
 * is true.
 */
using System.IO;

internal sealed class RecordStreamSerializer : StreamSerializerBase
{
	internal override void Write(DirectoryEntry entry, Stream stream)
	{
		SettingsRecord settingsRecord = (SettingsRecord)(object)entry;
		// The BinaryWriter is never disposed, so the caller's stream stays open.
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write((byte)settingsRecord.iqy());
		binaryWriter.Write((byte)settingsRecord.iqz());
		binaryWriter.Write((byte)settingsRecord.ira());
		binaryWriter.Write((byte)settingsRecord.irb());
		binaryWriter.Write(settingsRecord.irc());
		binaryWriter.Write(settingsRecord.iri());
		binaryWriter.Write(settingsRecord.ird());
		binaryWriter.Write((byte)settingsRecord.ire());
		binaryWriter.Write((byte)settingsRecord.irf());
		new TransformWriter().WriteComponents(settingsRecord.irg(), binaryWriter);
		if (settingsRecord.v())
		{
			new EntryBinaryWriter().WriteEntry(settingsRecord.irh(), binaryWriter);
		}
	}
}
