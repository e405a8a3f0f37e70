/*
 * Reads and writes the body of an EMF+ DrawString record: brush id, format id and length as 32-bit
 * integers, then the layout rectangle and the string. On reading, the generic record is replaced
 * by a typed DrawString built from it.
 */
using System.IO;

internal sealed class EmfPlusDrawStringHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        var emfPlusDrawString = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawString(record);

        long position = reader.BaseStream.Position;
        emfPlusDrawString.BrushId = reader.ReadInt32();
        emfPlusDrawString.FormatId = reader.ReadInt32();
        emfPlusDrawString.Length = reader.ReadInt32();
        emfPlusDrawString.LayoutRect = RectangleFSerializer2.ReadRectangleF(reader);
        emfPlusDrawString.StringData = AlignmentHelper.ReadString(emfPlusDrawString.Length, reader);

        // Skips whatever the record holds past the string, such as padding. With DataSize 40 and
        // 38 bytes consumed since position, the stream moves 2 bytes ahead to the next record.
        int length = emfPlusDrawString.DataSize - (int)(reader.BaseStream.Position - position);
        reader.BaseStream.Seek(length, SeekOrigin.Current);

        record = emfPlusDrawString;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, BinaryWriter writer, ConfigHolder data)
    {
        var emfPlusDrawString = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawString;

        writer.Write(emfPlusDrawString.BrushId);
        writer.Write(emfPlusDrawString.FormatId);
        writer.Write(emfPlusDrawString.Length);

        RectangleFSerializer2.WriteRectangleF(emfPlusDrawString.LayoutRect, writer);
        AlignmentHelper.WriteString(emfPlusDrawString.StringData, writer);

        AlignmentHelper.WritePadding(writer, 4);
    }
}
