/*
 * Reads a frame's id and body from a stream, picks a header or document reader by body size, then
 * seeks past the body.
 */
using System.IO;

internal sealed class RecordLoader2 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey frame, Stream stream)
    {
        ObjectHandle4 handle = new ObjectHandle4(frame);
        BinaryReader reader = new BinaryReader(stream);
        handle.SetId(reader.ReadUInt32());
        // For example, a GetRevision value of 332 gives 320, which is still read as a header
        // record.
        int size = handle.GetRevision() - 12;
        EntityRecord2 target;
        long position = stream.Position;
        if (size <= 320)
        {
            target = (EntityRecord2)new HeaderRecordReader3().ReadEntry(reader);
        }
        else
        {
            target = (ClonedStyle)new DocumentRecordReader().ReadEntry(reader);
        }

        // Seeking from the saved position skips any bytes the reader left unread, so the next
        // frame starts correctly.
        stream.Seek(position + size, SeekOrigin.Begin);
        handle.SetTarget(target);
        frame = handle;
        return true;
    }
}
