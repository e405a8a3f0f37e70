/*
 * Reads and writes the EMF delete-object record, whose body is one 32-bit object handle. Reading
 * replaces the generic record passed by reference with a typed EmfDeleteObject.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfDeleteObjectHandler : EmfRecordHandlerBase
{
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext handleTable)
	{
		EmfDeleteObject emfDeleteObject = new EmfDeleteObject(record);
		emfDeleteObject.ObjectHandle = reader.ReadInt32();
		record = emfDeleteObject;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder handleTable)
	{
		EmfDeleteObject emfDeleteObject = record as EmfDeleteObject;
		writer.Write(emfDeleteObject.ObjectHandle);
	}
}
