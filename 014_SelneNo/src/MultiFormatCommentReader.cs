/*
 * Parses a multi-format EMF comment in two passes. The first pass reads the output rectangle, a
 * count and that many format headers. The second pass seeks to each format's data and reads its
 * bytes.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class MultiFormatCommentReader
{
    /// <summary>
    /// Reads a multi formats comment.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="commentIdentifierEnum">The comment identifier enum.</param>
    /// <param name="publicCommentIdentifier">The public comment identifier.</param>
    /// <returns><see cref="EmfCommentMultiFormats"/></returns>
    public static EmfCommentMultiFormats ReadMultiFormatsComment(EmfRecord record, BinaryReader reader, EmfCommentRecordType.CommentIdentifierEnum commentIdentifierEnum, EmfEmrComment publicCommentIdentifier)
    {
        // Each header's data offset is counted from this point, 8 bytes before the reader's
        // position on entry. For example, entry at 108 and OffData 40 give a seek to 140.
        var recordPosition = reader.BaseStream.Position - 8L;

        var emfCommentMultiFormats = new EmfCommentMultiFormats(record)
        {
            CommentIdentifier = commentIdentifierEnum,
            PublicCommentIdentifier = publicCommentIdentifier
        };
        emfCommentMultiFormats.OutputRect = RectangleIO.ReadRectangle(reader);
        var numFormats = reader.ReadInt32();
        // The count is capped by the bytes left in the stream before any arrays are allocated.
        if (numFormats < 0 || numFormats > reader.BaseStream.Length - reader.BaseStream.Position)
        {
            throw new InvalidDataException();
        }

        var formats = new EmfFormat[numFormats];
        for (var i = 0; i < numFormats; i++)
        {
            formats[i] = EmfFormatSerializer.ReadHeader(reader);
        }

        var baseStream = reader.BaseStream;
        var data = new byte[numFormats][];
        for (var i = 0; i < numFormats; i++)
        {
            baseStream.Seek(recordPosition + formats[i].OffData, SeekOrigin.Begin);
            // ReadBytes can return fewer than SizeData bytes at the end of the stream. The reader
            // is left positioned after the last format's data.
            data[i] = reader.ReadBytes(formats[i].SizeData);
        }
        emfCommentMultiFormats.AFormats = formats;
        emfCommentMultiFormats.FormatData = data;
        return emfCommentMultiFormats;
    }
}
