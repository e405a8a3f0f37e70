/*
 * Encodes each segment of a shared buffer on its own. For every range it wires a fresh handler and
 * dispatcher to the context, feeds the handler that byte range, and appends the dispatcher's
 * stream bytes to a builder created from the segments' flags. The built result is written as one
 * array record through a big-endian writer and returned.
 */
using System.IO;

internal sealed class PageEncoder
{
    public byte[] EncodePages(EncodingContext context, SegmentInfo segments)
    {
        OffsetStreamBuilder builder = new OffsetStreamBuilder(segments.GetFlags());

        for (int i = 0; i < segments.GetSegmentCount(); i++)
        {
            int start, length;
            segments.GetRange(i, out start, out length);
            // Each segment gets a new handler, dispatcher and decoder state, so no state carries
            // over between segments.
            CommandRecordHandler handler = new CommandRecordHandler();
            OperatorDispatcher2 dispatcher = new OperatorDispatcher2(handler, new DecoderState9(), true);
            dispatcher.SetContextState(context);
            handler.SetProgressSink(dispatcher);
            handler.SetLayoutInfo(new ByteSegmentBuffer(segments.GetBuffer(), start, length));
            dispatcher.GetStream().Seek(0L, SeekOrigin.Begin);
            dispatcher.GetStream().Close();
            builder.AppendData(dispatcher.GetStream().ToArray());
        }

        using (MemoryStream stream = new MemoryStream())
        {
            BigEndianWriter writer = new BigEndianWriter(stream);
            ArrayRecordWriter recordWriter = new ArrayRecordWriter(writer);
            recordWriter.WriteRecord(builder.Build(), 0L);
            // The stream is closed before ToArray; MemoryStream.ToArray still returns the contents
            // after closing.
            stream.Close();
            return stream.ToArray();
        }
    }
}
