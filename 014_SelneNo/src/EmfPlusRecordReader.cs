/*
 * Walks a block of EMF+ records. Each header is read, the handler for its type fills or replaces
 * the record, and the stream is realigned to the record's declared Size before the next one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Xml.Serialization;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

/// <summary>
/// Reads a sequence of EMF+ records.
/// </summary>
internal sealed class EmfPlusRecordReader
{
    private readonly ReadContext context;
    private readonly Stream stream;
    private readonly BinaryReader reader;

    public EmfPlusRecordReader(ReadContext readContext, BinaryReader binaryReader)
    {
        context = readContext;
        stream = binaryReader.BaseStream;
        reader = binaryReader;
    }

    public EmfPlusRecord[] ReadRecords(int size)
    {
        // Less than one 12-byte header returns null, not an empty array; otherwise the do-while
        // reads at least one record.
        if (size < 12) return null;

        var records = new List<EmfPlusRecord>();
        var remaining = size;
        do
        {
            var record = new EmfPlusRecord();
            long start = stream.Position;
            EmfPlusRecordCodec.ReadRecordHeader(record, reader);
            if (EmfPlusRecordHandlers.GetHandler(record.Type).ReadRecord(ref record, reader, context))
            {
                records.Add(record);
            }

            // Bytes the handler left unread are skipped, and a handler that read past Size throws.
            // A handler returning false drops the record, but its bytes are still skipped.
            int consumed = (int)(stream.Position - start);
            int skip = record.Size - consumed;
            if (skip > 0)
            {
                stream.Seek(skip, SeekOrigin.Current);
            }
            else if (skip < 0)
            {
                throw new EmfException(StringDecoder.DecodeString(312939076));
            }

            remaining -= record.Size;
        } while (remaining >= 12);
        return records.ToArray();
    }
}
