/*
 * Reads and writes EMF comment records that carry nested EMF+ records.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal static class EmfPlusCommentCodec
{
    public static bool ReadComment(ref EmfRecord tmpEmr, BinaryReader reader, int size, int ecType, EmfPlusObjectState imageInfo)
    {
        EmfCommentEmfPlus emfCommentEmfPlus = new EmfCommentEmfPlus(tmpEmr);
        emfCommentEmfPlus.DataSize = size;
        emfCommentEmfPlus.CommentIdentifier = (EmfCommentRecordType.CommentIdentifierEnum)ecType;
        EmfPlusRecordReader recordReader = new EmfPlusRecordReader(imageInfo, reader);
        // Reading is bounded by DataSize, and a null result becomes an empty array, so the Length
        // test below is always valid.
        emfCommentEmfPlus.EmfPlusRecords = recordReader.ReadRecords(emfCommentEmfPlus.DataSize) ?? new EmfPlusRecord[0];
        // The ref parameter is replaced with the new comment, which was built from the original
        // record.
        tmpEmr = emfCommentEmfPlus;
        return emfCommentEmfPlus.EmfPlusRecords.Length != 0;
    }

    public static void WriteComment(EmfRecord record, BinaryWriter writer, RecordWriteContext imageInfo)
    {
        EmfCommentEmfPlus emfCommentEmfPlus = record as EmfCommentEmfPlus;
        // The nested records go out through a new writer built on the given writer and context.
        EmfPlusRecordWriter recordWriter = new EmfPlusRecordWriter(writer, imageInfo);
        recordWriter.WriteRecords(emfCommentEmfPlus.EmfPlusRecords);
    }
}
