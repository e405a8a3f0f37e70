/// <summary>
/// Compresses a stream with LZW into codes 9 to 12 bits wide, written most significant bit first,
/// with 256 as the clear code and 257 as the end code. A compression mode other than None sends the
/// input through a PngPredictorEncoder first; the resulting stream is compressed and then disposed.
/// The dictionary is an open-addressed hash table of 5021 slots spread over three parallel arrays.
/// </summary>
internal sealed class LzwEncoder3 : StreamEncoder
{
    System.IO.Stream source;
    /// <summary>
    /// codes[slot] holds the code assigned to the pair (prefixes[slot], suffixes[slot]), or -1 when
    /// the slot is free.
    /// </summary>
    readonly int[] codes;
    readonly int[] prefixes;
    readonly byte[] suffixes;
    int bitBuffer;
    /// <summary>
    /// bitMask marks the next bit to fill in bitBuffer, moving from 128 down to 1.
    /// </summary>
    int bitMask;
    int codeWidth;
    PngPredictorEncoder predictor;
    public LzwEncoder3(System.IO.Stream output) : base(output)
    {
        this.codes = new int[5021];
        this.prefixes = new int[5021];
        this.suffixes = new byte[5021];
    }
    public LzwEncoder3(
    System.IO.Stream output,
    CompressionMode3 mode,
    int colors,
    int bitsPerComponent,
    int columns) : this(output)
    {
        if (mode != CompressionMode3.None)
        {
            this.predictor = new PngPredictorEncoder(mode, colors, bitsPerComponent, columns);
            return;
        }
        this.predictor = null;
    }
    public override void EncodeStream(
    System.IO.Stream input)
    {
        if (this.predictor != null)
        {
            // The predictor's output is rewound before reading, and only this intermediate stream
            // is disposed, never the caller's input.
            this.source = this.predictor.Encode(input);
            this.source.Position = 0L;
        }
        else
        {
            this.source = input;
        }
        // Width, bit buffer and table are reset before each compression, so one instance can
        // encode several streams in turn.
        this.ResetBits();
        this.ClearTable();
        this.Compress();
        if (this.source != input)
        {
            this.source.Dispose();
        }
    }
    void ResetBits()
    {
        this.bitBuffer = 0;
        this.bitMask = 128;
        this.codeWidth = 9;
    }
    void ClearTable()
    {
        for (int i = 0; i < this.codes.Length; i++)
        {
            this.codes[i] = -1;
        }
    }
    /// <summary>
    /// A partly filled last byte is written with its unused low bits left at zero.
    /// </summary>
    void Flush()
    {
        if (this.bitMask != 128)
        {
            this.cfrs.WriteByte((byte)this.bitBuffer);
        }
    }
    void WriteBit(
    bool isSet)
    {
        if (isSet)
        {
            this.bitBuffer |= this.bitMask;
        }
        this.bitMask >>= 1;
        if (this.bitMask == 0)
        {
            this.cfrs.WriteByte((byte)this.bitBuffer);
            this.bitBuffer = 0;
            this.bitMask = 128;
        }
    }
    void WriteCode(
    int code)
    {
        // Writes the low codeWidth bits of code, highest first, so 256 at width 9 gives a 1
        // followed by eight zeros.
        for (int i = 1 << this.codeWidth - 1; i != 0; i >>= 1)
        {
            this.WriteBit((i & code) != 0);
        }
    }
    void Compress()
    {
        int slot;
        // Codes 0 to 255 stand for single bytes and 256 and 257 are reserved, so new entries start
        // at 258.
        int nextCode = 258;
        int prefix = this.source.ReadByte();
        if (prefix == -1)
        {
            prefix = 257;
        }
        this.WriteCode(256);
        byte[] buffer = new byte[32768];
        int count;
        while ((count = this.source.Read(buffer, 0, buffer.Length)) > 0)
        {
            for (int i = 0; i < count; i++)
            {
                int value = (int)buffer[i];
                slot = this.FindSlot(prefix, value);
                // When the next code would need one more bit, the width grows. At 12 bits,
                // reaching 4096 instead clears the table, writes a clear code and restarts at
                // width 9 and code 258.
                if (nextCode == 1 << this.codeWidth)
                {
                    if (this.codeWidth < 12)
                    {
                        this.codeWidth++;
                    }
                    else
                    {
                        nextCode = 258;
                        this.ClearTable();
                        this.WriteCode(256);
                        this.codeWidth = 9;
                    }
                }
                // A known pair extends the current string. Otherwise the pair gets the next code,
                // the prefix's code is emitted and a new string starts with this byte.
                if (this.codes[slot] != -1)
                {
                    prefix = this.codes[slot];
                }
                else
                {
                    this.codes[slot] = nextCode++;
                    this.prefixes[slot] = prefix;
                    this.suffixes[slot] = (byte)value;
                    this.WriteCode(prefix);
                    prefix = value;
                }
            }
        }
        // Emits the pending string, then the end code, then any partial byte.
        this.WriteCode(prefix);
        this.WriteCode(257);
        this.Flush();
    }
    int FindSlot(
    int prefix,
    int value)
    {
        // value shifted by at most 4 bits is below 4096, and so is prefix, so the XOR is below
        // 5021. Example: value 65, prefix 66, width 9 gives 130 XOR 66 = 192, then probes downward
        // in steps of 4829 with wrap-around. At most 3838 entries exist before a reset, and 5021
        // is prime, so a free slot is always found.
        int slot = value << this.codeWidth - 8 ^ prefix;
        int step = (slot == 0) ? 1 : (5021 - slot);
        while (this.codes[slot] != -1 && (this.prefixes[slot] != prefix || (int)this.suffixes[slot] != value))
        {
            slot -= step;
            if (slot < 0)
            {
                slot += 5021;
            }
        }
        return slot;
    }
}
