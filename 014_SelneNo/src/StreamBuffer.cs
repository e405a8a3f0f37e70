/*
 * Serves byte reads from a StreamContainer through an ack chunk reader. readPosition and
 * chunkLength track where the current chunk lies in the array returned by uyz. ReadBytes copies
 * from that array and asks uzg for more data when the chunk runs out. Disposal releases the
 * wrapped stream.
 */
using System;
using SelneNo;

internal sealed class StreamBuffer : DisposableObject
{
    /// <summary>
    /// 8388608 = 8 × 1024 × 1024, the largest amount passed to uzf in one call.
    /// </summary>
    private const long MaxChunkSize = 8388608L;

    private readonly ack chunkReader;
    private int readPosition;
    private int chunkLength;
    private StreamContainer stream;

    public StreamBuffer(StreamContainer primitiveStream)
    {
        this.stream = primitiveStream;
        this.chunkReader = new ack(primitiveStream);
    }

    internal bool IsAtEnd()
    {
        return this.chunkReader.uzb();
    }

    public void Write(byte[] buffer, int offset, int count)
    {
        this.chunkReader.uzh(buffer, offset, count);
    }

    internal void Advance(long amount)
    {
        // Advance(20000000) passes 8388608; smaller amounts pass unchanged.
        long size = amount > MaxChunkSize ? MaxChunkSize : amount;
        this.chunkReader.uzf(size);
    }

    internal void Flush()
    {
        this.chunkReader.uzf(MaxChunkSize);
    }

    internal byte[] ReadBytes(int amount)
    {
        byte[] bytes = new byte[amount];
        this.ReadBytes(bytes, 0, amount);
        return bytes;
    }
    internal void ReadBytes(byte[] bytes, int pos, int amount)
    {
        if (amount == 0)
            return;

        // Bytes left in the chunk are chunkLength − (readPosition − uzd()). With chunkLength 100,
        // readPosition 130 and uzd() 50, that is 100 − 80 = 20.
        if ((this.chunkLength - (this.readPosition - this.chunkReader.uzd())) >= amount)
        {
            Array.Copy(this.chunkReader.uyz(), this.readPosition, bytes, pos, amount);
            this.readPosition += amount;
        }
        else
        {
            // The rest of the current chunk is copied first, then the loop fetches further chunks
            // until the request is filled.
            int offset = this.chunkLength - (this.readPosition - this.chunkReader.uzd());
            Array.Copy(this.chunkReader.uyz(), this.readPosition, bytes, pos, offset);
            this.readPosition += offset;

            while (offset < amount)
            {
                int size = this.chunkReader.uzg();
                // A size of 0 ends the read early. The rest of the target stays unchanged, which
                // is zeros for the array made by ReadBytes(int).
                if (size == 0)
                    return;

                // Each new chunk starts at uzd(), and its usable length is the size minus that
                // start.
                this.readPosition = this.chunkReader.uzd();
                this.chunkLength = size - this.chunkReader.uzd();

                if ((this.chunkLength + offset) >= amount)
                {
                    Array.Copy(this.chunkReader.uyz(), this.readPosition, bytes, pos + offset, amount - offset);
                    this.readPosition += amount - offset;
                    break;
                }
                else
                {
                    Array.Copy(this.chunkReader.uyz(), this.readPosition, bytes, pos + offset, this.chunkLength);
                    this.readPosition += this.chunkLength;
                    offset += this.chunkLength;
                }
            }
        }
    }

    /// <summary>
    /// Disposes streams
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Clearing the reference makes a second dispose skip the stream.
        if (this.stream != null)
        {
            this.stream.Dispose();
            this.stream = null;
        }

        base.ReleaseManagedResources();
    }
}
