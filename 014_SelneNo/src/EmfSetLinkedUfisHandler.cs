/*
 * Reads and writes a record that holds an Int32 count followed by that many universal font ids,
 * then 8 more bytes. ReadRecord checks the count against the bytes left in the stream, reads each
 * id through UniversalFontIdSerializer and skips the trailing 8 bytes. WriteRecord mirrors this
 * layout and writes those 8 bytes as zeros.
 */
using System.IO;

using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Setlinkedufishandler class
/// </summary>
internal sealed class EmfSetLinkedUfisHandler : EmfRecordHandlerBase
{
    /// <inheritdoc />
    /// <summary>
    /// Initializes object from stream. Stream must be in correct position.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var rec = new EmfSetLinkedUfis(record);
        var count = reader.ReadInt32();
        var remaining = reader.BaseStream.Length - reader.BaseStream.Position;
        // A negative count, or one needing more entries than one per 8 remaining bytes, rejects
        // the record before any array is allocated; for example, 40 bytes left allows at most 5
        // entries.
        if (count < 0 || count > remaining / 8)
        {
            throw new InvalidDataException();
        }

        var emfUfiSn = new EmfUniversalFontId[count];
        for (int i = 0; i < emfUfiSn.Length; ++i)
        {
            emfUfiSn[i] = UniversalFontIdSerializer.ReadUniversalFontId(reader);
        }

        rec.Ufis = emfUfiSn;
        // Steps past the 8 trailing bytes that WriteRecord fills with zeros, so the stream ends up
        // after the whole record.
        reader.BaseStream.Seek(8, SeekOrigin.Current);

        record = rec;
        return true;
    }

    /// <inheritdoc />
    /// <summary>
    /// Saves member to stream.
    /// </summary>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        var rec = (record as EmfSetLinkedUfis);
        writer.Write(rec.Ufis.Length);
        foreach (var ufi in rec.Ufis)
        {
            UniversalFontIdSerializer.WriteUniversalFontId(writer, ufi);
        }

        writer.Write(new byte[8]);
    }
}
