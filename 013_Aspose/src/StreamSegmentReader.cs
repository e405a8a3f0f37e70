/*
 * Reads successive chunks from a segment of a SourceStream. SetSource must be called first; it
 * also resets the read position to 0. Each positive read starts at the stream's base offset plus
 * the bytes already read, is capped by the remaining segment length, and advances the position by
 * the amount actually read.
 */
using System;

internal sealed class StreamSegmentReader : DecoderStageBase {

    private SourceStream source;
    private long position;
    public StreamSegmentReader(ImageSource imageSource, int index, int count, ConfigBase config)
        : base(imageSource, index, count, config)
    {

    }
    protected StreamSegmentReader()
        : base()
    {

    }
    public override ReadResult ReadChunk(byte[] buffer, int count)
    {
        // Set only by SetSource, so reading before SetSource throws.
        if (source == null) {
            throw new InvalidOperationException();
        }

        if (count > 0) {
            long bytesRead = ReadFromSource(buffer, 0, count);
            bool hasData = bytesRead > 0;
            // Reports the byte count, and whether any bytes were read.
            return new ReadResult {v = (int) bytesRead, d = hasData, c = hasData ? StringTable.d(2013437506) : null};
        }

        if (count == 0) {
            return new ReadResult {};
        }

        // Only a negative count reaches this throw.
        throw new ArgumentOutOfRangeException(StringTable.d(2013437535));
    }
    public override void SetSource(SourceStream stream)
    {
        source = stream;
        position = 0;
    }
    private long ReadFromSource(byte[] buffer, int offset, int count)
    {
        SourceStream current = source;
        // For a base offset of 1000 and position 20, reading starts at 1020. With a segment length
        // of 50 and a count of 100, at most 30 bytes are read.
        long start = current.nds() + position;
        long available = Math.Min(current.v() - position, count);
        long bytesRead = source.ndt()
            .d(buffer, offset, start, available);
        // Advances by the bytes actually read, so the next call continues from there.
        position += bytesRead;
        return bytesRead;
    }
}
