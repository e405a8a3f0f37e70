/*
 * Reads and writes the body of an EMF set-world-transform record, whose only field is a matrix
 * handled by MatrixSerializer. Reading swaps the caller's record for a typed EmfSetWorldTransform
 * built from it.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSetWorldTransformHandler : EmfRecordHandler2
{
	public EmfSetWorldTransformHandler()
	{
	}

	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		record = new EmfSetWorldTransform(record)
		{
			Xform = MatrixSerializer.ReadMatrix(reader)
		};
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfSetWorldTransform emfSetWorldTransform = record as EmfSetWorldTransform;
		MatrixSerializer.WriteMatrix(writer, emfSetWorldTransform.Xform);
	}
}
