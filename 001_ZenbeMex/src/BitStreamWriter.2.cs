using System;
using System.IO;

/**
* Writes single bits and groups of bits to a stream of bytes.
**/
internal sealed class BitStreamWriter : BitCursor, IDisposable
{
    /////////////////////////////////////////
    //              fields                 //
    /////////////////////////////////////////

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly BinaryWriter m_writer;

    /////////////////////////////////////////
    //            constructors             //
    /////////////////////////////////////////

    /**
     * Constructs a BitString output stream.
     **/
    internal BitStreamWriter(Stream sr, bool flag)
        : base(flag)
    {
        m_writer = new BinaryWriter(sr);
    }

    /////////////////////////////////////////
    //        accessors and mutators       //
    /////////////////////////////////////////

    /**
    * Writes the specified boolean to the output stream packed
    * with other booleans up to an 8 bit boundary.
    * @param x The boolean to write.
    **/
    public void WriteBit(bool x)
    {
        // accumulate the bits in element
        SetCurrentBit(x);
        // bitIndex counts the bits placed in the current byte; at 8 the byte is emitted and the
        // state cleared.
        ++bitIndex;

        if (bitIndex < 8)
        {
            return;
        }
        WriteCurrentByte();
        ResetState();
    }

    /**
    * Writes the specified byte to the output stream packed
    * with other booleans up to an 8 bit boundary.
    * @param x The byte to write.
    * @param L the number of bits from the byte to write.
    **/
    public void WriteBits(byte x, int L)
    {
        if (L == 0)
        {
            return;
        }
        if (L < 0 || L > 8)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076913716));
        }

        // Bits go out most significant first: for L=3 the mask starts at 4, then 2, then 1.
        int w = 1 << (L - 1);
        for (int i = 0; i < L; ++i)
        {
            bool c = ((x & w) != 0);
            WriteBit(c);
            w >>= 1;
        }
    }

    /**
    * Writes the specified int to the output stream packed
    * with other booleans up to an 8 bit boundary.
    * @param x The integer to write.
    * @param L the number of bits from the int to write.
    **/
    public void WriteInt(int x, int L)
    {
        if (L == 0)
        {
            return;
        }
        // The limit is 31 bits, so the sign bit of an int is never written.
        if (L < 0 || L > 31)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076913671));
        }

        // Convert x to a byte array
        byte[] y = BitConverter.GetBytes(x);

        // Write out the bits by writing bytes
        int n = (L - 1) / 8;  // index of last byte to write
        int m = L - n * 8;    // remaining bits to write

        // Write out the first partial byte
        WriteBits(y[n--], m);

        // Write out the remaining bytes
        while (n >= 0)
        {
            WriteBits(y[n--], 8);
        }
    }


    /// <summary>
    /// Closing the BinaryWriter also closes the underlying stream. A partial byte is not flushed
    /// here, so call Flush first.
    /// </summary>
    public void Dispose()
    {
        m_writer.Close();
    }

    /////////////////////////////////////////
    //                public               //
    /////////////////////////////////////////

    /**
    * Writes the pending partial byte, if any.
    **/
    internal void Flush()
    {
        // The partial byte is written with its unused low bits as they stand, and the state is not
        // reset afterwards.
        if (bitIndex < 1)
        {
            return;
        }
        WriteCurrentByte();
    }

    /////////////////////////////////////////
    //               private               //
    /////////////////////////////////////////

    /**
    * Writes the current byte and flushes the output stream.
    **/
    private void WriteCurrentByte()
    {
        // Flushing after every byte keeps the stream current, at the cost of one flush per byte.
        m_writer.Write(currentByte);
        m_writer.Flush();
    }

    private void SetCurrentBit(bool x)
    {
        currentByte = (byte)BitOperations2.SetOrClearBits(currentByte, GetCurrentMask(), x);
    }
}
