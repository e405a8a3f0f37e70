/*
 * Reads an EMF record header as two little-endian 32-bit integers: record type first, then size.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// The default implementation of EMF record loader.
/// </summary>
internal abstract class EmfRecordHandler2 : EmfRecordBase<EmfRecord>
{
    protected EmfRecordHandler2()
    {
    }

    public static EmfRecord ReadRecordHeader(BinaryReader reader)
    {
        return new EmfRecord
        {
            Type = (EmfRecordType)reader.ReadInt32(),
            Size = reader.ReadInt32()
        };
    }

    /// <summary>
    /// Sets the context's color mode to kind 2 and writes no bytes.
    /// </summary>
    public override void Write(EmfRecord value, BinaryWriter writer, RecordWriteContext context)
    {
        context.ColorMode = (BitmapStorageKind)2;
    }
}
