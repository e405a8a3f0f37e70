/*
 * Wraps a big-endian output stream and packs written bytes into framed chunks. Each chunk is a
 * 4-byte data length, a fixed 4-byte tag, up to 32767 data bytes and a CRC computed over the tag
 * and data. Writes collect in chunkBuffer (tag plus data) and are framed only when the buffer
 * overflows or Flush runs. Position translates between the logical data offset and the output
 * offset by counting the 12 framing bytes each chunk adds. GetValue and SetValue snapshot and
 * restore the fill count, dirty flag and output position, but not the buffered bytes.
 */
using System.IO;
using System;
using ZenviNor;

internal sealed class ChunkedWriteStream : System.IO.Stream, IValueHolder
{
    private readonly BigEndianStream output;
    private readonly long startPosition;
    /// <summary>
    /// 4 tag bytes plus at most 32767 data bytes per chunk.
    /// </summary>
    private readonly byte[] chunkBuffer = new byte[32771];
    private long maxPosition;
    private bool isDirty;
    private int bufferUsed;

    public ChunkedWriteStream(BigEndianStream stream)
    {
        this.output = stream;
        this.startPosition = stream.Position;
        this.maxPosition = 0L;
        this.isDirty = false;
    }

    public override System.Boolean CanRead
    {
        get
        {
            return false;
        }
    }

    public override System.Boolean CanSeek
    {
        get
        {
            return this.output.CanSeek;
        }
    }

    public override System.Boolean CanWrite
    {
        get
        {
            return this.output.CanWrite;
        }
    }

    public override System.Int64 Length
    {
        get
        {
            return this.output.Length;
        }
    }

    public override System.Int64 Position
    {
        get
        {
            var longBlockSize = 0x7FFF;
            var shortBlockSize = 0x000C;

            // Pending bytes count as if framed: bufferUsed already includes the 4-byte tag, and
            // the +4 adds the length field.
            var value = this.output.Position + (this.bufferUsed > 0 ? this.bufferUsed + 4 : 0) - this.startPosition;
            
            var local2 = value / (longBlockSize + shortBlockSize);//actually, written blocks count
            // Example: after 100 unflushed bytes, bufferUsed is 104 and value is 108; there are no
            // full chunks, and the remainder subtracts the 8 header bytes, giving 100.
            var local1 = value - local2 * shortBlockSize;
            
            if (value % (longBlockSize + shortBlockSize) > 0)
                local1 -= 8;
            
            return local1;
        }
        set
        {
            var longBlockSize = 0x7FFF + 4 + 8;
            var shortBlockSize = 0x000C;

            if (value < 0L)
                throw new ArgumentOutOfRangeException("value");
            // 32779 minus 12 gives 32767 data bytes per full chunk. Example: value 40000 gives one
            // full chunk, so the output offset is start + 40000 + 8 + 12 = start + 40020. That is
            // 32779 bytes for the first chunk, 8 for the second header, and 7233 data bytes.
            var local1 = value / (longBlockSize - shortBlockSize);
            this.output.Position = this.startPosition + value + 8 /*first header*/ +
                                 local1/*count headers after writing first chunk*/ * 12 /*next block headers size*/;
            if (this.maxPosition < value)
                this.maxPosition = value;
        }
    }
    public override void Flush()
    {
        // A clean stream writes nothing, so flushing twice never emits an empty chunk.
        if (!this.isDirty)
            return;
        this.WriteChunk();
        this.isDirty = false;
        this.output.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    public override void Write(byte[] buffer, int offset, int count)
    {
        // Zero or negative counts neither start a chunk nor mark the stream dirty.
        if (count <= 0)
            return;
        this.AppendToChunk(buffer, offset, count);
        this.isDirty = true;
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        switch (origin)
        {
            case System.IO.SeekOrigin.Begin:
                this.Position = offset;
                break;
            case System.IO.SeekOrigin.Current:
                // Uses the translated getter, so the offset is relative to logical data, not
                // framed bytes.
                this.Position = this.Position + offset;
                break;
            case System.IO.SeekOrigin.End:
                this.Position = this.Length + offset;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this.Position;
    }
    public override void SetLength(long value)
    {
    }

    public object GetValue()
    {
        var state = new ChunkedWriteStream.StreamState();
        state.SetIsDirty(this.isDirty);
        state.SetBufferUsed(this.bufferUsed);
        state.SetPosition(this.output.Position);
        return state;
    }

    public void SetValue(
        object data)
    {
        if (!(data is ChunkedWriteStream.StreamState state))
            return;
        this.isDirty = state.GetIsDirty();
        this.bufferUsed = state.GetBufferUsed();
        this.output.Position = state.GetPosition();
    }

    private void StartChunk()
    {
        BigEndianConverter.WriteUInt32BigEndian(1229209940U, this.chunkBuffer, 0);
        this.bufferUsed = 4;
    }

    private void WriteChunk()
    {
        // Caps the declared length at one chunk's data capacity; the CRC covers the same tag and
        // data bytes that were written.
        int val1 = Math.Min(32767, this.bufferUsed - 4);
        this.output.WriteUInt32((uint)val1);
        this.output.Write(this.chunkBuffer, 0, val1 + 4);
        int num = Crc32Calculator3.Compute(this.chunkBuffer, val1 + 4);
        this.output.WriteUInt32((uint)num);
        // Resetting to 0 makes the next append call StartChunk and write a fresh tag.
        this.bufferUsed = 0;
    }

    private void AppendToChunk(byte[] buffer, int offset, int count)
    {
        if (this.bufferUsed == 0)
            this.StartChunk();
        // On overflow, the chunk is filled to exactly 32771 bytes and framed, and the rest
        // recurses into a new chunk. Example: with bufferUsed 32000 and count 1000, 771 bytes fill
        // this chunk and the remaining 229 leave bufferUsed at 233.
        if (count + this.bufferUsed > this.chunkBuffer.Length)
        {
            int num = this.chunkBuffer.Length - this.bufferUsed;
            this.AppendToChunk(buffer, offset, num);
            this.WriteChunk();
            this.AppendToChunk(buffer, offset + num, count - num);
        }
        else
        {
            System.Array.Copy((System.Array)buffer, offset, (System.Array)this.chunkBuffer, this.bufferUsed, count);
            this.bufferUsed += count;
        }
    }
    /// <summary>
    /// Plain snapshot passed out through GetValue; SetValue ignores any other object type.
    /// </summary>
    private sealed class StreamState
    {
        private int bufferUsed;
        private long position;
        private bool isDirty;

        public int GetBufferUsed()
        {
            return this.bufferUsed;
        }

        public void SetBufferUsed(int value)
        {
            this.bufferUsed = value;
        }

        public long GetPosition()
        {
            return this.position;
        }

        public void SetPosition(long value)
        {
            this.position = value;
        }

        public bool GetIsDirty()
        {
            return this.isDirty;
        }

        public void SetIsDirty(bool value)
        {
            this.isDirty = value;
        }
    }
}
