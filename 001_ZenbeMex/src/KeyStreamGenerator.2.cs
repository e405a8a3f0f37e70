using System;

/// <summary>
/// Returns bytes in 32-byte blocks. Each block comes from a new BlockCipher6 fed the key and a
/// counter that goes up per block. A length of 65535 removes the per-instance byte limit.
/// </summary>
internal sealed class KeyStreamGenerator : IByteStreamReader, IByteStream
{
    /// <summary>
    /// Initializes a new instance of the <see cref="KeyStreamGenerator"/> class.
    /// </summary>
    public KeyStreamGenerator()
        : this(65535)
    {
    }

    /// <summary>
    /// Constructor with required data length for digest calculation. 
    /// The value can be 1..65535, default value is 65535.
    /// </summary>
    /// <param name="length"><see cref="int"/></param>
    public KeyStreamGenerator(int length)
        :
            this(length, null, null, null)
    {
    }

    /// <summary>
    /// Constructor with required data length for digest calculation. 
    /// The value can be 1..65535, default value is 65535.
    /// </summary>
    /// <param name="length"><see cref="int"/></param>
    /// <param name="key"><see cref="byte"/></param>
    public KeyStreamGenerator(int length, byte[] key)
        :
            this(length, key, null, null)
    {
    }

    /// <summary>
    /// Constructor with required data length for digest calculation. 
    /// The value can be 1..65535, default value is 65535.
    /// </summary>
    /// <param name="length"><see cref="int"/></param>
    /// <param name="key"><see cref="byte"/></param>
    /// <param name="noncePad"><see cref="byte"/></param>
    /// <param name="opadPattern"><see cref="byte"/></param>
    public KeyStreamGenerator(int length, byte[] key, byte[] noncePad, byte[] opadPattern)
    {
        // 65535 is both the largest length allowed and the value that switches to the mode without
        // a byte limit.
        if (length < 1 || length > DataLength)
            throw new ArgumentException("expecting values 1..65535");

        streamLength = length;
        // The counter starts at length * 2^32, so generators of different lengths start 2^32
        // apart. For example, length 1 starts at 4294967296.
        streamCounter = GetInitialCounter();

        stream = new BlockCipher6(DefaulInt32Length, key, noncePad, opadPattern, streamCounter);
    }

    /// <summary>
    /// Copy constructor to create new KeyStreamGenerator base on exist instance.
    /// </summary>
    /// <param name="dGest"><see cref="KeyStreamGenerator"/></param>
    public KeyStreamGenerator(KeyStreamGenerator dGest)
    {
        streamLength = dGest.streamLength;
        stream = new BlockCipher6(dGest.stream);
        key = ByteArrayHelper.achy(dGest.key);
        int32 = ByteArrayHelper.achy(dGest.int32);
        int32Offset = dGest.int32Offset;
        currentLength = dGest.currentLength;
        offset = dGest.offset;
        streamCounter = dGest.streamCounter;
    }

    /// <summary>
    /// Gets algorithm name.
    /// </summary>
    public string GetText()
    {
        return "HmacDigest";
    }

    /// <summary>
    /// Gets digest data length.
    /// </summary>
    public int GetPosition()
    {
        return streamLength;
    }

    /// <summary>
    /// Gets the capacity of the underlying stream.
    /// </summary>
    public int GetCapacity()
    {
        return stream.GetCapacity();
    }

    /// <summary>
    /// Gets the maximum number of bytes the stream produces.
    /// </summary>
    public long MaxOutputLength()
    {
        // 2^37 bytes, which is 2^32 blocks of 32 bytes.
        return 137438953472L;
    }

    /// <summary>
    /// Update state with the next octet.
    /// </summary>
    /// <param name="octet"><see cref="byte"/></param>
    public void WriteByte(byte octet)
    {
        stream.WriteByte(octet);
    }

