/*
 * Reading an EMF+ record replaces the generic record with an EmfPlusSetCompositingQuality built
 * from it and returns true. Writing emits nothing.
 */
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class CompositingQualityRecordHandler : EmfPlusRecordCodec
{
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext ctx)
	{
		record = new EmfPlusSetCompositingQuality(record);
		return true;
	}

	public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder ctx)
	{
	}
}
