using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Reads: EMR_GLSRECORD (gl)
/// </summary>
internal sealed class EmfGlsRecordReader : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads record data form stream
    /// </summary>
    /// <param name="record">Read result</param>
    /// <param name="reader">Stream reader</param>
    /// <param name="context">Reader context</param>
    /// <returns>Returns false if record is not supported in this reader</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // create record
        var newRecord = new EmfGlsRecord(record);

        var dataSize = reader.ReadInt32();
        // CbData keeps the declared size even when fewer bytes are read below.
        newRecord.CbData = dataSize;
        // With a size of zero or less, no bytes are read and Data is not set.
        if (dataSize > 0)
        {
            var stream = reader.BaseStream;
            var readSize = dataSize;
            if (stream.CanSeek)
            {
                var remaining = stream.Length - stream.Position;
                // The read is clamped to the bytes left in the stream. For example, a declared 100
                // with 60 remaining reads 60 bytes.
                if (remaining < readSize)
                {
                    readSize = remaining > 0 ? (int)remaining : 0;
                }
            }

            newRecord.Data = reader.ReadBytes(readSize);
        }

        // return record
        record = newRecord;

        return true;
    }
}
