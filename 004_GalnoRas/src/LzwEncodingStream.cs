using System.Diagnostics;
using System.IO;

/// <summary>
/// Each Write compresses its buffer as a separate LZW stream. It starts with clear code 256 and
/// ends with 257, uses 9 to 12 bit codes written most significant bit first, and zero-pads the last
/// byte.
/// </summary>
[CodecMarker]
internal sealed class LzwEncodingStream : NonDisposingStream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private MemoryStream inputData;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly int[] codeTable;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly int[] prefixTable;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly byte[] suffixTable;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int bitBuffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int bitMask;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int codeLength;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private BlockTransform2 transform;

    public LzwEncodingStream(Stream stream) : base(stream)
    {
        // FindSlot wraps at 5021 too, so all three table sizes must change together.
        codeTable = new int[5021];
        prefixTable = new int[5021];
        suffixTable = new byte[5021];
    }

    public LzwEncodingStream(Stream stream, TransformMode e, int seed1, int seed2, int seed3) : this(stream)
    {
        if (e != TransformMode.None)
        {
            transform = new BlockTransform2(e, seed1, seed2, seed3);
        }
        else
        {
            transform = null;
        }
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (transform != null)
        {
            // Position is reset because compression reads the transformed data from its start.
            inputData = transform.Transform(new MemoryStream(buffer, offset, count));
            inputData.Position = 0;
        }
        else
        {
            inputData = new MemoryStream(buffer, offset, count);
        }

        // State is reset on every Write, so no code table carries over between calls.
        ResetBitState();
        ClearCodeTable();
        Compress();
    }

    private void ResetBitState()
    {
        bitBuffer = 0; // GIF image buffer
        // Bits fill each byte starting at its most significant bit.
        bitMask = 0x0080; // Mask
        codeLength = 9; // Current number of bits
    }

    private void ClearCodeTable()
    {
        // Set all codes to -1 (not used)
        for (int i = 0; i < codeTable.Length; i++)
        {
            codeTable[i] = -1;
        }
    }

    private void FlushBits()
    {
        // A byte is written only if bits are pending. Its unused low bits are already zero.
        if (bitMask != 0x0080) GetInnerStream().WriteByte((byte) bitBuffer);
    }

    /// <summary>
    ///     This function sets one bit in the GIF image buffer
    ///     The bit is selected with the GIF_Mask variable
    ///     Note: The GIF image buffer has always byte capacity (= 8 bits)
    /// </summary>
    private void WriteBit(bool bit)
    {
        if (bit) bitBuffer |= bitMask; // Select the bit
        bitMask >>= 1; // Shift the mask pattern
        // Check the mask (1 byte is full)
        if (bitMask == 0)
        {
            // Write the byte to the GIF stream
            GetInnerStream().WriteByte((byte) bitBuffer);
            bitBuffer = 0; // Reset the GIF image buffer
            bitMask = 0x0080; // Reset the mask pattern
        } // if
    }

    private void WriteCode(int value)
    {
        // Writes exactly codeLength bits. With 9 bits, code 256 is written as 1 0000 0000.
        for (var i = 1 << (codeLength - 1); i != 0; i >>= 1)
        {
            WriteBit((i & value) != 0);
        }
    }

    private void Compress()
    {
        // Codes 256 and 257 are reserved, so the first new code is 258.
        var k = 258; // Number of codes at the moment + 2
        var code = inputData.ReadByte();
        // Empty input turns the first code into 257, and the output is 256, 257, 257.
        if (code == -1) code = 257;


        WriteCode(256); // Send "clear table" (Start at 9 bit depth) 
        int c;
        while ((c = inputData.ReadByte()) != -1)
        {
            // The slot is found with the current width, before any widening below.
            var index = FindSlot(code, c); // Scan table for already existing byte pattern 

            // The table must be widened 
            if (k == 1 << codeLength)
            {
                // A maximal 12 bit codeword (size code)
                if (codeLength < 12 /* GIF_MaxBits */)
                {
                    // Width grows once k reaches 2^codeLength; for example, k = 512 gives 10 bits.
                    // At 12 bits and k = 4096, the table is cleared instead.
                    codeLength++; // Increase the bit depth by 1
                } // if
                else
                {
                    // Table is full: send "clear table" & reset all GIF-Variables
                    k = 258;
                    ClearCodeTable(); // Reset table 
                    WriteCode(256); // Send "clear table"
                    codeLength = 9; // Reset bit depth
                } // else
            } // if

            // Is there an entry found in the table?
            if (codeTable[index] != -1)
            {
                // YES - then store its index in the code variable
                code = codeTable[index];
            }
            else
            {
                // NO - then store new codeword in table
                codeTable[index] = k++;
                prefixTable[index] = code;
                suffixTable[index] = (byte) c;
                // And output the prefix
                WriteCode(code);
                // Make the current suffix to new prefix
                code = c;
            } // else
        } // while

        // Output the prefix of the last entry
        WriteCode(code);
        // Send "end of Information"
        WriteCode(257);

        // Output any partial data out from buffer GIF_Image with zero padding
        FlushBits();
    }

    /// <summary>
    /// Open addressing keyed by prefix and suffix. It returns the first empty slot or the matching
    /// entry. The start index stays below 4096, since c &lt;&lt; 4 and a 12-bit prefix both fit in
    /// 12 bits.
    /// </summary>
    private int FindSlot(int k, int c)
    {
        var shift = codeLength - 8;
        var index = (c << shift) ^ k;
        int delta;
        // Probing steps back by 5021 - index, or by 1 from slot 0, wrapping past zero.
        if (index == 0) delta = 1;
        else delta = 5021 - index;
        while (true)
        {
            if (codeTable[index] == -1) return index;

            if (prefixTable[index] == k && suffixTable[index] == c) return index;

            index -= delta;
            if (index < 0)
                index += 5021;
        }
    }
}
