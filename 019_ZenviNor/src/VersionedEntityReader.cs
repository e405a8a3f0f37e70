/*
 * Reads the comment identifier, then peeks at the next 32-bit value as a signature. Zero goes to
 * the header reader, each known signature goes to its own reader, and anything else goes to the
 * blob loader. The record is replaced by the comment wrapper whatever the reader reports.
 */
using System.IO;

/// <summary>
/// Reads a metafile comment record and hands it to the reader matching its signature.
/// </summary>
internal sealed class VersionedEntityReader : FrameReader
{
    /// <summary>"EMF+" signature.</summary>
    private const uint EmfPlusSignature = 0x2B464D45;

    /// <summary>"GDIC" signature.</summary>
    private const uint GdiCommentSignature = 0x43494447;

    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        EmfCommentRecord comment = new EmfCommentRecord(record);
        comment.SetCommentIdentifier(reader.ReadUInt32());
        uint signature = reader.ReadUInt32();
        // Stepping back four bytes leaves the signature unread, so the chosen reader starts at the
        // signature itself.
        reader.BaseStream.Seek(-4L, SeekOrigin.Current);

        bool result;
        switch (signature)
        {
            case 0:
                result = new HeaderReader8().ReadHeader(ref comment, stream);
                break;
            case EmfPlusSignature:
                result = new RecordStreamReader2(comment.GetSource().GetContext()).ReadRecord(ref comment, stream);
                break;
            case GdiCommentSignature:
                result = new EmfRecordReader2().ReadEmfRecord(ref comment, stream);
                break;
            default:
                result = new BlobLoader().Load(ref comment, stream);
                break;
        }

        record = comment;
        return result;
    }
}
