/*
 * Compresses each buffer passed to Write with LZW and writes codes of 9 to 12 bits, most
 * significant bit first, to the stream returned by euwa(). Every Write is a self-contained block:
 * optional ScanlineFilter encoding, a reset of bit state and dictionary, a 256 code, the data
 * codes, a 257 code and a padded final byte. Dictionary entries live in a 5021-slot
 * open-addressing table keyed by prefix code and suffix byte, and new codes start at 258.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;

#pragma warning disable 1591

internal sealed class LzwEncodingStream : EncodingStreamBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MemoryStream input;
    /// <summary>
    /// Code assigned to each slot, or -1 for an empty slot; ClearTable resets only this array,
    /// because prefix and suffix are read only for occupied slots.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int[] codeTable;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int[] prefixTable;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte[] suffixTable;
    /// <summary>
    /// bitBuffer holds the byte being filled and bitMask the next bit to set, starting at 128 so
    /// bits fill from the top.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int bitBuffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int bitMask;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int codeLength;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ScanlineFilter filter;
    public LzwEncodingStream(Stream d) : base(d)
    {
        codeTable = new int[5021];
        prefixTable = new int[5021];
        suffixTable = new byte[5021];
    }
    public LzwEncodingStream(Stream d, CompressionMode3 mode, int colors, int bitsPerComponent, int columns) : this(d)
    {
        // Any mode other than xhiv sends data through a ScanlineFilter first; with xhiv the bytes
        // are compressed as given.
        if (mode != CompressionMode3.xhiv)
        {
            filter = new ScanlineFilter(mode, colors, bitsPerComponent, columns);
            return;
        }
        filter = null;
    }
    public override void Write(byte[] d, int e, int x)
    {
        if (filter != null)
        {
            // Rewound so Compress reads the filtered output from its start.
            input = filter.Encode(new MemoryStream(d, e, x));
            input.Position = 0L;
        }
        else
        {
            input = new MemoryStream(d, e, x);
        }
        ResetBits();
        ClearTable();
        Compress();
    }
    private void ResetBits()
    {
        bitBuffer = 0;
        bitMask = 128;
        codeLength = 9;
    }
    private void ClearTable()
    {
        for (int i = 0; i < codeTable.Length; i++)
        {
            codeTable[i] = -1;
        }
    }
    private void FlushBits()
    {
        if (bitMask != 128)
        {
            euwa().WriteByte((byte)bitBuffer);
        }
    }
    private void WriteBit(bool bit)
    {
        if (bit)
        {
            bitBuffer |= bitMask;
        }
        bitMask >>= 1;
        if (bitMask == 0)
        {
            euwa().WriteByte((byte)bitBuffer);
            bitBuffer = 0;
            bitMask = 128;
        }
    }
    private void WriteCode(int code)
    {
        // Writes exactly codeLength bits, high bit first; 256 at 9 bits is a 1 followed by eight
        // 0s.
        for (int mask = 1 << codeLength - 1; mask != 0; mask >>= 1)
        {
            WriteBit((mask & code) != 0);
        }
    }
    private void Compress()
    {
        // An empty buffer sets prefix to 257, so the output is 256, then 257 from the final
        // WriteCode(prefix), then 257 again.
        int nextCode = 258;
        int prefix = input.ReadByte();
        if (prefix == -1)
        {
            prefix = 257;
        }
        WriteCode(256);
        int current;
        while ((current = input.ReadByte()) != -1)
        {
            int slot = FindSlot(prefix, current);
            // Width grows when the next code would no longer fit: at nextCode 512 with 9 bits it
            // becomes 10. At 12 bits and 4096 the dictionary restarts, 256 is written while
            // codeLength is still 12, and only then does the width return to 9.
            if (nextCode == 1 << codeLength)
            {
                if (codeLength < 12)
                {
                    codeLength++;
                }
                else
                {
                    nextCode = 258;
                    ClearTable();
                    WriteCode(256);
                    codeLength = 9;
                }
            }
            // The string prefix+current is already known, so it is extended by taking its code as
            // the new prefix.
            if (codeTable[slot] != -1)
            {
                prefix = codeTable[slot];
            }
            else
            {
                // Otherwise the new string gets the next code, the code for the known part is
                // emitted, and matching restarts at the current byte.
                codeTable[slot] = nextCode++;
                prefixTable[slot] = prefix;
                suffixTable[slot] = (byte)current;
                WriteCode(prefix);
                prefix = current;
            }
        }
        WriteCode(prefix);
        WriteCode(257);
        FlushBits();
    }
    private int FindSlot(int prefix, int suffix)
    {
        // The slot stays below 4096, because suffix shifted by at most 4 and prefix both fit in 12
        // bits; for example prefix 65 and suffix 66 at 9 bits give 132 ^ 65 = 197. Probing steps
        // backward by 5021 minus slot, wrapping around, until it finds an empty slot or the same
        // key.
        int slot = (suffix << codeLength - 8) ^ prefix;
        int step = slot == 0 ? 1 : 5021 - slot;
        while (true)
        {
            if (codeTable[slot] == -1 || prefixTable[slot] == prefix && suffixTable[slot] == (byte)suffix)
            {
                return slot;
            }
            slot -= step;
            if (slot < 0)
            {
                slot += 5021;
            }
        }
    }
}
#pragma warning restore 1591
