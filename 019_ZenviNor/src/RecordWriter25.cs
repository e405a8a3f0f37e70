/*
 * Writes an EMF comment record's kind and target as two 32-bit values, then hands the record to a
 * writer chosen by the target.
 */
using System;

internal sealed class RecordWriter25
{
    internal bool WriteRecord(EmfCommentRecord comment, System.IO.BinaryWriter writer)
    {
        // The cast throws InvalidCastException when the comment is not a RecordWithTarget.
        RecordWithTarget record = (RecordWithTarget)comment;
        writer.Write((uint)record.GetYcbKind());
        writer.Write((uint)record.GetIlqTarget());

        // The two header values are already written when any throw below happens. The Unicode
        // string and end targets throw one message, and any target not listed throws another.
        switch (record.GetIlqTarget())
        {
            case EmfCommentId.EMR_COMMENT_BEGINGROUP:
                return new RecordWriter21().WriteRecord(record, writer);
            case EmfCommentId.EMR_COMMENT_ENDGROUP:
                return new EntityWriter8().Write(record, writer);
            case EmfCommentId.EMR_COMMENT_UNICODE_STRING:
            case EmfCommentId.EMR_COMMENT_UNICODE_END:
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691461));
            case EmfCommentId.EMR_COMMENT_MULTIFORMATS:
                return new RecordWriter2().WriteRecord(record, writer);
            case EmfCommentId.EMR_COMMENT_WINDOWS_METAFILE:
                return new RecordWriter14().TryWrite(record, writer);
        }

        throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923734631));
    }
}
