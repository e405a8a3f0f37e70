/*
 * Reads a record whose body is preceded by a 32-bit integer, then checks that integer against the
 * number of bytes the body read actually consumed.
 */
using System.IO;

internal sealed class LengthPrefixedReader : BlobReaderBase
{
    #region public Methods
    internal override Record3 Read(BinaryReader reader)
    {
        SizedRecord pRecord = new SizedRecord();
        pRecord.d(reader.ReadInt32());
        long startPosition = reader.BaseStream.Position;

        pRecord.d((CustomLineCap)new RecordBody().Read(reader));

        // For example, if the body read moves the stream from 4 to 16, payloadSize is 12, and an
        // iyv() value other than 12 throws ArchiveException.
        int payloadSize = (int)(reader.BaseStream.Position - startPosition);
        if (pRecord.iyv() != payloadSize)
        {
            throw new ArchiveException(ResourceStrings.GetString(-1405802104));
        }
        return pRecord;
    }
    #endregion
}
