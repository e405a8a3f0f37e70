/*
 * Decodes a deflate stream into a circular window as a resumable state machine driven by
 * Decompress. Each call takes bytes from the CompressionContext and moves State through the block
 * header, stored copy, dynamic table reading and Huffman decoding. Decoding itself is handed to
 * HuffmanDecoder2.bqzu and table building to HuffmanBuilder.coza. Every exit stores the position
 * and bit buffer back into the fields and the context. Flush then copies finished window bytes to
 * the context's output and updates the checksum. The constructor calls Reset, SetInput can seed
 * the window, and Finish drops the buffers.
 */
using System;

/// <summary>
/// Inflates deflate blocks into a sliding window.
/// </summary>
internal sealed class Inflater2
{
    internal int State;             // current block mode
    internal int StoredLength;      // bytes left to copy from a stored block
    internal int BlockHeader;       // table lengths of a dynamic block
    internal int CodeIndex;         // index into the code lengths
    internal int[] CodeLengths;
    internal HuffmanDecoder2 HuffmanTable;
    internal int LastBlockFlag;     // 1 if this block is the last block
    /// <summary>
    /// BitBuffer holds BitCount unconsumed input bits, lowest first. Each new byte is ORed in above
    /// the bits already held.
    /// </summary>
    internal int BitCount;
    internal int BitBuffer;
    /// <summary>
    /// HuffmanBuilder.coza writes dynamic-block tables into DecodeTable as three ints per entry.
    /// State 5 reads offset 1 as the bit count to consume and offset 2 as the decoded value.
    /// </summary>
    internal int[] DecodeTable;
    internal byte[] Window;
    internal int WindowSize;
    /// <summary>
    /// The window is circular. WindowRead is where decoded bytes are written (Decompress keeps it
    /// in w), and WindowWrite is where Flush next copies from. When the two are equal, nothing is
    /// waiting.
    /// </summary>
    internal int WindowWrite;
    internal int WindowRead;
    internal object Checksummer;
    internal long CheckValue;
    /// <summary>
    /// These one-element arrays are slots handed to HuffmanBuilder.coza. BitLengthBits[0] is set to
    /// 7 before the bit-length table is built and is the peek width in state 5. DistanceBase[0]
    /// offsets lookups into DecodeTable.
    /// </summary>
    internal int[] BitLengthBits = new int[1];
    internal int[] DistanceBase = new int[1];

    internal Inflater2(CompressionContext z, object o, int w)
    {
        DecodeTable = new int[4320];
        Window = new byte[w];
        WindowSize = w;
        Checksummer = o;

        // State is 0 before Reset runs, so none of Reset's state-based branches fire and the
        // still-null HuffmanTable is not touched.
        State = 0;
        Reset(z, null);
    }

    /// <summary>
    /// Entry k is 2^k − 1, the mask for the low k bits. The leading zeros only align the columns:
    /// C# has no octal literals, so 00015 is fifteen.
    /// </summary>
    static readonly int[] InflateMask = new int[] {
        00000, 00001, 00003, 00007, 00015, 00031, 00063, 00127, 
        00255, 00511, 01023, 02047, 04095, 08191, 16383, 32767, 
        65535
    };

    // Order in which the code length code lengths are stored.
    internal static readonly int[] CodeLengthOrder = new int[] {
        16, 17, 18, 0, 8, 7, 9, 6,
        10, 5, 11, 4, 12, 3, 13, 2,
        14, 1, 15 };

    /// <summary>
    /// Hands the check value so far back through c[0] before replacing it. In states 4 and 5 it
    /// drops CodeLengths, and in state 6 it calls HuffmanTable.bqzu(z). It then empties the bit
    /// buffer and window, so the next Decompress starts at a block header.
    /// </summary>
    internal void Reset(CompressionContext z, long[] c)
    {
        if (c != null)
            c[0] = CheckValue;

        if (State == 4 || State == 5)
            CodeLengths = null;

        if (State == 6)
            HuffmanTable.bqzu(z);

        State = 0;
        BitCount = 0;
        BitBuffer = 0;
        
        WindowWrite = 
            WindowRead = 0;
        // The restart value from exyh with a zero seed and no data goes into both z.checksum and
        // CheckValue, which Flush continues from.
        if (Checksummer != null)
            z.checksum = CheckValue = z.checksumHelper.exyh(0L, null, 0, 0);
    }
    
