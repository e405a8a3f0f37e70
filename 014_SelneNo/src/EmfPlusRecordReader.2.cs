using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.Collections.Generic;
using System.IO;

internal sealed class EmfPlusRecordReader
{
    private readonly EmfPlusObjectState objectState;
    private readonly Stream recordStream;
    private readonly BinaryReader reader;

    /// <summary>
    /// Initializes a new instance of the <see cref="EmfPlusRecordReader"/> class.
    /// </summary>
    /// <param name="objectState">The object state.</param>
    /// <param name="reader">The reader.</param>
    public EmfPlusRecordReader(EmfPlusObjectState objectState, BinaryReader reader)
    {
        this.objectState = objectState;
        this.recordStream = reader.BaseStream;
        this.reader = reader;
    }

    /// <summary>
    /// Reads the EMF+ records.
    /// </summary>
    /// <param name="recordSize">Size of the record.</param>
    /// <returns></returns>
    /// <exception cref="EmfException">Unexpected and not supported Emf+ record size.</exception>
    public EmfPlusRecord[] ReadRecords(int recordSize)
    {
        if (recordSize < 12)
        {
            return null;
        }

        EmfPlusRecord record;

        int cnt = recordSize;
        int recordsCount = 0;
        List<EmfPlusRecord> result = new List<EmfPlusRecord>();
        do
        {
            // initialising a new Emf+ record
            record = new EmfPlusRecord();

            long pos1 = this.recordStream.Position;

            // loading Emf+ record header
            EmfPlusRecordSerializer.ReadHeader(record, this.reader);

            // selecting a handler basing on record type
            var rec = EmfPlusRecordHandlers.GetHandler(record.Type);

            // populating Emf+ record data
            if (rec.Load(ref record, this.reader, this.objectState))
            {
                // putting loaded record to the list
                result.Add(record);
            }

            // calculating how many bytes read
            int readBytes = (int)(this.recordStream.Position - pos1);

            // how much probably left to read
            int sizeLeft = record.Size - readBytes;
            if (sizeLeft > 0)
            {
                // some data of the record is left unread - skip it
                this.recordStream.Seek(sizeLeft, SeekOrigin.Current);
            }
            else if (sizeLeft < 0)
            {
                // probably reading will be invalid - throw an exception
                throw new EmfException("Unexpected and not supported Emf+ record size.");
            }

            recordsCount++;

            // subtract length of already read Emf+ record
            cnt -= record.Size;
        }
        while (cnt >= 12);

        // returning array of emf+ records
        return result.ToArray();
    }
}
