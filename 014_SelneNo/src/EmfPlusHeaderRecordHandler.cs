/*
 * Reads and writes the body of an EMF+ header record: a graphics version through
 * EmfPlusVersionCodec, then Int32 flags, logical DPI X and logical DPI Y.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusHeaderRecordHandler : EmfPlusRecordCodec
{
    /// <summary>
    /// Replaces the generic record passed by ref with a typed EmfPlusHeader built from it, and
    /// always returns true.
    /// </summary>
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPlusHeader header = new EmfPlusHeader(record);
        header.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
        header.EmfPlusFlags = reader.ReadInt32();
        header.LogicalDpiX = reader.ReadInt32();
        header.LogicalDpiY = reader.ReadInt32();
        record = header;
        return true;
    }

    /// <summary>
    /// Writes the fields in the order ReadRecord reads them, then sets config.Value to
    /// ContextState.None.
    /// </summary>
    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusHeader header = record as EmfPlusHeader;
        EmfPlusVersionCodec.WriteGraphicsVersion(header.Version, writer);
        writer.Write(header.EmfPlusFlags);
        writer.Write(header.LogicalDpiX);
        writer.Write(header.LogicalDpiY);
        config.Value = ContextState.None;
    }
}
