/*
 * Write-only stream that frames everything written to it into length-prefixed chunks on an
 * underlying big-endian stream. Write copies bytes into a buffer that always begins with a fixed
 * 4-byte tag. When the buffer fills, or on Flush, WriteChunk emits a 4-byte data length, then the
 * tag and data, then a 4-byte checksum over tag and data. Position converts between logical data
 * offsets and framed offsets, with 12 framing bytes per full chunk. GetValue and SetValue save and
 * restore the pending flag, the buffered length and the underlying position.
 */
using Aspose.PSD;
using System;
using System.IO;

internal sealed partial class ChunkedWriteStream : Stream, IValueHolder
{
    private readonly BigEndianStream stream;

    private readonly long startPosition;

    private long maxPosition;

    private bool hasPendingData;

    private int bufferLength;

    /// <summary>
    /// Holds the 4-byte tag plus up to 32767 data bytes, the most that one chunk carries.
    /// </summary>
    private readonly byte[] buffer = new byte[32771];

    public override bool CanRead
    {
        get
        {
            return false;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return this.stream.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return this.stream.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            return this.stream.Length;
        }
    }

    public override long Position
    {
        get
        {
            // Counts framed bytes from the start, including the buffered chunk and its 4-byte
            // length that is not yet written. A full chunk occupies 32779 bytes, 12 of them
            // framing, and a partial chunk has 8 framing bytes ahead of its data. Example: 100
            // buffered bytes give bufferLength 104 and offset 108, with no full chunks and
            // remainder 108, so Position is 100.
            long offset = (this.stream.Position + (this.bufferLength > 0 ? (long)this.bufferLength + 4 : 0) - this.startPosition);
            long chunkCount = offset / (long)32779;
            long position = offset - chunkCount * (long)12;
            if (offset % (long)32779 > (long)0)
            {
                position = position - (long)8;
            }
            return position;
        }
        set
        {
            if (value < (long)0)
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109619844));
            }
            long chunkCount = value / (long)32767;
            // Skips the first chunk's length and tag (8 bytes) plus 12 for every full chunk before
            // value, so value 100 maps to startPosition + 108.
            this.stream.Position = this.startPosition + value + (long)8 + chunkCount * 12;
            if (this.maxPosition < value)
            {
                this.maxPosition = value;
            }
        }
    }

    public ChunkedWriteStream(BigEndianStream stream)
    {
        this.stream = stream;
        this.startPosition = stream.Position;
        this.maxPosition = (long)0;
        this.hasPendingData = false;
    }

    public override void Flush()
    {
        // With nothing pending, Flush writes no chunk and does not flush the underlying stream
        // either.
        if (!this.hasPendingData)
        {
            return;
        }
        this.WriteChunk();
        this.hasPendingData = false;
        this.stream.Flush();
    }

    public override int Read(byte[] data, int offset, int count)
    {
        throw new NotSupportedException();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        SeekOrigin seekOrigin = origin;
        switch (seekOrigin)
        {
            case SeekOrigin.Begin:
            {
                this.Position = offset;
                break;
            }
            case SeekOrigin.Current:
            {
                this.Position = this.Position + offset;
                break;
            }
            case SeekOrigin.End:
            {
                // End is measured from the underlying stream's length, which includes framing
                // bytes.
                this.Position = this.Length + offset;
                break;
            }
            default:
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109619891));
            }
        }
        return this.Position;
    }

    public override void SetLength(long value)
    {
    }

    public object GetValue()
    {
        ChunkedWriteStream.SavedState state = new ChunkedWriteStream.SavedState();
        // The buffered bytes are not captured, so after SetValue the buffer holds whatever was
        // last written into it.
        state.SetHasPendingData(this.hasPendingData);
        state.SetBufferLength(this.bufferLength);
        state.SetStreamPosition(this.stream.Position);
        return state;
    }

    public void SetValue(object value)
    {
        ChunkedWriteStream.SavedState state = value as ChunkedWriteStream.SavedState;
        // Any value that is not a SavedState leaves the stream unchanged.
        if (state == null)
        {
            return;
        }
        this.hasPendingData = state.GetHasPendingData();
        this.bufferLength = state.GetBufferLength();
        this.stream.Position = state.GetStreamPosition();
    }

    public override void Write(byte[] data, int offset, int count)
    {
        // Zero or negative counts are ignored and do not mark data as pending.
        if (count <= 0)
        {
            return;
        }
        this.AppendToBuffer(data, offset, count);
        this.hasPendingData = true;
    }

    private void StartChunk()
    {
        BigEndianConverter.WriteBytes(1229209940u, this.buffer, (long)0);
        this.bufferLength = 4;
    }

    private void AppendToBuffer(byte[] data, int offset, int count)
    {
        if (this.bufferLength == 0)
        {
            this.StartChunk();
        }
        // On overflow, the buffer is filled to 32771 bytes and written as a chunk, then the method
        // recurses with the rest, which starts a new chunk. With 4 bytes used, 40000 bytes split
        // into 32767 and 7233.
        if (count + this.bufferLength > (int)this.buffer.Length)
        {
            int length = (int)this.buffer.Length - this.bufferLength;
            this.AppendToBuffer(data, offset, length);
            this.WriteChunk();
            this.AppendToBuffer(data, offset + length, count - length);
            return;
        }
        Array.Copy(data, offset, this.buffer, this.bufferLength, count);
        this.bufferLength += count;
    }

    private void WriteChunk()
    {
        // bufferLength includes the tag, so the payload is bufferLength minus 4. The stored length
        // counts data only, while the write and the checksum cover tag plus data.
        int length = Math.Min(32767, this.bufferLength - 4);
        this.stream.WriteUInt32((uint)length);
        this.stream.Write(this.buffer, 0, length + 4);
        int checksum = ByteCounter.tsp(this.buffer, length + 4);
        this.stream.WriteUInt32((uint)checksum);
        this.bufferLength = 0;
    }

    private sealed partial class SavedState
    {
        private int bufferLength;

        private long streamPosition;

        private bool hasPendingData;

        public SavedState()
        {
        }
    }
}
