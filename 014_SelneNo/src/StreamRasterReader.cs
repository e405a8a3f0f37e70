/*
 * Base for readers of raw PSD channel data from a shared stream container; each reader tracks its
 * own position and takes the container's lock for every read. The constructor derives the bytes
 * per row from the header's width and bit depth. GetElapsed uses that value to give the offset
 * just past height times channel count rows.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Label]
internal abstract class StreamRasterReader : ITimedSource2, ISyncObject {
    private readonly StreamContainer stream;
    private readonly PsdHeader header;
    private readonly long dataOffset;
    private readonly int bytesPerRow;
    private long position;
    public abstract void Tick();
    private readonly object syncRoot = new object();
    internal StreamRasterReader(StreamContainer container, long offset, PsdHeader psdHeader) {
        if (container == null) {
            throw new ArgumentNullException(StringTable.GetString(1522714800));
        }
        if (psdHeader == null) {
            throw new ArgumentNullException(StringTable.GetString(1522714789));
        }
        lock (container.SyncRoot) {
            stream = container;
            // The position is captured under the container's lock, so it matches the stream state
            // that other readers see.
            position = container.Position;
        }
        header = psdHeader;
        dataOffset = offset;
        if (header.GetBitsPerChannel() == 1) {
            // One bit per pixel rounds up to whole bytes, e.g. width 10 gives 2; other depths use
            // width * bits / 8, e.g. width 10 at 16 bits gives 20.
            bytesPerRow = (psdHeader.GetWidth() + 7) / 8;
            return;
        }
        bytesPerRow = psdHeader.GetWidth() * header.GetBitsPerChannel() / 8;
    }
    public virtual long GetElapsed() {
        // E.g. offset 100, 20 bytes per row, height 5 and 3 channels give 100 + 300 = 400.
        return dataOffset + (long)bytesPerRow * (header.GetHeight() * header.GetChannelCount());
    }
    protected StreamContainer GetStream() {
        return stream;
    }
    protected PsdHeader GetHeader() {
        return header;
    }
    protected long GetDataOffset() {
        return dataOffset;
    }
    protected int GetBytesPerRow() {
        return bytesPerRow;
    }
    protected long GetPosition() {
        return position;
    }
    protected void SetPosition(long value) {
        position = value;
    }
    protected void ReadExactly(byte[] buffer) {
        lock (stream.SyncRoot) {
            // A single Read call must return the full count; a short read throws instead of
            // retrying.
            if (stream.Read(buffer) != buffer.Length) {
                throw new PsdImageException(StringTable.GetString(1522714798));
            }
            position = GetStream().Position;
        }
    }
    protected void ReadExactly(byte[] buffer, int offset, int count) {
        lock (stream.SyncRoot) {
            if (stream.Read(buffer, offset, count) != count) {
                throw new PsdImageException(StringTable.GetString(1522714798));
            }
            position = GetStream().Position;
        }
    }
    /// <summary>
    /// This hands out the container's lock, so derived code that locks it is serialized with
    /// ReadExactly.
    /// </summary>
    public object SyncRoot {
        get {
            if (stream == null) {
                return syncRoot;
            }
            return stream.SyncRoot;
        }
    }
}
