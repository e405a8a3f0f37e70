using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Represents handler for EMF SetPaletteEntries record.
/// </summary>
internal sealed class EmfSetPaletteEntriesHandler : EmfRecordHandler2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmfSetPaletteEntriesHandler"/> class.
    /// </summary>
    public EmfSetPaletteEntriesHandler()
    {
    }

    /// <summary>
    /// Reads the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="recordData">The record data.</param>
    /// <param name="context">The handler context.</param>
    /// <returns>
    /// True if platform specific record data were created or updated, otherwise false.
    /// </returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader recordData, EmfPlusObjectState context)
    {
        // Field order is fixed: palette handle, start index, entry count, then the entries.
        var setPaletteEntriesRecord = new EmfSetPaletteEntries(record);
        setPaletteEntriesRecord.IhPal = recordData.ReadInt32();
        setPaletteEntriesRecord.Start = recordData.ReadInt32();
        setPaletteEntriesRecord.NumberofEntries = recordData.ReadInt32();

        var numberOfEntries = setPaletteEntriesRecord.NumberofEntries;
        var recordStream = recordData.BaseStream;
        // Each entry takes 4 bytes, so a count above the remaining bytes / 4 cannot be satisfied;
        // it is rejected before the array is allocated. Example: 40 bytes left allows at most 10
        // entries. Non-seekable streams skip the size check.
        if (numberOfEntries < 0 || (recordStream.CanSeek && numberOfEntries > (recordStream.Length - recordStream.Position) / 4))
        {
            throw new InvalidDataException();
        }

        var colorPaletteEntriesList = new int[numberOfEntries];
        for (int colorIndex = 0; colorIndex < colorPaletteEntriesList.Length; colorIndex++)
        {
            // The first byte of each 4-byte entry is read only to advance the stream.
            recordData.ReadByte();
            var greenComponent = recordData.ReadByte();
            var blueComponent = recordData.ReadByte();
            var alphaComponent = recordData.ReadByte();
            unchecked
            {
                // The top byte is always forced to 0xFF. Example: bytes 00 10 20 30 give
                // 0xFF302010.
                var color = (int)((-0x1000000) | (alphaComponent << 16) | (blueComponent << 8) | greenComponent);
                colorPaletteEntriesList[colorIndex] = color;
            }
        }

        setPaletteEntriesRecord.Argb32PalEntries = colorPaletteEntriesList;
        // The caller's record is replaced by the typed record through the ref parameter.
        record = setPaletteEntriesRecord;
        return true;
    }

    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The record data writer.</param>
    /// <param name="context">The handler context.</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        // Writing this record writes no bytes; it only switches the context to indexed colour.
        context.ColorMode = BitmapStorageKind.Indexed;
    }
}
