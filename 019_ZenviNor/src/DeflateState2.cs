using System;
using ZenviNor.CadExceptions;

/// <summary>
/// Holds the buffers, counters and engine of a deflate stream.
/// </summary>
internal sealed class DeflateState2
{
    /// <summary>
    /// Input data.
    /// </summary>
    public byte[] inputBuffer;
    /// <summary>
    /// Index of next byte to be read in the input buffer.
    /// </summary>
    public int inputOffset;
    /// <summary>
    /// Number of unread bytes in the input buffer.
    /// </summary>
    public int inputAvailable;
    /// <summary>
    /// Total number of bytes read so far.
    /// </summary>
    public long totalIn;
    /// <summary>
    /// Output data.
    /// </summary>
    public byte[] outputBuffer;
    /// <summary>
    /// Index of next write location in the output buffer.
    /// </summary>
    public int outputOffset;
    /// <summary>
    /// Number of bytes available in the output buffer.
    /// </summary>
    public int outputAvailable;
    /// <summary>
    /// Total number of bytes output so far.
    /// </summary>
    public long totalOut;
    /// <summary>
    /// Engine that performs the work.
    /// </summary>
    internal HuffmanTree engine;

    private long checksum;

    public int flags;

    /// <summary>
    /// Compression level.
    /// </summary>
    private int level = 6;

    public int windowBits = 15;

    public DeflateState2()
    {
        // A nonzero status from engine setup means the stream is unusable, so construction fails
        // rather than leaving a half-built object.
        if (Initialize() != 0)
        {
            throw new CompressorException(ResourceStrings2.GetString(-923317282));
        }
    }

    public long GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(long value)
    {
        checksum = value;
    }

    /// <summary>
    /// Return compression level.
    /// </summary>
    /// <returns>Compression level.</returns>
    public int GetLevel()
    {
        return level;
    }

    /// <summary>
    /// Set compression level.
    /// </summary>
    /// <param name="value">Compression level.</param>
    public void SetLevel(int value)
    {
        level = value;
    }

    private int Initialize()
    {
        return InitializeEngine(true);
    }

    public int Initialize(int compressionLevel)
    {
        SetLevel(compressionLevel);
        return InitializeEngine(true);
    }

    public int Initialize(int compressionLevel, bool option)
    {
        SetLevel(compressionLevel);
        return InitializeEngine(option);
    }

    /// <summary>
    /// Creates the engine and initializes it.
    /// </summary>
    /// <returns>Operation result status</returns>
    private int InitializeEngine(bool option)
    {
        // Each initialization builds a fresh engine, discarding any previous one along with its
        // pending output.
        engine = new HuffmanTree();
        engine.eiif(option);
        return engine.eiil(this, GetLevel());
    }

    /// <summary>
    /// Runs the engine.
    /// </summary>
    /// <returns>Operation result status</returns>
    public int ProcessEngine(bool flush)
    {
        if (engine == null)
        {
            throw new CompressorException(ResourceStrings2.GetString(-923317319));
        }

        return engine.eiin(flush);
    }

    /// <summary>
    /// Closes the engine.
    /// </summary>
    /// <returns>Operation result status</returns>
    public int CloseEngine()
    {
        if (engine == null)
        {
            throw new CompressorException(ResourceStrings2.GetString(-923317319));
        }

        // The engine is dropped after closing, so any later process, close or reset call throws
        // until the state is initialized again.
        int result = engine.eiio();
        engine = null;
        return result;
    }

    public void ResetEngine()
    {
        if (engine == null)
        {
            throw new CompressorException(ResourceStrings2.GetString(-923317319));
        }

        engine.eiim();
    }

    /// <summary>
    /// Copies pending engine output into the output buffer.
    /// </summary>
    internal void FlushPending()
    {
        // The copy is capped by the free space in the output buffer, e.g. 100 pending bytes and 40
        // free copies 40 and leaves 60 pending.
        int count = engine.eiig();
        if (count > outputAvailable)
        {
            count = outputAvailable;
        }
        if (count == 0)
        {
            return;
        }
        // Both the pending data and the output buffer must have room for the whole copy; a
        // mismatch means the engine's counters and buffers disagree, so this fails instead of
        // copying a partial range.
        if (engine.eiik().Length <= engine.eiii() || outputBuffer.Length <= outputOffset || engine.eiik().Length < engine.eiii() + count || outputBuffer.Length < outputOffset + count)
        {
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923317359), engine.eiik().Length, engine.eiig()));
        }
        Array.Copy(engine.eiik(), engine.eiii(), outputBuffer, outputOffset, count);
        outputOffset += count;
        totalOut += count;
        outputAvailable -= count;
        // Only the copied part is consumed, so with a small output buffer the rest of the pending
        // data stays queued for the next call.
        engine.eiih(engine.eiig() - count);
        // Once everything is drained the read position goes back to the start of the pending
        // buffer; otherwise it moves past the bytes just copied.
        if (engine.eiig() == 0)
        {
            engine.eiij(0);
            return;
        }
        engine.eiij(engine.eiii() + count);
    }

    /// <summary>
    /// Reads available input bytes into a buffer.
    /// </summary>
    /// <param name="buffer">Buffer for storing data.</param>
    /// <param name="offset">Offset in buffer from which data is to be stored.</param>
    /// <param name="count">Maximal number of bytes to be stored in buffer.</param>
    /// <returns>The number of bytes written in the buffer.</returns>
    internal int Read(byte[] buffer, int offset, int count)
    {
        // Takes at most the requested count; with no unread input it returns 0 and changes no
        // state.
        int length = inputAvailable;
        if (length > count)
        {
            length = count;
        }
        if (length == 0)
        {
            return 0;
        }
        inputAvailable -= length;
        // The Adler-32 checksum is updated only when the engine asks for it, and before the input
        // offset advances, so it covers exactly the bytes handed out.
        if (engine.eiie())
        {
            SetChecksum(Adler32.UpdateFromBytes((uint)GetChecksum(), inputBuffer, inputOffset, length));
        }
        Array.Copy(inputBuffer, inputOffset, buffer, offset, length);
        inputOffset += length;
        totalIn += length;
        return length;
    }
}
