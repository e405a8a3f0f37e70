/*
 * Reads and writes the single 32-bit ARGB color of an EMF+ Clear record, replacing the record
 * passed by reference with a typed EmfPlusClear built from it.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusClearRecordHandler : EmfPlusRecordCodec
{
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext helper)
	{
		var rec = new EmfPlusClear(record);
		rec.Argb32Color = BinaryIntIO.ReadInt(reader);
		record = rec;
		return true;
	}

	public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder helper)
	{
		// The as-cast gives null for other record types, which makes this line throw.
		BinaryIntIO.WriteInt((record as EmfPlusClear).Argb32Color, writer);
	}
}
