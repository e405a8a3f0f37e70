/*
 * Converts an EMR_MODIFYWORLDTRANSFORM record between binary form and a typed object. ReadRecord
 * reads a matrix and then a 32-bit mode, and WriteRecord writes them back in the same order.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Reads and writes EMR_MODIFYWORLDTRANSFORM.
/// http://msdn.microsoft.com/en-us/library/cc241692.aspx
/// </summary>
internal sealed class EmfModifyWorldTransformHandler : EmfRecordHandlerBase
{
	public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader reader, ReadContext ctx)
	{
		var recordTypedObject = new EmfModifyWorldTransform(record);

		recordTypedObject.Xform = MatrixIO.ReadMatrix(reader);
		recordTypedObject.ModifyWorldTransformMode = (EmfModifyWorldTransformMode)(reader.ReadInt32());

		record = recordTypedObject;
		return true;
	}

	public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder ctx)
	{
		// The as-cast gives null for any other record type, so only EmfModifyWorldTransform
		// records can be written here.
		var recordTypedObject = record as EmfModifyWorldTransform;

		MatrixIO.WriteMatrix(writer, recordTypedObject.Xform);
		writer.Write((int)(recordTypedObject.ModifyWorldTransformMode));
	}
}
