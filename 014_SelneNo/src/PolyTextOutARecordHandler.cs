/*
 * Reads and writes an EMF PolyTextOutA record: bounds, graphics mode, two scale factors, a text
 * count, and that many texts handled by EmfTextCodec.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;

#region Classes

/// <summary>
/// EMF PolyTextOutA record handler.
/// </summary>
internal sealed class PolyTextOutARecordHandler : EmfRecordHandler2
{

	public PolyTextOutARecordHandler()
	{
	}

	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		// The codec gets, as its base offset, the position 8 bytes before the body, where the
		// record's type and size fields begin.
		var dataStartOffset = reader.BaseStream.Position - 8;
		var emrRecord = new EmfPolyTextOutA(record);

		emrRecord.Bounds = RectangleSerializer.ReadRectangle(reader);
		emrRecord.IGraphicsMode = (EmfGraphicsMode)reader.ReadInt32();
		emrRecord.ExScale = reader.ReadSingle();
		emrRecord.EyScale = reader.ReadSingle();
		var emrTextCount = reader.ReadInt32();
		var remainingBytes = reader.BaseStream.Length - reader.BaseStream.Position;
		// The count is bounded by the bytes left in the stream: a count of 5 with 3 bytes
		// remaining throws EndOfStreamException before any text is read.
		if (emrTextCount < 0 || emrTextCount > remainingBytes)
		{
			throw new EndOfStreamException();
		}
		var emrText = new EmfText[emrTextCount];
		for (int index = 0; index < emrText.Length; index++)
		{
			emrText[index] = new EmfTextCodec(dataStartOffset, 1).ReadText(reader);
		}
		emrRecord.AEmrText = emrText;

		record = emrRecord;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext parameters)
	{
		var emrRecord = record as EmfPolyTextOutA;
		// A record with more than one text is not written. Instead, the context's ColorMode is set
		// to Unsupported.
		if (emrRecord.AEmrText.Length > 1)
		{
			parameters.ColorMode = BitmapStorageKind.Unsupported;
			return;
		}
		var dataStartOffset = writer.BaseStream.Position - 8;
		RectangleSerializer.WriteRectangle(writer, emrRecord.Bounds);
		writer.Write((int)emrRecord.IGraphicsMode);
		writer.Write(emrRecord.ExScale);
		writer.Write(emrRecord.EyScale);
		writer.Write(emrRecord.AEmrText.Length);
		var processor = new EmfTextCodec(dataStartOffset, 1);
		for (int index = 0; index < emrRecord.AEmrText.Length; index++)
		{
			processor.WriteText(writer, emrRecord.AEmrText[index]);
		}
	}
}

#endregion