    /// <summary>
    /// r is the caller's status. It comes back through Flush if no input byte is available, and
    /// becomes 0 once one is. The code returns 1 after the last block is flushed, −3 with z.message
    /// on bad data, −2 for an unknown state, and otherwise what the helpers or Flush return.
    /// </summary>
    internal int Decompress(CompressionContext z, int r)
    {
        int b;
        int c;
        int i;
        int k;

        // These locals copy the input position, input count, bit buffer, bit count and window
        // write position. Every return stores them back, adding to z.inputTotal from the old
        // z.inputOffset before overwriting it, so the next call resumes exactly here.
        int p = z.inputOffset;
        int q = z.inputAvailable;
        int n = BitBuffer;
        int m = BitCount;
        int w = WindowRead;

        // j is the room at w: up to one byte short of WindowWrite when w is behind it, otherwise
        // up to the window end. For example, with w at 100 and WindowWrite at 200, j is 99. The
        // spare byte keeps a full window from looking empty.
        int j = w < WindowWrite ? WindowWrite - w - 1 : WindowSize - w;

        // process input based on current state
        while (true)
        {
            switch (State)
            {
                case 0:  // block type
                    #region Block Type
                    while (m < 3)
                    {
                        if (q != 0)
                            r = 0;
                        else
                        {
                            BitBuffer = n;
                            BitCount = m;
                            z.inputAvailable = q;
                            z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                            WindowRead = w;
                            return Flush(z, r);
                        }

                        q--;
                        n |= (z.inputBuffer[p++] & 0xff) << m;
                        m += 8;
                    }

                    // Bit 0 of the three header bits is kept as LastBlockFlag, and BitOps.epyq(b,
                    // 1) chooses among the four cases below.
                    b = n & 7;
                    LastBlockFlag = b & 1;

                    switch (BitOps.epyq(b, 1))
                    {
                        case 0:  // stored
                            n = BitOps.epyq(n, 3);
                            m -= 3;
                            // After the three header bits are counted off, m is cut to a multiple
                            // of 8, dropping the rest of the current byte so the length field
                            // starts on a byte boundary. For example, m of 10 becomes 7, then 0.
                            b = m & 7;
                            n = BitOps.epyq(n, b);
                            m -= b;
                            State = 1;
                            break;
                        case 1:  // fixed
                            {
                                int[] fixedBits = new int[1];
                                int[] fixedDistBits = new int[1];
                                int[][] fixedLitTable = new int[1][];
                                int[][] fixedDistTable = new int[1][];

                                HuffmanBuilder.coza(fixedBits, fixedDistBits, fixedLitTable, fixedDistTable, z);

                                HuffmanTable = new HuffmanDecoder2(fixedBits[0], fixedDistBits[0],
                                                    fixedLitTable[0], fixedDistTable[0], z);
                                n = BitOps.epyq(n, 3);
                                m -= 3;

                                State = 6;
                            }
                            break;
                        case 2:  // dynamic
                            n = BitOps.epyq(n, 3);
                            m -= 3;
                            State = 3;
                            break;
                        case 3:  // illegal
                            n = BitOps.epyq(n, 3);
                            m -= 3;
                            State = 9;
                            z.message = StringTable2.Lookup(-2076454256);
                            r = -3;

                            BitBuffer = n;
                            BitCount = m;
                            z.inputAvailable = q;
                            z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                            WindowRead = w;
                            return Flush(z, r);
                    }
                    break;
                    #endregion

                case 1:  // stored block length
                    #region Stored Length
                    // A stored block's header is 32 bits. If its low 16 bits differ from the low
                    // 16 bits of BitOps.epyq(~n, 16), decoding ends in state 9.
                    while (m < 32)
                    {
                        if (q != 0)
                            r = 0;
                        else
                        {
                            BitBuffer = n;
                            BitCount = m;
                            z.inputAvailable = q;
                            z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                            WindowRead = w;
                            return Flush(z, r);
                        }

                        q--;
                        n |= (z.inputBuffer[p++] & 0xff) << m;
                        m += 8;
                    }

                    if ((BitOps.epyq(~n, 16) & 0xffff) != (n & 0xffff))
                    {
                        State = 9;
                        z.message = StringTable2.Lookup(-2076454209);
                        r = -3;

                        BitBuffer = n;
                        BitCount = m;
                        z.inputAvailable = q;
                        z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                        WindowRead = w;
                        return Flush(z, r);
                    }

                    StoredLength = n & 0xffff;
                    // The whole bit buffer is cleared because the stored bytes are copied straight
                    // from z.inputBuffer. A zero length skips the copy state.
                    n = m = 0;

                    if (StoredLength != 0)
                        State = 2;
                    else
                        State = LastBlockFlag != 0 ? 7 : 0;
                    break;
                    #endregion

                case 2:  // copying
                    #region Copying
                    if (q == 0)
                    {
                        BitBuffer = n;
                        BitCount = m;
                        z.inputAvailable = q;
                        z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                        WindowRead = w;
                        return Flush(z, r);
                    }

                    if (j == 0)
                    {
                        // w wraps to 0 only when WindowWrite is not 0. With WindowWrite at 0, j
                        // would then cover the whole window and overwrite bytes Flush has not yet
                        // copied out.
                        if (w == WindowSize && WindowWrite != 0)
                        {
                            w = 0;
                            j = w < WindowWrite ? WindowWrite - w - 1 : WindowSize - w;
                        }
                        // If there is still no room, Flush drains the window and j is recomputed
                        // with the same wrap. If the output was full too, the call returns in
                        // State 2.
                        if (j == 0)
                        {
                            WindowRead = w;
                            r = Flush(z, r);
                            w = WindowRead;
                            j = w < WindowWrite ? WindowWrite - w - 1 : WindowSize - w;
                            if (w == WindowSize && WindowWrite != 0)
                            {
                                w = 0;
                                j = w < WindowWrite ? WindowWrite - w - 1 : WindowSize - w;
                            }
                            if (j == 0)
                            {
                                BitBuffer = n;
                                BitCount = m;
                                z.inputAvailable = q;
                                z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                                WindowRead = w;
                                return Flush(z, r);
                            }
                        }
                    }

                    r = 0;

                    // The copy is the smallest of the bytes owed, the input left and the window
                    // room. For example, StoredLength 1000, q 300 and j 5000 copy 300, leaving 700
                    // for a later call.
                    b = StoredLength;
                    if (b > q)
                        b = q;
                    if (b > j)
                        b = j;

                    Buffer.BlockCopy(z.inputBuffer, p, Window, w, b);
                    p += b;
                    q -= b;
                    w += b;
                    j -= b;

                    if ((StoredLength -= b) != 0)
                        break;

                    State = LastBlockFlag != 0 ? 7 : 0;
                    break;
                    #endregion

                case 3:  // table lengths of a dynamic block
                    #region Table Lengths
                    while (m < 14)
                    {
                        if (q != 0)
                            r = 0;
                        else
                        {
                            BitBuffer = n;
                            BitCount = m;
                            z.inputAvailable = q;
                            z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                            WindowRead = w;
                            return Flush(z, r);
                        }

                        q--;
                        n |= (z.inputBuffer[p++] & 0xff) << m;
                        m += 8;
                    }

                    BlockHeader = b = n & 0x3fff;
                    if (((b & 0x1f) > 29) || (((b >> 5) & 0x1f) > 29))
                    {
                        State = 9;
                        z.message = StringTable2.Lookup(-2076454180);
                        r = -3;

                        BitBuffer = n;
                        BitCount = m;
                        z.inputAvailable = q;
                        z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                        WindowRead = w;
                        return Flush(z, r);
                    }

                    // CodeLengths holds 257 + (b & 0x1f) literal lengths followed by 1 + ((b >> 5)
                    // & 0x1f) distance lengths, the counts later passed to coza. For example, 29
                    // and 29 give 316 slots. The minimum of 258 also fits the 19 code-length slots
                    // used in state 4.
                    b = 258 + (b & 0x1f) + ((b >> 5) & 0x1f);

                    CodeLengths = new int[b];

                    n = BitOps.epyq(n, 14);
                    m -= 14;

                    CodeIndex = 0;
                    State = 4;
                    break;
                    #endregion

                case 4:  // get bit length code lengths
                    #region Bit Length Tree
                    // Reads 4 + BitOps.epyq(BlockHeader, 10) three-bit lengths into the slots
                    // CodeLengthOrder gives. Unlisted slots are zeroed below. CodeIndex survives a
                    // suspension, so lengths already read are not read twice.
                    while (CodeIndex < 4 + BitOps.epyq(BlockHeader, 10))
                    {
                        while (m < 3)
                        {
                            if (q != 0)
                                r = 0;
                            else
                            {
                                BitBuffer = n;
                                BitCount = m;
                                z.inputAvailable = q;
                                z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                                WindowRead = w;
                                return Flush(z, r);
                            }

                            q--;
                            n |= (z.inputBuffer[p++] & 0xff) << m;
                            m += 8;
                        }

                        CodeLengths[CodeLengthOrder[CodeIndex++]] = n & 7;

                        n = BitOps.epyq(n, 3);
                        m -= 3;
                    }

                    while (CodeIndex < 19)
                        CodeLengths[CodeLengthOrder[CodeIndex++]] = 0;

                    BitLengthBits[0] = 7;
                    b = HuffmanBuilder.coza(CodeLengths, BitLengthBits, DistanceBase, DecodeTable, z);

                    // A nonzero coza result ends the call with that code. Only −3 also drops
                    // CodeLengths and enters state 9; other codes leave State at 4.
                    if (b != 0)
                    {
                        r = b;
                        if (r == -3)
                        {
                            CodeLengths = null;
                            State = 9;
                        }

                        BitBuffer = n;
                        BitCount = m;
                        z.inputAvailable = q;
                        z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                        WindowRead = w;
                        return Flush(z, r);
                    }
                    
                    CodeIndex = 0;
                    State = 5;
                    break;
                    #endregion

                case 5:  // get literal and distance code lengths
                    #region Literal And Distance Trees
                    while (true)
                    {
                        b = BlockHeader;
                        if (CodeIndex >= 258 + (b & 0x1f) + ((b >> 5) & 0x1f))
                            break;

                        b = BitLengthBits[0];
                        while (m < b)
                        {
                            if (q != 0)
                                r = 0;
                            else
                            {
                                BitBuffer = n;
                                BitCount = m;
                                z.inputAvailable = q;
                                z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                                WindowRead = w;
                                return Flush(z, r);
                            }

                            q--;
                            n |= (z.inputBuffer[p++] & 0xff) << m;
                            m += 8;
                        }

                        // The buffered bits, masked and offset by DistanceBase[0], pick a
                        // three-int entry. Offset 1 gives the bits to consume and offset 2 the
                        // symbol; values below 16 are stored as lengths directly.
                        b = DecodeTable[(DistanceBase[0] + (n & InflateMask[b])) * 3 + 1];
                        c = DecodeTable[(DistanceBase[0] + (n & InflateMask[b])) * 3 + 2];

                        if (c < 16)
                        {
                            n = BitOps.epyq(n, b);
                            m -= b;
                            CodeLengths[CodeIndex++] = c;
                        }
                        else
                        {
                            // Run codes 16 and 17 take 2 or 3 extra bits with base 3, and 18 takes
                            // 7 with base 11. For example, an 18 whose extra bits are 5 gives k =
                            // 16. Code 16 repeats the previous length, while 17 and 18 write
                            // zeros.
                            i = c == 18 ? 7 : c - 14;
                            k = c == 18 ? 11 : 3;

                            while (m < b + i)
                            {
                                if (q != 0)
                                    r = 0;
                                else
                                {
                                    BitBuffer = n;
                                    BitCount = m;
                                    z.inputAvailable = q;
                                    z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                                    WindowRead = w;
                                    return Flush(z, r);
                                }

                                q--;
                                n |= (z.inputBuffer[p++] & 0xff) << m;
                                m += 8;
                            }

                            n = BitOps.epyq(n, b);
                            m -= b;

                            k += n & InflateMask[i];

                            n = BitOps.epyq(n, i);
                            m -= i;

                            i = CodeIndex;
                            b = BlockHeader;
                            // A run may not pass the end of the combined lengths, and a 16 needs a
                            // previous entry. Either failure ends with −3 in state 9.
                            if (i + k > 258 + (b & 0x1f) + ((b >> 5) & 0x1f)
                                || (c == 16 && i < 1))
                            {
                                CodeLengths = null;
                                State = 9;
                                z.message = StringTable2.Lookup(-2076454166);
                                r = -3;

                                BitBuffer = n;
                                BitCount = m;
                                z.inputAvailable = q;
                                z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                                WindowRead = w;
                                return Flush(z, r);
                            }

                            c = c == 16 ? CodeLengths[i - 1] : 0;

                            do
                            {
                                CodeLengths[i++] = c;
                            }
                            while ((--k) != 0);
                            CodeIndex = i;
                        }
                    }

                    DistanceBase[0] = -1;
                    {
                        int[] literalBits = new int[1];
                        int[] distanceBits = new int[1];
                        int[] literalTable = new int[1];
                        int[] distanceTable = new int[1];

                        // 9 and 6 are put into literalBits[0] and distanceBits[0] before coza
                        // builds both tables into DecodeTable. The slot values after the call,
                        // with DecodeTable, form the new HuffmanDecoder2.
                        literalBits[0] = 9;
                        distanceBits[0] = 6;

                        b = BlockHeader;
                        b = HuffmanBuilder.coza(257 + (b & 0x1f), 
                                            1 + ((b >> 5) & 0x1f),
                                            CodeLengths, literalBits, distanceBits, literalTable, distanceTable, DecodeTable, z);

                        if (b != 0)
                        {
                            if (b == -3)
                            {
                                CodeLengths = null;
                                State = 9;
                            }
                            r = b;

                            BitBuffer = n;
                            BitCount = m;
                            z.inputAvailable = q;
                            z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                            WindowRead = w;
                            return Flush(z, r);
                        }

                        HuffmanTable = new HuffmanDecoder2(literalBits[0], distanceBits[0], DecodeTable, literalTable[0],
                                        DecodeTable, distanceTable[0], z);
                    }

                    CodeLengths = null;
                    State = 6;
                    break;
                    #endregion

                case 6:  // decompress block
                    #region Decompress Block
                    // bqzu gets this and z rather than the locals, so they are stored before the
                    // call and reloaded after. A result other than 1 ends the call in State 6, and
                    // the next call resumes decoding.
                    BitBuffer = n;
                    BitCount = m;
                    z.inputAvailable = q;
                    z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                    WindowRead = w;
                    if ((r = HuffmanTable.bqzu(this, z, r)) != 1)
                        return Flush(z, r);

                    // On 1 the block is done. bqzu(z) is called, the locals and j are reloaded,
                    // and the last-block flag picks state 7 or the next header.
                    r = 0;
                    HuffmanTable.bqzu(z);
                    p = z.inputOffset;
                    q = z.inputAvailable;
                    n = BitBuffer;
                    m = BitCount;

                    w = WindowRead;
                    j = w < WindowWrite ? WindowWrite - w - 1 : WindowSize - w;

                    State = LastBlockFlag != 0 ? 7 : 0;
                    break;
                    #endregion

                case 7:  // last block done, flush the window
                    WindowRead = w;
                    r = Flush(z, r);
                    w = WindowRead;
                    j = w < WindowWrite ? WindowWrite - w - 1 : WindowSize - w;

                    // State 7 repeats on later calls until Flush has copied every window byte out.
                    if (WindowWrite != WindowRead)
                    {
                        BitBuffer = n;
                        BitCount = m;
                        z.inputAvailable = q;
                        z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                        WindowRead = w;
                        return Flush(z, r);
                    }

                    State = 8;
                    break;

                case 8:  // done
                    // From here each call returns 1 without reading input, just as state 9 always
                    // returns −3.
                    r = 1;

                    BitBuffer = n;
                    BitCount = m;
                    z.inputAvailable = q;
                    z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                    WindowRead = w;
                    return Flush(z, r);

                case 9:  // got error
                    r = -3;

                    BitBuffer = n;
                    BitCount = m;
                    z.inputAvailable = q;
                    z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                    WindowRead = w;
                    return Flush(z, r);

                default:
                    r = -2;

                    BitBuffer = n;
                    BitCount = m;
                    z.inputAvailable = q;
                    z.inputTotal += p - z.inputOffset; z.inputOffset = p;
                    WindowRead = w;
                    return Flush(z, r);
            }
        }
    }

