/*
 * Holds the input and output buffer cursors, running byte totals and checksum that a deflate or
 * inflate engine reads and advances while it works. Each public method forwards to the engine made
 * by its Init or Start call and returns -2 when that engine is absent, including after End has
 * cleared it. The deflater pulls bytes through ReadInput, which also updates the checksum, and
 * pushes them out through FlushPendingOutput, so the input and output buffer, offset and available
 * fields must be set before each Deflate call.
 */
using System;

internal sealed class CompressionContext
{
    public byte[] inputBuffer;
    public int inputOffset;
    public int inputAvailable;
    public long inputTotal;
    public byte[] outputBuffer;
    public int outputOffset;
    public int outputAvailable;
    public long outputTotal;
    public string message;
    internal Deflater deflateState;
    internal Inflater inflateState;
    internal int dataType;
    public long checksum;
    internal ChecksumCalculator checksumHelper = new ChecksumCalculator();

    public CompressionContext()
    {
    }

    public int InitInflate()
    {
        // Uses a window of 15 bits; StartInflateWindow takes a caller-chosen size.
        return StartInflateWindow(15);
    }

    public int Inflate()
    {
        if (inflateState == null)
        {
            return -2;
        }
        return inflateState.Inflate(this);
    }

    public int StartInflateWindow(int windowBits)
    {
        // Each call discards any earlier inflater state and starts a fresh one.
        inflateState = new Inflater();
        return inflateState.Initialize(this, windowBits);
    }

    public int FlushInflate(int flush)
    {
        if (inflateState == null)
        {
            return -2;
        }
        return inflateState.Flush(this, flush);
    }

    public int EndInflate()
    {
        if (inflateState == null)
        {
            return -2;
        }
        int result = inflateState.End(this);
        // Cleared after End so later calls on this side return -2 until a new Init.
        inflateState = null;
        return result;
    }

    public int SyncInflate()
    {
        if (inflateState == null)
        {
            return -2;
        }
        return inflateState.Sync(this);
    }

    public int SetInflateDictionary(byte[] dictionary, int length)
    {
        if (inflateState == null)
        {
            return -2;
        }
        return inflateState.SetDictionary(this, dictionary, length);
    }

    public int InitDeflate(int level)
    {
        return StartDeflate(level, 15);
    }

    public int StartDeflate(int level, int windowBits)
    {
        deflateState = new Deflater();
        return deflateState.Initialize(this, level, windowBits);
    }

    public int Deflate(int flush)
    {
        if (deflateState == null)
        {
            return -2;
        }
        return deflateState.Deflate(this, flush);
    }

    public int EndDeflate()
    {
        if (deflateState == null)
        {
            return -2;
        }
        int result = deflateState.End();
        deflateState = null;
        return result;
    }

    /// <summary>
    /// Forwards level and strategy to the deflater's SetParameters; no flush value is involved.
    /// </summary>
    public int FlushDeflate(int level, int strategy)
    {
        if (deflateState == null)
        {
            return -2;
        }
        return deflateState.SetParameters(this, level, strategy);
    }

    public int SetDeflateDictionary(byte[] dictionary, int length)
    {
        if (deflateState == null)
        {
            return -2;
        }
        return deflateState.SetDictionary(this, dictionary, length);
    }

    /// <summary>
    /// Copies as much pending deflater output as fits: with 100 pending bytes and 40 free output
    /// bytes, 40 are copied, pendingOffset moves 40 ahead and 60 stay pending; the pending offset
    /// returns to 0 only once nothing is left, so the next data starts at the buffer front.
    /// </summary>
    internal void FlushPendingOutput()
    {
        int count = deflateState.pendingCount;
        if (count > outputAvailable)
        {
            count = outputAvailable;
        }
        if (count == 0)
        {
            return;
        }

        Buffer.BlockCopy(deflateState.pendingBuffer, deflateState.pendingOffset, outputBuffer, outputOffset, count);
        outputOffset += count;
        deflateState.pendingOffset += count;
        outputTotal += count;
        outputAvailable -= count;
        deflateState.pendingCount -= count;
        if (deflateState.pendingCount == 0)
        {
            deflateState.pendingOffset = 0;
        }
    }

    /// <summary>
    /// Moves up to size input bytes into buffer and returns the count, 0 when no input is left. It
    /// reads deflateState.noHeader, so a deflater must exist; when that flag is 0 the checksum is
    /// folded over the bytes at their current inputOffset before the offset advances.
    /// </summary>
    internal int ReadInput(byte[] buffer, int offset, int size)
    {
        int count = inputAvailable;
        if (count > size)
        {
            count = size;
        }
        if (count == 0)
        {
            return 0;
        }

        inputAvailable -= count;
        if (deflateState.noHeader == 0)
        {
            checksum = checksumHelper.Update(checksum, inputBuffer, inputOffset, count);
        }

        Buffer.BlockCopy(inputBuffer, inputOffset, buffer, offset, count);
        inputOffset += count;
        inputTotal += count;
        return count;
    }

    /// <summary>
    /// Drops the buffer, message and checksum helper references; the engine state fields are left
    /// as they are.
    /// </summary>
    public void ReleaseBuffers()
    {
        inputBuffer = null;
        outputBuffer = null;
        message = null;
        checksumHelper = null;
    }
}
