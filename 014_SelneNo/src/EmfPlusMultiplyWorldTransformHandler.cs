/*
 * Codec for the EMF+ MultiplyWorldTransform record. Reading wraps the generic record into the
 * typed one with its matrix and replaces it through the ref parameter. Writing emits only the
 * matrix.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class EmfPlusMultiplyWorldTransformHandler : EmfPlusRecordCodec
{
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext memory)
	{
		EmfPlusMultiplyWorldTransform multiplyWorldTransform = new EmfPlusMultiplyWorldTransform(record);
		multiplyWorldTransform.MatrixData = MatrixIO2.ReadMatrix(reader);
		record = multiplyWorldTransform;
		return true;
	}

	public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
	{
		MatrixIO2.WriteMatrix((record as EmfPlusMultiplyWorldTransform).MatrixData, writer);
	}
}
