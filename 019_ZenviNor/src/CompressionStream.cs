/*
 * Compresses each written block with variable-width LZW and writes the packed codes to the inner
 * stream, optionally running the block through a PredictiveImageEncoder first. Codes start at 9
 * bits and grow to at most 12. Each new code is stored in an open-addressed hash table of 5021
 * slots, split across three parallel arrays keyed by slot: code, prefix code and suffix byte. When
 * the 12-bit code space fills, the table is cleared and code 256 is emitted again. Each call to
 * Write resets the bit state and the table, so every block forms a self-contained code stream.
 */
using System.IO;

internal sealed class CompressionStream : CancellableStream
{
    private MemoryStream input;
    /// <summary>
    /// A slot holding -1 in codeTable is empty, and FindSlot stops probing there.
    /// </summary>
    private readonly int[] codeTable = new int[5021];
    private readonly int[] prefixTable = new int[5021];
    private readonly byte[] suffixTable = new byte[5021];
    /// <summary>
    /// Bits are packed most significant first: bitMask starts at 128 and shifts right, and a full
    /// byte is written once the mask reaches 0.
    /// </summary>
    private int bitBuffer;
    private int bitMask;
    private int codeSize;
    private PredictiveImageEncoder encoder;
    public CompressionStream(Stream a) : base(a)
    {
    }
    /// <summary>
    /// CompressionMode6.None leaves encoder null, so Write compresses the raw bytes unchanged.
    /// </summary>
    public CompressionStream(Stream a, CompressionMode6 b, int c, int g, int i) : this(a)
    {
        if (b != CompressionMode6.None)
        {
            encoder = new PredictiveImageEncoder(b, c, g, i);
        }
        else
        {
            encoder = null;
        }
    }
    public override void Write(byte[] a, int b, int c)
    {
        if (encoder != null)
        {
            // The encoder's output stream is rewound because Compress reads it from position 0.
            input = encoder.Encode(new MemoryStream(a, b, c));
            input.Position = 0L;
        }
        else
        {
            input = new MemoryStream(a, b, c);
        }

        ResetBitState();
        ClearTable();
        Compress();
    }
    private void ResetBitState()
    {
        bitBuffer = 0;
        bitMask = 128;
        codeSize = 9;
    }
    private void ClearTable()
    {
        for (int a = 0; a < codeTable.Length; a++)
        {
            codeTable[a] = -1;
        }
    }
    /// <summary>
    /// A mask other than 128 means a partial byte holds bits, so it is written with its unused low
    /// bits left as zero.
    /// </summary>
    private void FlushBits()
    {
        if (bitMask != 128)
        {
            InnerStream.WriteByte((byte)bitBuffer);
        }
    }
    private void WriteBit(bool a)
    {
        if (a)
        {
            bitBuffer |= bitMask;
        }

        bitMask >>= 1;
        if (bitMask == 0)
        {
            InnerStream.WriteByte((byte)bitBuffer);
            bitBuffer = 0;
            bitMask = 128;
        }
    }
    /// <summary>
    /// Writes exactly codeSize bits, highest first; for example code 256 at 9 bits becomes a 1
    /// followed by eight 0s.
    /// </summary>
    private void WriteCode(int a)
    {
        for (int num = 1 << (codeSize - 1); num != 0; num >>= 1)
        {
            WriteBit((num & a) != 0);
        }
    }
    private void Compress()
    {
        int num2 = 258;
        int a = input.ReadByte();
        // With empty input the loop below never runs and code 257 is emitted as the current code.
        if (a == -1)
        {
            a = 257;
        }

        WriteCode(256);
        int num3;
        while ((num3 = input.ReadByte()) != -1)
        {
            GetCancellationToken();
            GetCancellationToken().ThrowIfCancellationRequested();
            int num4 = FindSlot(a, num3);
            // The width check runs before a new code is assigned. When the next code would need
            // one more bit, the width grows; at 12 bits the table resets instead, and the clear
            // code is written at the old 12-bit width.
            if (num2 == 1 << codeSize)
            {
                if (codeSize < 12)
                {
                    codeSize++;
                }
                else
                {
                    num2 = 258;
                    ClearTable();
                    WriteCode(256);
                    codeSize = 9;
                }
            }
            // A known prefix+byte pair extends the current match. Otherwise the pair gets the next
            // code, the current prefix is emitted, and matching restarts from this byte.
            if (codeTable[num4] != -1)
            {
                a = codeTable[num4];
            }
            else
            {
                codeTable[num4] = num2++;
                prefixTable[num4] = a;
                suffixTable[num4] = (byte)num3;
                WriteCode(a);
                a = num3;
            }
        }

        // The pending match is flushed, then end code 257, then any partial byte.
        WriteCode(a);
        WriteCode(257);
        FlushBits();
    }
    private int FindSlot(int a, int b)
    {
        // Primary hash of the byte shifted by codeSize-8, XORed with the prefix; with 9-bit codes,
        // prefix 65 and byte 66 give (66<<1)^65 = 197.
        int num = (b << codeSize - 8) ^ a;
        // Secondary step for double hashing, 5021 minus the hash or 1 for hash 0; from 197 the
        // next probe is 197-4824+5021 = 394.
        int num2 = ((num != 0) ? (5021 - num) : 1);
        while (true)
        {
            if (codeTable[num] == -1 || (prefixTable[num] == a && suffixTable[num] == (byte)b))
            {
                break;
            }

            num -= num2;
            if (num < 0)
            {
                num += 5021;
            }
        }

        return num;
    }
}
