/// <summary>
/// Reads and writes EMF comment records. Reading takes the size and identifier from the stream and
/// passes both, with the reader, to one of four readers chosen by the identifier. Writing emits
/// only EMF+ comments, with the payload padded to four bytes. WriteRecord also sets
/// context.ColorMode and then reads it back to decide whether to write anything, and that setting
/// remains on the shared context afterwards.
/// </summary>
internal sealed class EmfRecordHandler : EmfRecordHandler2
{
    public EmfRecordHandler()
    {}

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        // Both header fields are consumed here, so each reader starts at the payload and gets them
        // as arguments.
        int size = reader.ReadInt32();
        int identifier = reader.ReadInt32();
        bool result;
        switch (identifier)
        {
            case 0:
                result = aod.zfd(ref record, reader, size, identifier);
                break;
            // Two fixed identifiers select dedicated readers, and every other nonzero value goes
            // to the generic factory.
            case 726027589:
                result = EmfPlusCommentCodec.ReadComment(ref record, reader, size, identifier, state);
                break;
            case 1128875079:
                result = EmfCommentDispatcher.ReadCommentRecord(ref record, reader, size, identifier);
                break;
            default:
                result = EmfCommentFactory.ReadCommentRecord(ref record, reader, size, identifier);
                break;
        }
        return result;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        int padding;
        byte[] data;
        int identifier;
        SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType comment = record as SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType;
        identifier = 0;
        // The payload is built in memory first because the size field written ahead of it must
        // include the payload's length.
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter dataWriter = new System.IO.BinaryWriter(stream);
        try
        {
            switch (comment.CommentIdentifier)
            {
                case SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS:
                    EmfPlusCommentCodec.WriteComment(record, dataWriter, context);
                    identifier = (int)(record as SelneNo.FileFormats.Emf.Emf.Records.EmfCommentEmfPlus).CommentIdentifier;
                    context.ColorMode = BitmapStorageKind.Embedded;
                    break;
                case SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_PUBLIC:
                    context.ColorMode = BitmapStorageKind.Omitted;
                    break;
                case SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFSPOOL:
                    context.ColorMode = BitmapStorageKind.Omitted;
                    break;
                default:
                    context.ColorMode = BitmapStorageKind.Omitted;
                    break;
            }
        }
        finally
        {
            ((System.IDisposable)dataWriter).Dispose();
        }
        // Disposing the BinaryWriter closes the MemoryStream, but ToArray still returns its
        // contents after it is closed.
        if (context.ColorMode == BitmapStorageKind.Embedded)
        {
            data = stream.ToArray();
            // Pads the payload to a multiple of four. The size field counts the identifier and the
            // padded payload but not itself. Example: 10 bytes give padding 2 and a size of 16.
            padding = data.Length % 4;
            if (padding != 0)
            {
                padding = 4 - padding;
            }
            writer.Write(data.Length + padding + 4);
            writer.Write(identifier);
            writer.Write(data, 0, data.Length);
            if (padding != 0)
            {
                writer.Write(new byte[padding]);
            }
        }
    }
}
