/*
 * Reads and writes the body of an EMF scale-window-extent record as four Int32 values in the order
 * XNum, XDenom, YNum, YDenom. The read and write orders must match for a record to round-trip.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfScaleWindowExtExHandler : EmfRecordHandler2
{
	public EmfScaleWindowExtExHandler()
	{
	}

	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfScaleWindowExtex emfScaleWindowExtex = new EmfScaleWindowExtex(record);
		emfScaleWindowExtex.XNum = reader.ReadInt32();
		emfScaleWindowExtex.XDenom = reader.ReadInt32();
		emfScaleWindowExtex.YNum = reader.ReadInt32();
		emfScaleWindowExtex.YDenom = reader.ReadInt32();
		// Replaces the caller's generic record with the typed one that was built from it.
		record = emfScaleWindowExtex;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		// record must be an EmfScaleWindowExtex, because the as cast yields null for any other
		// type.
		EmfScaleWindowExtex emfScaleWindowExtex = record as EmfScaleWindowExtex;
		writer.Write(emfScaleWindowExtex.XNum);
		writer.Write(emfScaleWindowExtex.XDenom);
		writer.Write(emfScaleWindowExtex.YNum);
		writer.Write(emfScaleWindowExtex.YDenom);
	}
}