    /// <summary>
    /// Update state with the provided range.
    /// </summary>
    /// <param name="octets"><see cref="byte"/></param>
    /// <param name="offsetFrom">Offset in the source the provided range starts at.</param>
    /// <param name="length">Length of the range to process.</param>
    public void WriteChunk(byte[] octets, int offsetFrom, int length)
    {
        stream.WriteChunk(octets, offsetFrom, length);
    }

    /// <summary>
    /// Reset hash state. Set state to beginning of pseudorandom stream.
    /// </summary>
    public void Flush()
    {
        // Clears the derived key and restarts the counter, so the next read starts the key stream
        // over from the current stream state.
        stream.Flush();
        key = null;
        int32Offset = DefaulInt32Length;
        currentLength = 0;
        offset = 0L;
        streamCounter = GetInitialCounter();
    }

    public int ReadInto(byte[] checksum, int offsetTo)
    {
        return ReadChunk(checksum, offsetTo, streamLength);
    }

    /// <summary>
    /// Ends with Flush, so unlike PeekChunk a later call does not continue where this one stopped.
    /// </summary>
    public int ReadChunk(byte[] checksum, int offsetTo, int length)
    {
        int result = PeekChunk(checksum, offsetTo, length);
        Flush();

        return result;
    }

    public int PeekChunk(byte[] checksum, int offsetTo, int length)
    {
        ArgumentChecks.daah(checksum, offsetTo, length, StringTable2.Lookup(-2076847580));

        // The key is taken from the stream only on the first read after construction or Flush.
        // Input written later does not change the output until Flush.
        if (key == null)
        {
            key = new byte[stream.GetPosition()];
            stream.ReadInto(key, 0);
        }

        // In bounded mode, the total across all reads may not exceed streamLength. For example,
        // length 40 allows 32 and then 8, but not 32 and then 9.
        if (streamLength != DataLength)
        {
            if (currentLength + length > streamLength)
            {
                throw new ArgumentException("Invalid length");
            }
        }
        else
        {
            // offset counts blocks, so offset << 5 is the number of bytes already derived. It is
            // checked against 2^37.
            if (offset << 5 >= MaxOutputLength())
            {
                throw new ArgumentException("Stream size is limited");
            }
        }

        for (int i = 0; i < length; i++)
        {
            // int32Offset starts at 32, so the first byte always derives a block. After that, a
            // new block is derived only when all 32 bytes have been used.
            if (int32Offset >= DefaulInt32Length)
            {
                // The first argument is the remaining byte count, capped at 32. With length 40,
                // the blocks are built for 32 and then 8 bytes.
                BlockCipher6 hash = new BlockCipher6(GetStreamLength(), DefaulInt32Length, streamCounter);
                //process internal state (digest) to new hash
                hash.WriteChunk(key, 0, key.Length);
                ByteArrayHelper.achy(int32, 0);
                hash.ReadInto(int32, 0);

                int32Offset = 0;

                // Advancing the counter for each block keeps successive blocks from repeating.
                streamCounter++;
                offset++;
            }

            checksum[offsetTo + i] = int32[int32Offset];

            int32Offset += 1;
            currentLength++;
        }

        return length;
    }

    /// <summary>
    /// Calculates the length of the stream.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    private int GetStreamLength()
    {
        if (streamLength == DataLength)
            return DefaulInt32Length;
        return System.Math.Min(DefaulInt32Length, streamLength - currentLength);
    }

    /// <summary>
    /// Calculates the initial counter value of the stream.
    /// </summary>
    /// <returns>The <see cref="long"/> initial counter.</returns>
    private long GetInitialCounter()
    {
        return streamLength * 4294967296L;
    }

    private BlockCipher6 stream;

    private byte[] key;

    private byte[] int32 = new byte[32];
    private int int32Offset = 32;

    private int streamLength;
    private long streamCounter;

    private int currentLength;
    private long offset;

    /// <summary>
    /// Data block length in bytes
    /// </summary>
    private const int DefaulInt32Length = 32;

    /// <summary>
    /// Default data length
    /// </summary>
    private const int DataLength = 65535;
}
