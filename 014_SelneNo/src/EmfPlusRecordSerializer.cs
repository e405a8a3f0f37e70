/*
 * Reads the fixed EMF+ record header into a record and prepares the write context before a record
 * is written.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal abstract class EmfPlusRecordSerializer : EmfPlusRecordBase<EmfPlusRecord>
{
    protected EmfPlusRecordSerializer()
    {
    }

    public static void ReadHeader(EmfPlusRecord record, BinaryReader reader)
    {
        // Reads 12 bytes in this order: 16-bit type, 16-bit flags, 32-bit size, 32-bit data size.
        // BinaryReader reads them little-endian.
        short typeShort = reader.ReadInt16();
        record.Type = (EmfPlusRecordType)typeShort; // Type
        record.Flags = reader.ReadInt16(); // Flags
        record.Size = reader.ReadInt32();
        record.DataSize = reader.ReadInt32();
    }

    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        // Only the context changes here. The record and writer are not used.
        context.ColorMode = BitmapStorageKind.Packed;
    }
}
