/*
 * Writes an EmfImage out as a stream of EMF records. ProcessRecord wraps either the container
 * stream or the inherited stream in a BinaryWriter, keeps it in the writer field, and hands this
 * object and the image to a routine on the shared script engine; which routine depends on whether
 * the image is cached. WriteBody writes the eight-byte type-and-size prefix that GetSize reports.
 * FinishFile uses that same writer field, so it can only run after ProcessRecord; it patches
 * totals into the EMF header and returns to the end of the stream.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfRecordWriter : RecordWriter<EmfRecord>
{
    public EmfRecordWriter(MetaImage image, StreamContainer streamContainer, bool isCaching)
        : base(image, streamContainer, isCaching)
    {
    }

    /// <summary>
    /// Matches the two four-byte integers that WriteBody writes before each record body.
    /// </summary>
    public override int GetSize() => 8;

    protected override void ProcessRecord(MetaImage image)
    {
        EmfImage emfFile = (EmfImage)image;
        // The writer field set here is reused by FinishFile, so it must exist before any trailer
        // is written.
        writer = new BinaryWriter(IsOwningStream() ? GetStreamContainer().Stream : stream);
        if (emfFile.IsCached)
            WriteCachedImage(emfFile);
        else
            WriteImage(emfFile);
    }

    protected override void WriteBody(BinaryWriter output, EmfRecord record)
    {
        // Record type is cast to int and written first, then the stored Size.
        output.Write((int)record.Type);
        output.Write(record.Size);
    }

    /// <summary>
    /// Size counts the eight prefix bytes as well, so a 12-byte body gives a Size of 20.
    /// </summary>
    protected override void SetHeader(EmfRecord record, int bytesWritten) => record.Size = bytesWritten + 8;

    /// <summary>
    /// Runs a script resource with the image as its only argument; the cast throws
    /// InvalidCastException if the engine returns anything other than an EmfRecord array.
    /// </summary>
    private static EmfRecord[] LoadRecords(EmfImage emfImage)
    {
        object[] args = { emfImage };
        return (EmfRecord[])ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    /// <summary>
    /// Renumbers pen, brush and font creation records to consecutive handles starting at index,
    /// leaving index past the last one for the caller, and rewrites later select records to the new
    /// numbers. The map is keyed by the old handle, so when two creations share one, selects after
    /// the second point at the second.
    /// </summary>
    private static void RemapObjectIndices(EmfRecord[] objectRecords, ref int index)
    {
        Dictionary<int, int> objectIndexMap = new();
        foreach (var item in objectRecords)
        {
            switch (item)
            {
                case EmfObjectCreationRecordType objectRecord:
                    switch (item.Type)
                    {
                        case EmfRecordType.EMR_CREATEPEN:
                            EmfCreatePen penRecord = item as EmfCreatePen;
                            int penVisualIndex = penRecord!.IhPen;
                            // A negative handle leaves the record untouched and does not consume a
                            // new number.
                            if (penVisualIndex < 0)
                                continue;

                            objectIndexMap[penVisualIndex] = index;
                            penRecord.IhPen = index;
                            index++;

                            break;

                        case EmfRecordType.EMR_CREATEBRUSHINDIRECT:
                            EmfCreateBrushIndirect brushRecord = item as EmfCreateBrushIndirect;
                            int brushVisualIndex = brushRecord!.IhBrush;
                            if (brushVisualIndex < 0)
                                continue;

                            objectIndexMap[brushVisualIndex] = index;
                            brushRecord.IhBrush = index;
                            index++;

                            break;

                        case EmfRecordType.EMR_EXTCREATEFONTINDIRECTW:
                            EmfExtCreateFontIndirectW fontRecord = item as EmfExtCreateFontIndirectW;
                            int fontVisualIndex = fontRecord!.IhFonts;
                            if (fontVisualIndex < 0)
                                continue;

                            objectIndexMap[fontVisualIndex] = index;
                            fontRecord.IhFonts = index;
                            index++;

                            break;
                    }

                    break;
                case EmfSelectObject selectRecords:
                    EmfSelectObject record = item as EmfSelectObject;
                    int visualIdx = record!.ObjectHandle;
                    if (visualIdx < 0)
                        continue;

                    // The select must come after a creation with the same old handle, otherwise
                    // the dictionary indexer throws KeyNotFoundException; negative handles are
                    // skipped above and keep their value.
                    record.ObjectHandle = objectIndexMap[visualIdx];
                    break;
            }
        }
    }

    private void ResetHeader(EmfMetafileHeader record)
    {
        aaue.blmz = BitmapStorageKind.None;
        // A zero handle count is raised to one so the header never reports none.
        if (record.EmfHeader.Handles == 0)
            record.EmfHeader.Handles = 1;
    }

    /// <summary>
    /// Appends an EOF record unless the caller already wrote one, then patches the header;
    /// objRecordsCount is added on top of the header's own handle count.
    /// </summary>
    private void FinishFile(EmfImage image, bool writedEofRecord, int recordCount, int objRecordsCount)
    {
        if (!writedEofRecord)
        {
            // Size is set before writing because WriteBody writes it in the prefix, and the helper
            // then writes the rest of the record.
            EmfEof eofRecord = new()
            {
                Size = 20
            };
            WriteBody(writer, eofRecord);
            new EmfRecordWriterHelper().pmm(eofRecord, writer, null);

            recordCount++;
        }

        // Once the last record is out, the position equals the file's byte length, e.g. 1200 for a
        // 1200-byte file.
        long recordsCountPosition = GetStreamContainer().Position;
        // Offset 48 of the EMF header holds the total byte count, followed by the record count and
        // the handle count.
        GetStreamContainer().Seek(48, SelneNo.SeekOrigin.Begin);
        writer.Write((uint)recordsCountPosition);
        writer.Write((uint)recordCount);
        writer.Write(image.Header.EmfHeader.Handles + objRecordsCount);
        // Restores the end position so later writes append instead of overwriting the header.
        GetStreamContainer().Position = recordsCountPosition;
    }

    /// <summary>
    /// Delegates the whole cached-image write to a named script routine, passing this writer and
    /// the image.
    /// </summary>
    private void WriteCachedImage(EmfImage emfImage)
    {
        object[] vrqjjp = { this, emfImage };
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "IDNe<`5T_O", vrqjjp);
    }

    private void WriteImage(EmfImage emfImage)
    {
        object[] nlejjq = { this, emfImage };
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "keP'Q`5Ta:", nlejjq);
    }
}
