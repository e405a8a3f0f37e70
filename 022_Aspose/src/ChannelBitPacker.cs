using System;
using System.Collections.Generic;

internal sealed class ChannelBitPacker : BitRowStream
{
    #region Fields

    /// <summary>
    /// the bits per sample
    /// </summary>
    private readonly ushort[] bitsPerSample;

    /// <summary>
    /// the weights
    /// </summary>
    private readonly double[] weights;

    /// <summary>
    /// the partial errors per sample
    /// </summary>
    private readonly byte[] partialErrors;

    /// <summary>
    /// the number of buffered bits
    /// </summary>
    private int bufferedBitCount;

    /// <summary>
    /// the buffered bits
    /// </summary>
    private int bitBuffer;

    /// <summary>
    /// the last processed bit index
    /// </summary>
    private int lastBitOffset;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="ChannelBitPacker" /> class.
    /// </summary>
    /// <param name="bitsPerSample">
    ///   The bits per sample for each R, G, B, A channel.</param>
    /// <param name="weights">
    ///   The weights to use when calculating errors for each channel.</param>
    /// <param name="hspBipp">
    ///   The horizontal sub-pixel bits.</param>
    /// <param name="sspBipp">
    ///   The sub-sampling indicator.
    /// </param>
    /// <param name="rectangle">
    ///   The bounding rectangle.</param>
    public ChannelBitPacker(ushort[] bitsPerSample, double[] weights, int hspBipp, int sspBipp, Aspose.PSD.Rectangle rectangle) :
        base(CalculateBitCount(bitsPerSample), hspBipp, sspBipp, rectangle)
    {
        if (bitsPerSample.Length != weights.Length)
        {
            throw new ArgumentException(StringTable.DecodeString(2109694116));
        }

        this.bitsPerSample = bitsPerSample;
        this.weights = weights;
        this.partialErrors = new byte[bitsPerSample.Length];
    }

    #endregion

    #region Methods

    protected override void WriteSpan(ref int startRowIndex, IList<byte> output, int destBitIndex, int laceX, int repeats)
    {
        for (int i = 0; i < repeats; i++)
        {
            this.ProcessPixels(output, ref destBitIndex, this.lastBitOffset, 1, true);
        }

        startRowIndex += repeats;
    }

    /// <summary>
    /// Clears the state for reuse.
    /// </summary>
    protected override void BeginRow()
    {
        Array.Clear(this.partialErrors, 0, this.partialErrors.Length);
        this.bufferedBitCount = this.bitBuffer = this.lastBitOffset = 0;
    }

    /// <summary>
    /// Processes the bits of the scanline.
    /// </summary>
    /// <param name="scanline">The scanline data.</param>
    /// <param name="startBit">The start byte position.</param>
    /// <param name="bitOffset">The bit offset within the start byte.</param>
    /// <param name="pixelCount">The number of pixels to process.</param>
    protected override void WriteRow(IList<byte> scanline, int startBit, int bitOffset, int pixelCount)
    {
        this.ProcessPixels(scanline, ref startBit, bitOffset, pixelCount, false);
    }

    /// <summary>
    /// Calculates the bit count.
    /// </summary>
    /// <param name="bits">The bits per sample per channel.</param>
    /// <returns>The bit count.</returns>
    private static int CalculateBitCount(ushort[] bits)
    {
        int i = 0;
        for (int c = 0; c < bits.Length; c++)
        {
            i += bits[c];
        }

        return i;
    }

    /// <summary>
    /// Processes the pixel values extracting and handling sub-pixels as required.
    /// </summary>
    /// <param name="scanline">
    /// The scanline data.
    /// </param>
    /// <param name="startBit">
    /// The start byte position.
    /// </param>
    /// <param name="bitOffset">
    /// The bit offset within the start byte.
    /// </param>
    /// <param name="pixelCount">
    /// The number of pixels to process.
    /// </param>
    /// <param name="write">
    /// A value indicating whether the output values should be written to the output data array.
    /// </param>
    private void ProcessPixels(IList<byte> scanline, ref int startBit, int bitOffset, int pixelCount, bool write)
    {
        int mask = (1 << 8 - bitOffset) - 1;
        int bitsToProcess = (int)((long)pixelCount * this.GetBitsPerPixel());
        while (bitsToProcess > 0)
        {
            for (int c = 0; c < this.bitsPerSample.Length;)
            {
                int depth = this.bitsPerSample[c];
                long firstBit = (long)startBit * 8 + bitOffset - this.bufferedBitCount;
                int startBytePosition = (int)(firstBit / 8);
                int laceStartBit = (int)(firstBit % 8);

                while (this.bufferedBitCount < depth)
                {
                    this.bitBuffer <<= 8 - bitOffset;
                    this.bitBuffer |= scanline[startBit] & mask;

                    int shiftCount = Math.Min(8 - bitOffset, bitsToProcess);
                    if (bitOffset + shiftCount < 8)
                    {
                        this.bitBuffer >>= 8 - bitOffset - shiftCount;
                    }

                    this.bufferedBitCount += shiftCount;
                    bitsToProcess -= shiftCount;

                    bitOffset += shiftCount;
                    if (bitOffset == 8)
                    {
                        bitOffset = 0;
                        mask = 0xff;
                        startBit++;
                    }
                    else
                    {
                        mask = (1 << 8 - bitOffset) - 1;
                    }
                }

                while (this.bufferedBitCount >= depth)
                {
                    int c1 = (this.bitBuffer >> this.bufferedBitCount - depth) & ((1 << depth) - 1);
                    c1 = (int)((c1 * this.weights[c]) + 0.5);

                    byte diff = this.partialErrors[c] = (byte)(c1 + this.partialErrors[c]);
                    if (write)
                    {
                        this.WriteBits(scanline, startBytePosition, laceStartBit, depth, diff);
                    }

                    c++;
                    this.bufferedBitCount -= depth;
                    laceStartBit += depth;
                    if (laceStartBit > 7)
                    {
                        startBytePosition += laceStartBit / 8;
                        laceStartBit %= 8;
                    }

                    if (c == this.bitsPerSample.Length)
                    {
                        break;
                    }

                    depth = this.bitsPerSample[c];
                }
            }
        }

        this.lastBitOffset = bitOffset;
    }

    /// <summary>
    /// Writes the bits for a pixel to the stream position.
    /// </summary>
    /// <param name="bytes">
    /// The byte array.
    /// </param>
    /// <param name="position">
    /// The start byte position.
    /// </param>
    /// <param name="laceStart">
    /// The lace offset from the start byte.
    /// </param>
    /// <param name="writeBits">
    /// The number of bits to write.
    /// </param>
    /// <param name="value">
    /// The bits to write.
    /// </param>
    private void WriteBits(IList<byte> bytes, int position, int laceStart, int writeBits, int value)
    {
        int bitsRemaining = writeBits;
        while (bitsRemaining > 0)
        {
            int write = Math.Min(bitsRemaining, 8 - laceStart);
            int mask = ((1 << write) - 1) << (8 - laceStart - write);
            byte output = (byte)((value >> bitsRemaining - write) & ((1 << write) - 1));

            // move bits to start position
            output <<= 8 - laceStart - write;

            // zero where bits to be stored
            bytes[position] = (byte)(bytes[position] & (mask ^ 0xff));

            // or to store bits
            bytes[position] = (byte)(bytes[position] | (byte)(output & mask));

            bitsRemaining -= write;
            laceStart = 0;
            position++;
        }
    }
    #endregion
}
