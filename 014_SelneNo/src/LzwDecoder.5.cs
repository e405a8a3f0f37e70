/*
 * Reads variable-width codes from a stream stored as length-prefixed blocks. ReadCode pulls buffer
 * bytes into a bit accumulator with the lowest bits first, and calls ReadBlock to refill buffer
 * when it runs out. basePosition records where the next block starts, so ReadBlock seeks the
 * shared container back to it, while holding the container's lock, before each read.
 */
using System;
using SelneNo;

internal partial class LzwDecoder : CodeStreamBase
{
    protected LzwDecoder(StreamContainer stream, int codeSize, kp options, int blockLength) : base(codeSize, options)
    {
        basePosition = 0;
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings.alzw(1652385414));
        }

        lock (stream.SyncRoot)
        {
            container = stream;
            basePosition = container.Position;
        }

        // buffer has room for blockSize leading bytes plus up to 255 block bytes. Setting both
        // bufferCount and bufferIndex to blockSize marks the buffer as empty, so the first
        // ReadCode calls ReadBlock.
        blockSize = blockLength;
        buffer = new byte[255 + blockSize];
        bufferCount = blockSize;
        bufferIndex = blockSize;
    }

    protected byte[] GetBuffer()
    {
        return buffer;
    }

    protected void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    protected StreamContainer GetContainer()
    {
        return container;
    }

    protected override mae ReadCode()
    {
        mae result = default(mae);
        result.cozm = true;
        int code = EoiCode;
        // Each byte is placed above the bits already held until at least cllt() bits are
        // available. For example, 3 bits held plus one byte gives 11.
        while (bitCount < cllt())
        {
            if (bufferIndex < bufferCount)
            {
                bitBuffer = buffer[bufferIndex++] << bitCount | bitBuffer;
                bitCount += 8;
                continue;
            }

            mae block = ReadBlock();
            // A failed block read is returned as it is, with its message in cozo.
            if (!block.cozm)
            {
                return block;
            }

            bufferCount = block.cozn;
            // A zero-length block ends the data: the loop stops and the code stays EoiCode.
            if (bufferCount <= 0)
            {
                break;
            }

            // The block's bytes are then read from index blockSize up to blockSize plus the block
            // length.
            bufferCount += blockSize;
            bufferIndex = blockSize;
        }

        if (bufferCount > 0)
        {
            // The cllv() mask takes the low cllt() bits as the code, and those bits are then
            // shifted out.
            code = bitBuffer & cllv();
            bitBuffer >>= cllt();
            bitCount -= cllt();
        }

        result.cozn = code;
        return result;
    }

    protected virtual mae ReadBlock()
    {
        mae result = default(mae);
        result.cozm = false;
        lock (container.SyncRoot)
        {
            try
            {
                // The finally block updates basePosition even when a read fails, so the next block
                // read continues after whatever bytes were consumed.
                container.Position = basePosition;
                if (container.Read(buffer, 0, 1) != 1)
                {
                    result.cozo = ResourceStrings.alzw(1652385523);
                }
                else
                {
                    // The first byte gives the block length, from 0 to 255, and the block is
                    // accepted only if that many bytes follow it.
                    int length = buffer[0];
                    if (container.Read(buffer, 1, length) == length)
                    {
                        result.cozm = true;
                        result.cozn = length;
                    }
                    else
                    {
                        result.cozo = ResourceStrings.alzw(1652385523);
                    }
                }
            }
            finally
            {
                basePosition = container.Position;
            }
        }

        return result;
    }
}
