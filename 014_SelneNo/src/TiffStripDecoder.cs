using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageOptions;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Reads bits from one TIFF strip at a time, least significant bit first: each new byte is ORed
/// into the accumulator above the bits already held. StripIndex selects the strip, and OpenStrip
/// limits a sub-stream to that strip's offset and byte count.
/// </summary>
internal sealed class TiffStripDecoder : BitReader4, IBufferFactory
{
    private readonly LinearRangeTable stripRanges;
    private readonly TiffFillOrders fillOrder;
    private readonly ulong[] stripOffsets;
    private readonly ulong[] stripByteCounts;

    /// <summary>
    /// Code decompression object.
    /// </summary>
    private TiffSubStream subStream;

    /// <summary>
    /// Current 8 bits data chunk from decompressor.
    /// </summary>
    private byte[] codes;

    /// <summary> 
    /// Number of bytes in the current codes data chunk.
    /// </summary>
    private int codesLength;
    private int stripIndex;
    private readonly TiffStreamReader stream;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffStripDecoder"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    /// <param name="codingCode">The coding code.</param>
    /// <param name="stripOffsets">The strip offsets.</param>
    /// <param name="stripByteCounts">The strip byte counts.</param>
    /// <param name="rowsPerStrip">The rows per strip.</param>
    public TiffStripDecoder(TiffStreamReader stream, TiffOptions options, int codingCode, ulong[] stripOffsets, ulong[] stripByteCounts, int rowsPerStrip)
    {
        this.stream = stream;
        this.fillOrder = options.FillOrder;
        this.stripOffsets = stripOffsets;
        this.stripByteCounts = stripByteCounts;
        // The table is built with the strip count taken from stripOffsets. stripByteCounts is
        // indexed with the same StripIndex, so it needs at least as many entries.
        this.stripRanges = new LinearRangeTable(codingCode, this.stripOffsets.Length, rowsPerStrip);
    }

    /// <summary>
    /// Gets the index of the current strip.
    /// </summary>
    public int StripIndex
    {
        get { return this.stripIndex; }
        private set { stripIndex = value; }
    }

    /// <summary>
    /// Gets the offset of the current strip.
    /// </summary>
    public long CurrentStripOffset
    {
        get { return (long)this.stripOffsets[this.StripIndex]; }
    }

