/*
 * Turns an EMF+ record into an EmfPlusSetCompositingMode without consuming any bytes from the
 * reader. Writing adds no body bytes.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class EmfPlusCompositingModeHandler : EmfPlusRecordSerializer
{
	public EmfPlusCompositingModeHandler()
	{
	}

	public override bool pml(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfPlusSetCompositingMode compositingMode = new EmfPlusSetCompositingMode(record);
		record = compositingMode;
		return true;
	}

	public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
	{
	}
}