    /// <summary>
    /// After Reset, Window and DecodeTable are dropped, so SetInput and Decompress can no longer be
    /// used on this object.
    /// </summary>
    internal void Finish(CompressionContext z)
    {
        Reset(z, null);
        Window = null;
        DecodeTable = null;
    }
    
    /// <summary>
    /// Places r bytes from d at e at the window start and sets both positions to r, so Flush never
    /// outputs them. r must not exceed WindowSize.
    /// </summary>
    internal void SetInput(byte[] d, int e, int r)
    {
        Buffer.BlockCopy(d, e, Window, 0, r);
        WindowWrite = WindowRead = r;
    }

    internal int IsStreamEnd()
    {
        // Returns 1 only while State is 1, waiting for a stored block's length.
        return State == 1 ? 1 : 0;
    }

    /// <summary>
    /// Copies as much as possible from the window to the output.
    /// </summary>
    internal int Flush(CompressionContext z, int r)
    {
        int n = z.outputOffset;
        int p = WindowWrite;
        // The first segment runs from WindowWrite to WindowRead, or to the window end when the
        // data wraps, capped by z.outputAvailable. A pending −5 becomes 0 once any byte is copied,
        // and the checksum covers the bytes in output order.
        int m = (p <= WindowRead ? WindowRead : WindowSize) - p;
        if (m > z.outputAvailable) m = z.outputAvailable;
        if (m != 0 && r == -5) r = 0;
        z.outputAvailable -= m;
        z.outputTotal += m;
        if (Checksummer != null)
            z.checksum = CheckValue = z.checksumHelper.exyh(CheckValue, Window, p, m);
        Buffer.BlockCopy(Window, p, z.outputBuffer, n, m);
        n += m;
        p += m;
        // At the window end the copy continues from 0 up to WindowRead. For example, WindowSize
        // 100, WindowWrite 90, WindowRead 20 and 50 bytes of space copy 10 then 20, leaving
        // WindowWrite at 20; with 15 bytes of space it copies 10 then 5.
        if (p == WindowSize)
        {
            p = 0;
            if (WindowRead == WindowSize) WindowRead = 0;
            m = WindowRead - p;
            if (m > z.outputAvailable) m = z.outputAvailable;
            if (m != 0 && r == -5) r = 0;
            z.outputAvailable -= m;
            z.outputTotal += m;
            if (Checksummer != null)
                z.checksum = CheckValue = z.checksumHelper.exyh(CheckValue, Window, p, m);
            Buffer.BlockCopy(Window, p, z.outputBuffer, n, m);
            n += m;
            p += m;
        }
        z.outputOffset = n;
        WindowWrite = p;
        return r;
    }
}
