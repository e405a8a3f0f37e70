/*
 * Reads and writes the single rectangle of an EMF+ draw-ellipse record, using the
 * RectangleSerializer form when the record's Compressed flag is set and the RectangleF form
 * otherwise.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusDrawEllipseCodec : EmfPlusRecordCodec
{
	public override bool ReadRecord(ref EmfPlusRecord emfRecord, BinaryReader reader, ReadContext header)
	{
		EmfPlusDrawEllipse emfPlusDrawEllipse = new EmfPlusDrawEllipse(emfRecord);
		if (emfPlusDrawEllipse.Compressed)
		{
			emfPlusDrawEllipse.RectData = RectangleSerializer.ReadRectangle(reader);
		}
		else
		{
			emfPlusDrawEllipse.RectData = RectangleFSerializer2.ReadRectangleF(reader);
		}
		// Read replaces the generic record passed by ref with the typed one, and write casts it
		// back, so both directions test the same Compressed flag.
		emfRecord = emfPlusDrawEllipse;
		return true;
	}

	public override void WriteRecord(EmfPlusRecord emfRecord, BinaryWriter writer, ConfigHolder header)
	{
		EmfPlusDrawEllipse emfPlusDrawEllipse = emfRecord as EmfPlusDrawEllipse;
		if (emfPlusDrawEllipse.Compressed)
		{
			RectangleSerializer.WriteRectangle(emfPlusDrawEllipse.RectData, writer);
		}
		else
		{
			RectangleFSerializer2.WriteRectangleF(emfPlusDrawEllipse.RectData, writer);
		}
	}
}
