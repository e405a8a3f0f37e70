/*
 * Wraps a deflate engine and exposes its input and output state as public buffer fields, which the
 * engine reads and advances through this object. The constructor sets the engine up at once with
 * level 6 and a header, and the Initialize overloads replace it with a new one. Deflate and Flush
 * then drive the engine, and Finish ends it and drops it, so any later Deflate, Flush or Finish
 * throws until Initialize is called again. The engine calls CopyPending to move its compressed
 * bytes into OutputBuffer and ReadOutput to take bytes from InputBuffer.
 */
using System;
using SelneNo.CoreExceptions;

/// <summary>
/// A zlib deflate codec.
/// </summary>
internal sealed class Deflater
{
    /// <summary>
    /// Callers fill these input fields. ReadOutput consumes them: it moves InputOffset forward and
    /// lowers InputRemaining by the same amount.
    /// </summary>
    public byte[] InputBuffer;
    public int InputOffset;
    public int InputRemaining;
    public long TotalIn;
    /// <summary>
    /// CopyPending fills the output window: OutputOffset is where the next byte goes and
    /// OutputRemaining is how much room is left.
    /// </summary>
    public byte[] OutputBuffer;
    public int OutputOffset;
    public int OutputRemaining;
    public long TotalOut;
    public int ReservedCount;
    /// <summary>
    /// Null before initialization and after Finish, and each public operation checks for that.
    /// </summary>
    internal DeflateEngine Engine;

    /// <summary>
    /// A running Adler-32 of the consumed input. ReadOutput updates it only while the engine wants
    /// a header.
    /// </summary>
    private long checksum;

    /// <summary>
    ///  The default value for a window bits parameter
    /// </summary>
    public int WindowBits = 15;
    private int level = 6;

    /// <summary>
    /// Throws if the engine reports a non-zero status when set up with the default level and a
    /// header.
    /// </summary>
    public Deflater()
    {
        if (Initialize() != 0)
        {
            throw new CompressorException("Cannot initialize ZlibCodec");
        }
    }

    public long GetChecksum()
    {
        return this.checksum;
    }

    public void SetChecksum(long value)
    {
        this.checksum = value;
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    public int Initialize(int level)
    {
        SetLevel(level);
        // Sets the level first, because InitializeCore passes GetLevel() to the new engine.
        return InitializeCore(true);
    }

    public int Initialize(int level, bool withHeader)
    {
        SetLevel(level);
        return InitializeCore(withHeader);
    }

    public int Deflate(bool flush)
    {
        if (Engine == null)
        {
            throw new CompressorException(StringTable.GetString(1522893156));
        }
        return Engine.Deflate(flush);
    }

    public int Finish()
    {
        if (Engine == null)
        {
            throw new CompressorException(StringTable.GetString(1522893156));
        }

        // The engine is released even when End returns a non-zero status.
        int result = Engine.End();
        Engine = null;
        return result;
    }

    public void Flush()
    {
        if (Engine == null)
        {
            throw new CompressorException(StringTable.GetString(1522893156));
        }

        Engine.Flush();
    }

    /// <summary>
    /// Copies pending compressed bytes to the output buffer.
    /// </summary>
    internal void CopyPending()
    {
        // Copies only what fits. For example, 500 pending bytes with 200 bytes of output room
        // copies 200 and leaves 300 pending.
        int count = Engine.GetPendingCount();
        if (count > OutputRemaining)
            count = OutputRemaining;
        if (count == 0)
            return;

        // Checks that both the source range and the destination range lie inside their arrays
        // before copying.
        if (Engine.GetPendingBuffer().Length <= Engine.GetPendingOffset() || OutputBuffer.Length <= OutputOffset ||
            Engine.GetPendingBuffer().Length < Engine.GetPendingOffset() + count ||
            OutputBuffer.Length < OutputOffset + count)
        {
            throw new CompressorException(String.Format("Can't read {0} bytes from the pending buffer", Engine.GetPendingBuffer().Length, Engine.GetPendingCount()));
        }

        Array.Copy(Engine.GetPendingBuffer(), Engine.GetPendingOffset(), OutputBuffer, OutputOffset, count);

        OutputOffset += count;
        TotalOut += count;
        OutputRemaining -= count;

        // When the pending data is drained the offset goes back to 0, so the next pending bytes
        // start at the front of the buffer. Otherwise it moves past the bytes just copied.
        Engine.SetPendingCount(Engine.GetPendingCount() - count);
        if (Engine.GetPendingCount() == 0)
        {
            Engine.SetPendingOffset(0);
            return;
        }

        Engine.SetPendingOffset(Engine.GetPendingOffset() + count);
    }

    internal int ReadOutput(byte[] buffer, int start, int count)
    {
        // Takes the smaller of the available input and count. For example, 100 bytes left with
        // count 40 copies 40 and leaves 60. It returns 0 when no input is left.
        var workLength = InputRemaining;
        if (workLength > count)
            workLength = count;
        if (workLength == 0)
            return 0;
        InputRemaining -= workLength;

        if (Engine.GetWantHeader())
        {
            // The checksum is computed over the bytes before they are copied, so it covers exactly
            // the input handed to the engine.
            SetChecksum(Adler32.Compute((uint)GetChecksum(), InputBuffer, InputOffset, workLength));
        }

        Array.Copy(InputBuffer, InputOffset, buffer, start, workLength);

        InputOffset += workLength;
        TotalIn += workLength;
        return workLength;
    }

    private int InitializeCore(bool withHeader)
    {
        Engine = new DeflateEngine();
        Engine.SetWantHeader(withHeader);

        return Engine.Initialize(this, GetLevel());
    }

    private int Initialize()
    {
        return InitializeCore(true);
    }
}
