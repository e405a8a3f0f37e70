/*
 * Replaces the caller's record with a spool comment record built from the given size and
 * identifier. It then moves the reader past the comment data and returns true.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfCommentReader4
{
    public static bool ReadSpoolComment(ref EmfRecord record, BinaryReader reader, int dataSize, int commentIdentifier)
    {
        EmfCommentEmfSpool spool = new EmfCommentEmfSpool(record) { DataSize = dataSize };
        spool.CommentIdentifier = (EmfCommentRecordType.CommentIdentifierEnum)commentIdentifier;
        // Both branches move the stream DataSize - 4 bytes in total. For DataSize 20, four bytes
        // are read and 12 are skipped. A DataSize under 4 gives a negative seek, which moves
        // backward.
        if (spool.DataSize > 8)
        {
            spool.EmfSpoolRecordIdentifier = (EmfCommentEmfSpool.EmfSpoolRecordIdentifierEnum)reader.ReadInt32();
            reader.BaseStream.Seek(spool.DataSize - 8, SeekOrigin.Current);
        }
        else
        {
            reader.BaseStream.Seek(spool.DataSize - 4, SeekOrigin.Current);
        }

        record = spool;
        return true;
    }
}
