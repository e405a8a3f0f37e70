/*
 * Reading replaces the generic record, passed by ref so the caller sees it, with an
 * EmfPlusSetInterpolationMode built from it and reports success; writing emits nothing.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;

using System.IO;

internal sealed class EmfPlusInterpolationModeHandler : EmfPlusRecordCodec
{
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
	{
		var value = new EmfPlusSetInterpolationMode(record);
		record = value;
		return true;
	}

	public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder context)
	{
	}
}
