/*
 * Base for readers that pull PSD raster rows from a stream. It holds the header, the offset where
 * pixel data begins, the bytes per row and a remembered stream position. Subclasses read through
 * ReadExactly, which holds the stream's SyncRoot lock during each read and records the new
 * position. Subclasses implement Rewind.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal abstract class StreamedRaster : IPositionable2, ISyncLocked
{
    #region Fields

    private readonly StreamContainer stream;
    private readonly PsdHeader header;
    private readonly long dataOffset;
    private readonly int rowStride;
    private readonly object syncRoot = new object();
    private long position;

    #endregion

    #region Constructors

    internal StreamedRaster(StreamContainer stream, long dataOffset, PsdHeader header)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923675045));
        }

        if (header == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923675104));
        }

        lock (stream.SyncRoot)
        {
            this.stream = stream;
            this.position = stream.Position;
        }

        this.header = header;
        this.dataOffset = dataOffset;

        // One-bit rows are rounded up to whole bytes, so width 10 gives (10 + 7) / 8 = 2. Other
        // depths use width times bits divided by 8, so width 10 at 16 bits gives 20.
        if (this.header.GetBitsPerChannel() == 1)
        {
            this.rowStride = (header.GetWidth() + 7) / 8;
            return;
        }

        this.rowStride = header.GetWidth() * this.header.GetBitsPerChannel() / 8;
    }

    #endregion

    #region Properties

    public virtual long DataEnd
    {
        // Assumes one row per image line per channel after dataOffset. Example: stride 20, height
        // 4 and 3 channels end 240 bytes past dataOffset.
        get { return dataOffset + (long)rowStride * (header.GetHeight() * header.GetChannelCount()); }
    }

    public object SyncRoot
    {
        get { return stream != null ? stream.SyncRoot : syncRoot; }
    }

    #endregion

    #region Methods

    public abstract void Rewind();

    protected StreamContainer GetStream()
    {
        return stream;
    }

    protected PsdHeader GetPixelFormat()
    {
        return header;
    }

    protected long GetDataOffset()
    {
        return dataOffset;
    }

    protected int GetRowStride()
    {
        return rowStride;
    }

    protected long GetPosition()
    {
        return position;
    }

    protected void SetPosition(long value)
    {
        position = value;
    }

    /// <summary>
    /// A read that returns fewer bytes than asked throws PsdImageException. On success, position
    /// takes the stream's position after the read.
    /// </summary>
    protected void ReadExactly(byte[] buffer)
    {
        lock (stream.SyncRoot)
        {
            if (stream.Read(buffer) != buffer.Length)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923675083));
            }

            position = GetStream().Position;
        }
    }

    protected void ReadExactly(byte[] buffer, int offset, int count)
    {
        lock (stream.SyncRoot)
        {
            if (stream.Read(buffer, offset, count) != count)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923675083));
            }

            position = GetStream().Position;
        }
    }

    #endregion
}
