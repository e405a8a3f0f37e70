/*
 * Buffers data pulled from a DeflateBlockReader into one byte array. Allocate resets the reader
 * and sizes the array, and it must come first because Buffer is null until then. FillBuffer reads
 * more data into Buffer and advances dataLength until the reader signals the end. WriteBytes
 * passes bytes straight to the reader.
 */
using System;
using Aspose.PSD;

internal sealed class ChunkBuffer2
{
    public ChunkBuffer2(StreamContainer container)
    {
        this.blockReader = new DeflateBlockReader(container);
    }

    internal byte[] Buffer
    {
        get
        {
            return this.buffer;
        }
        private set
        {
            this.buffer = value;
        }
    }

    internal bool IsEndOfData
    {
        get
        {
            return this.isEndOfData;
        }
        private set
        {
            this.isEndOfData = value;
        }
    }

    internal int BufferLength
    {
        get
        {
            return this.bufferLength;
        }
        private set
        {
            this.bufferLength = value;
        }
    }

    internal void Allocate(long size)
    {
        this.blockReader.arsn();
        this.Buffer = new byte[size];
    }

    internal int FillBuffer()
    {
        if (this.IsEndOfData)
        {
            // Once the end has been reached, later calls read nothing and return 0.
            return 0;
        }
        int num = this.dataLength;
        int num2 = this.blockReader.uoi(this.Buffer, ref this.dataLength);
        this.IsEndOfData = (num2 & 1) == 1 || !this.blockReader.uoi();
        // When a fill pushes the total past 262144 bytes, the front half of the earlier data is
        // dropped, but only if that half exceeds 131072. An earlier length of 300000 shifts out
        // 150000 bytes and sets BufferLength to 150000. An earlier length of 200000 keeps
        // everything, and BufferLength stays 200000.
        if (num > 0 && this.dataLength > 262144)
        {
            int num3 = num / 2;
            num3 = ((num3 > 131072) ? num3 : 0);
            if (num3 > 0)
            {
                Array.Copy(this.Buffer, num3, this.Buffer, 0, this.dataLength - num3);
                this.dataLength -= num3;
            }
            this.BufferLength = num - num3;
        }
        else
        {
            this.BufferLength = num;
        }
        return this.dataLength;
    }

    internal void WriteBytes(byte[] data, int offset, int count)
    {
        this.blockReader.uoi(data, offset, count);
    }

    private readonly DeflateBlockReader blockReader;

    private int dataLength;

    private byte[] buffer;

    private bool isEndOfData;

    private int bufferLength;
}