    /// <summary>
    /// Gets the byte count of the current strip.
    /// </summary>
    public long CurrentStripByteCount
    {
        get { return (long)this.stripByteCounts[this.StripIndex]; }
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    public TiffStreamReader Stream
    {
        get { return this.stream; }
    }

    /// <summary>
    /// Looks up the table value that follows the value of the current strip.
    /// </summary>
    /// <returns>rowSize</returns>
    public int LookupCurrentStripCode()
    {
        return this.LookupCode(this.stripRanges[this.StripIndex]);
    }

    /// <summary>
    /// Gets the table value of the segment after the one holding <paramref name="stripCount"/>,
    /// or of the first segment after the start if <paramref name="stripCount"/> is zero.
    /// </summary>
    /// <param name="stripCount">The value to look up.</param>
    /// <returns>rowSize</returns>
    public int LookupCode(int stripCount)
    {
        int stripToJump = 0;
        // Zero and negative values skip the search and count as segment 0.
        if (stripCount > 0)
        {
            stripToJump = this.stripRanges.FindSegmentIndex(stripCount);
        }

        // Returns the entry one past the segment that holds stripCount, clamped to the last entry.
        // With a four-entry table, stripCount 0 gives entry 1, and a value found in segment 3
        // gives 4, which is clamped back to 3.
        stripToJump++;

        if (stripToJump >= this.stripRanges.GetLength())
        {
            stripToJump--;
        }

        return this.stripRanges[stripToJump];
    }

    /// <summary>
    /// Sets the index of the strip.
    /// </summary>
    /// <param name="totalBits">The total bits to next strip.</param>
    /// <returns>rowSize</returns>
    public int SeekStripForValue(int totalBits)
    {
        // Values of zero or below select strip 0 without searching.
        if (totalBits > 0)
        {
            this.StripIndex = this.stripRanges.FindSegmentIndex(totalBits);
        }
        else
        {
            this.StripIndex = 0;
        }

        // OpenStrip replaces the sub-stream and clears the current chunk, so reading restarts at
        // the selected strip.
        this.OpenStrip();
        return this.stripRanges[this.StripIndex];
    }

    /// <summary>
    /// Sets the index of the strip.
    /// </summary>
    /// <param name="stripIndex">New index of the strip.</param>
    /// <returns>rowSize</returns>
    /// <exception cref="TiffImageException">Strip index is out of range;stripDex=;" Max stripIndex is</exception>
    public int SetStripIndexChecked(int stripIndex)
    {
        // Valid indices run from 0 to stripOffsets.Length - 1; for five strips the message reports
        // a maximum of 4. A rejected index leaves the current strip unchanged.
        if (stripIndex >= 0 && stripIndex < this.stripOffsets.Length)
        {
            this.StripIndex = stripIndex;
            this.OpenStrip();
            return this.stripRanges[this.StripIndex];
        }

        int maxStripIndex = this.stripOffsets.Length - 1;
        throw new TiffImageException("Strip index is out of range;stripDex=" + stripIndex + "; Max stripIndex is" + maxStripIndex);
    }

    /// <summary>
    /// Gets the specified number of bits.
    /// </summary>
    /// <param name="bits">The bits to read.</param>
    /// <param name="flags">if set to <c>true</c> extract the specified bits.</param>
    /// <returns>SampleItem with bits to read.</returns>
    public RecoveryInfo2 ReadBits(int bits, bool flags)
    {
        RecoveryInfo buffer;
        int outputBitsData = 0;
        ReadStatus readStatus = ReadStatus.Success;
        DataRecoveryMode dataRecoveryMode = DataRecoveryMode.None;
        string error = null;
        bool noError = true;

        // Whole bytes are read until at least bits are held, so bitCount can end up to 7 above
        // bits. Each byte lands at bit position bitCount in a 32-bit buffer, so bits should stay
        // at 25 or below to keep every byte inside it.
        while (this.bitCount < bits)
        {
            // 8 bits strip should not compressed already.
            if (this.byteOffset >= this.codesLength)
            {
                // Get new compressed strip
                buffer = this.subStream.ReadAll();
                readStatus = buffer.Owner;
                dataRecoveryMode = buffer.RecoveryMode;
                if (buffer.Owner != ReadStatus.Success)
                {
                    // zero-lenght strip or input buffer shift
                    if (buffer.Owner == ReadStatus.EndOfData && this.bitCount != 0)
                    {
                        // output bits losed
                        this.bitCount = bits;
                        outputBitsData = (int)this.bitBuffer;
                        readStatus = ReadStatus.Success;
                    }

                    error = buffer.Message;
                    noError = false;
                    break;
                }

                // Reset compression state data
                this.codes = buffer.Data;
                this.codesLength = buffer.Length;
                this.byteOffset = 0;

                // The reversal is done once per chunk, in place, before any byte of it is
                // consumed.
                if (this.fillOrder == TiffFillOrders.Msb2Lsb)
                {
                    TiffBaseDecoder.ReverseBitsInBytes(this.codes, 0, this.codesLength);
                }
            }

            // Shift 8 compressed bits to allow sample processing
            this.bitBuffer |= (uint)(this.codes[this.byteOffset++] << this.bitCount);
            this.bitCount += 8;
        }

        if (noError) 
        {
            outputBitsData = (int)this.bitBuffer;
            // Masking keeps only the low bits: bits 3 on a buffer of 0b10110 gives 0b110, which is
            // 6.
            if (flags)
            {
                // get only specified bits
                outputBitsData &= (1 << bits) - 1;
            }
        }

        // Return decoded item with its attributes
        return new RecoveryInfo2
        {
            FileName = error,
            Offset = outputBitsData,
            Source = readStatus,
            Mode = dataRecoveryMode
        };
    }

    /// <summary>
    /// Reads the strip.
    /// </summary>
    /// <returns>Decompressed items.</returns>
    public RecoveryInfo Create()
    {
        return this.ReadStrip(null, -1, -1);
    }

    /// <summary>
    /// Reads the strip.
    /// </summary>
    /// <param name="rawData">The compressed data.</param>
    /// <param name="dataOffset">The data offset to read.</param>
    /// <param name="dataLength">The data length to read.</param>
    /// <returns>Decompressed items.</returns>
    public RecoveryInfo CreateFromBytes(byte[] rawData, int dataOffset, int dataLength)
    {
        return this.ReadStrip(rawData, dataOffset, dataLength);
    }

    /// <summary>
    /// A null rawData reads the whole sub-stream and ignores dataOffset and dataLength; otherwise
    /// only that segment of rawData is read. On failure the chunk is cleared, so no bytes from an
    /// earlier read remain.
    /// </summary>
    private RecoveryInfo ReadStrip(byte[] rawData, int dataOffset, int dataLength)
    {
        // Get new compressed strip
        RecoveryInfo buffer = rawData == null ? this.subStream.ReadAll() : this.subStream.ReadSegment(rawData, dataOffset, dataLength);

        if (buffer.Owner == ReadStatus.Success)
        {
            // Reset compression state data
            this.codes = buffer.Data;
            this.codesLength = buffer.Length;

            if (this.fillOrder == TiffFillOrders.Lsb2Msb)
            {
                TiffBaseDecoder.ReverseBitsInBytes(buffer.Data, 0, buffer.Length);
            }
        }
        else
        {
            this.codes = null;
            this.codesLength = 0;
        }

        return buffer;
    }

    private void OpenStrip()
    {
        long offset = (long)this.stripOffsets[this.StripIndex];
        long byteCount = (long)this.stripByteCounts[this.StripIndex];
        // The sub-stream covers only this strip's byte range.
        this.subStream = new TiffSubStream(this.Stream, offset, byteCount);
        this.Reset3();
        this.codes = null;
        this.codesLength = 0;
    }
}
