/*
 * Encodes each frame of a source into its own byte array, collects these in an offset-tracking
 * builder, and then writes all collected entries into one big-endian byte array. For every frame,
 * a fresh BodyWriter and FrameWriter are paired, the animation is applied, and that frame's slice
 * of the source buffer is fed through.
 */
using System;

internal sealed class FrameEncoder
{
    public byte[] EncodeFrames(Animation animation, Corner source)
    {
        OffsetTrackingWriter   builder = new OffsetTrackingWriter(source.bpik());
        int      index;
        FrameWriter frameWriter;
        System.IO.MemoryStream stream;
        index = 0;
        while (index < source.bpii())
        {
            // Each index yields the offset and length of its frame within the shared buffer
            // returned by bpio.
            source.bpir(index, out int offset, out int length);
            BodyWriter bodyWriter = new BodyWriter();
            frameWriter = new FrameWriter(bodyWriter, new FrameOptions(), true);
            frameWriter.bago(animation);
            bodyWriter.SetPendingTask(frameWriter);
            bodyWriter.Apply(new ByteSegmentCursor(source.bpio(), offset, length));
            frameWriter.__neb4b04c34c1d17a795fed612().Seek(0L, System.IO.SeekOrigin.Begin);
            frameWriter.__neb4b04c34c1d17a795fed612().Close();
            builder.Append(frameWriter.__neb4b04c34c1d17a795fed612().ToArray());
            ++index;
        }

        stream = new System.IO.MemoryStream();
        try
        {
            BigEndianWriter writer = new BigEndianWriter(stream);
            EntryWriter entryWriter = new EntryWriter(writer);
            entryWriter.WriteEntries(builder.Build(), 0L);
            // MemoryStream.ToArray still returns the contents after Close. The finally block
            // disposes the stream on every path, including when writing throws.
            stream.Close();
            return stream.ToArray();
        }
        finally
        {
            ((IDisposable) stream).Dispose();
        }
    }
}
