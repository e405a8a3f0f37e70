/*
 * Base for codecs that copy bit-packed samples out of a source buffer into a destination buffer,
 * with subclasses doing the per-block work in ProcessBlock. Configure must be called first: it
 * stores the settings, derives the bit and byte positions and checks the depth and row size.
 * Decode throws until Configure has finished. DecodeBytes takes one flat array and DecodeByteRows
 * an array of planes. Both go through Decode, which clips the requested region to SourceLayout,
 * works out the start byte and per-row span, checks the destination size and then calls
 * ProcessBlock, directly or after interleaving the planes.
 */
using System;

internal abstract class BitPackedCodecBase
{
    public ImageRegion SourceLayout;
    public int LastBit;
    public int LastByte;
    public PixelFormat2 Sampler;
    public int Depth;
    public int BitsPerSample;
    public int RowBits;
    public int FirstByte;
    public int Offset;
    public int RowBytes;
    public int StartByte;
    public PixelFormat2 Lookup;
    public int Channels;
    public int SampleCount;
    public int PixelsPerByte;
    public ColorPalette3 PrimaryTable;
    public ColorPalette3 SecondaryTable;
    public ScanMode Processor;
    public IBlockProcessor Filler;
    public int Mode;
    public ProofingFlags Options;
    protected object Context;
    protected RenderingIntent CodecKind;
    /// <summary>
    /// Index of the byte holding the last bit of SourceLayout.b() samples at Channels bits each;
    /// ComputeSpan uses it to spot the final source byte.
    /// </summary>
    private int lastSourceByte;
    /// <summary>
    /// Set only at the end of Configure, after OnConfigured has run.
    /// </summary>
    private bool isConfigured;

    /// <summary>
    /// Receives the source, the start byte, the source bit offset, the clipped width and row count,
    /// and the destination with its offset and the per-row span as stride.
    /// </summary>
    protected abstract void ProcessBlock(byte[] source, int offset, int bitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride);

    protected BitPackedCodecBase()
    {
    }

    public void CopySettingsTo(BitPackedCodecBase target)
    {
        // Only the stored inputs are passed, so the target recomputes every derived field and
        // repeats the checks in its own Configure.
        target.Configure(this.SampleCount, this.Offset, this.RowBytes, this.PrimaryTable, this.Lookup, SourceLayout, this.SecondaryTable, this.Sampler, this.Depth, this.Processor, this.Filler, this.Options, this.Mode, this.Context, this.CodecKind);
    }

    public void Configure(int sampleCount, int offset, int rowBytes, ColorPalette3 primaryTable, PixelFormat2 lookup, ImageRegion sourceLayout, ColorPalette3 secondaryTable, PixelFormat2 sampler, int depth, ScanMode processor, IBlockProcessor filler, ProofingFlags options, int mode, object context, RenderingIntent codecKind)
    {
        this.SampleCount = sampleCount;
        this.Offset = offset;
        this.RowBytes = rowBytes;
        this.Lookup = lookup;
        SourceLayout = sourceLayout;
        this.Depth = depth;
        this.Sampler = sampler;
        this.BitsPerSample = sampler.GetBitsPerPixel();
        // Worked numbers: with BitsPerSample 4, SourceLayout.n() 3 and SourceLayout.b() 10,
        // RowBits is 12 and LastBit 39. That gives FirstByte 1, LastByte 4 and span 4, so a depth
        // below 4 throws.
        this.RowBits = SourceLayout.n() * this.BitsPerSample;
        this.LastBit = SourceLayout.b() * this.BitsPerSample - 1;
        this.FirstByte = this.RowBits/8;
        this.LastByte = this.LastBit/8;
        int span = this.LastByte - this.FirstByte + 1;
        this.Context = context;
        this.CodecKind = codecKind;
        if (depth < span)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405629461), ResourceStrings.GetString(-1405629442) + span.ToString() + ResourceStrings.GetString(-1405629673));
        }

        // Channels holds the bits per pixel of lookup, not a component count. requiredBytes rounds
        // Channels*SampleCount bits up to whole bytes, so 4 bits times 5 samples is 20 bits, or 3
        // bytes.
        this.Channels = lookup.GetBitsPerPixel();
        int requiredBytes = (this.Channels*this.SampleCount + 7)/8;
        if (rowBytes < requiredBytes)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405629608), ResourceStrings.GetString(-1405629442) + requiredBytes.ToString() + ResourceStrings.GetString(-1405629585));
        }

        // StartByte is the index of the byte holding the last bit of SampleCount samples at
        // BitsPerSample bits. ComputeSpan compares against it to detect a span that starts at byte
        // 0 and reaches that byte.
        this.StartByte = (sampleCount*this.BitsPerSample - 1)/8;
        this.lastSourceByte = (SourceLayout.b()*this.Channels - 1)/8;
        this.PixelsPerByte = 8/this.BitsPerSample;
        this.PrimaryTable = primaryTable;
        this.SecondaryTable = secondaryTable;
        this.Processor = processor;
        this.Filler = filler;
        this.Mode = mode;
        this.Options = options;
        // OnConfigured runs before isConfigured is set, so an override sees every field filled in,
        // but Decode would still throw if called from inside it.
        OnConfigured();
        this.isConfigured = true;
    }

    public int DecodeBytes(ImageRegion region, byte[] source, int sourceOffset, byte[] destination, int destinationOffset)
    {
        return this.Decode(region, source, sourceOffset, destination, destinationOffset);
    }

    public int DecodeByteRows(ImageRegion region, byte[][] source, int sourceOffset, byte[] destination, int destinationOffset)
    {
        return this.Decode(region, source, sourceOffset, destination, destinationOffset);
    }

    protected static ColorPalette3 ExpandTable(ColorPalette3 palette, int bits)
    {
        // The palette is grown to 2^bits entries, padded with zeros, only when it is shorter. For
        // bits 4, a 10-entry palette becomes 16 entries with the last six zero, while a palette
        // that is long enough is returned as the same instance.
        int size = (int) Math.Pow(2d, bits);
        ColorPalette3 result = palette;
        if (palette.w0iFd().Length < size)
        {
            int[] entries = palette.w0iFd();
            int[] expanded = new int[size];
            Array.Copy(entries, 0, expanded, 0, entries.Length);
            result = new ArgbPixelBuffer(expanded);
        }

        return result;
    }

    protected byte[] FillBuffer(IBlockProcessor processor, PixelFormat2 sourceFormat, PixelFormat2 targetFormat, int length, int limit)
    {
        byte[] buffer = new byte[length];
        if (processor == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405631305));
        }

        ResultKind kind = default(ResultKind);
        RenderingIntent intent = this.CodecKind;
        if (this.Context != null)
        {
            kind = DefaultResultFactory.GetDefaultKindForObject(this.Context);
        }

        // Throws when the intent is Restricted, or when both the kind from Context and the intent
        // are their defaults and ValueFactory2.Create() is not AppConfig.Licensed.
        if (kind == default(ResultKind) && intent == default(RenderingIntent) && ValueFactory2.Create() != AppConfig.Licensed || intent == RenderingIntent.Restricted)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405631302), ResourceStrings.GetString(-1405631295));
        }

        processor.Process(buffer, sourceFormat, targetFormat);
        // After processor.Process runs on the buffer, every byte must be below limit; the first
        // one that is not throws with its index in the message.
        for (int index = 0; index < length; index++)
        {
            if (buffer[index] >= limit)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405631487), ResourceStrings.GetString(-1405631468) + index.ToString() + ResourceStrings.GetString(-1405631428));
            }
        }

        return buffer;
    }

    protected void InterleaveAndProcess(byte[][] planes, int offset, int bitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        // A single component means the one plane is passed through unchanged, with the caller's
        // bit offset and row count.
        int planeCount = this.Lookup.GetComponentCount();
        if (planeCount == 1)
        {
            ProcessBlock(planes[0], offset, bitOffset, width, rows, destination, destinationOffset, destinationStride);
            return;
        }

        int plane,
            row,
            position;
        int rowBytes = this.RowBytes;
        int sourceIndex;
        byte[] interleaved = new byte[rowBytes];
        for (row = 0; row < rows; row++)
        {
            for (plane = 0; plane < planeCount; plane++)
            {
                byte[] planeData = planes[plane];
                // Each plane supplies one byte per planeCount bytes of an interleaved row, so the
                // row start is divided by planeCount, and end stops both at rowBytes and where the
                // plane runs out. With 3 planes, rowBytes 6, offset 0 and row 1, start is 2, and
                // plane 1's bytes 2 and 3 land at positions 1 and 4.
                int start = (offset + row*rowBytes)/planeCount;
                int end = Math.Min(rowBytes, (planeData.Length - start)*planeCount);
                position = plane;
                sourceIndex = start;
                while (position < end)
                {
                    interleaved[position] = planeData[sourceIndex];
                    position += planeCount;
                    sourceIndex++;
                }
            }

            // Each rebuilt row goes to ProcessBlock as one row at bit offset 0, and the
            // destination moves on by one stride per row.
            ProcessBlock(interleaved, 0, 0, width, 1, destination, destinationOffset, destinationStride);
            destinationOffset += destinationStride;
        }
    }

    protected virtual void OnConfigured()
    {
    }

    protected int ComputeSpan(int bitOffset, int width, int rows)
    {
        int channels = this.Channels;
        // Widths of 9 to 15 bits are counted as 16, on both the source side and the output side.
        if (channels > 8 && channels < 16)
        {
            channels = 16;
        }

        int bits = this.BitsPerSample;
        if (bits > 8 && bits < 16)
        {
            bits = 16;
        }

        // bitOffset/channels gives the pixel index, and multiplying by bits gives the first output
        // bit. For example, channels 8, bits 4, bitOffset 16 and width 3 give startBit 8, bytes 1
        // to 2, and span 2.
        int startBit = bitOffset/channels*bits;
        int span,
            ratio;
        int firstByte = startBit/8;
        int lastByte = (startBit + width*bits - 1)/8;
        span = lastByte - firstByte + 1;
        // A multi-row block that starts at byte 0 and ends at StartByte takes Depth as its span
        // instead of the counted bytes.
        if (firstByte == 0 && lastByte == this.StartByte && rows > 1)
        {
            span = this.Depth;
        }
        else
        {
            // When channels is more than one multiple of bits, the span loses a byte if the source
            // end byte does not close a group of ratio bytes and is not lastSourceByte. Continuing
            // the example, ratio is 2 and endByte is 4; since 4%2 is 0, span drops to 1 unless 4
            // is lastSourceByte.
            ratio = channels/bits;
            if (ratio > 1)
            {
                int endByte = (bitOffset + width*channels - 1)/8;
                if (endByte%ratio < ratio - 1 && endByte != this.lastSourceByte)
                {
                    span--;
                }
            }
        }

        return span;
    }

    private int Decode(ImageRegion region, Array source, int sourceOffset, byte[] destination, int destinationOffset)
    {
        if (!this.isConfigured)
        {
            throw new DataException3(ResourceStrings.GetString(-1405631368));
        }

        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405631062));
        }

        int rows,
            written,
            width,
            bitOffset,
            sourceLength,
            span;
        byte[][] rowArrays = source as byte[][];
        // For planes, the length of the first plane is used as the length for all of them.
        sourceLength = rowArrays != null ? rowArrays[0].Length : source.Length;
        // The second test catches a negative offset, and an offset at or past the end fails the
        // first. The destination check below allows an offset equal to its length.
        if (sourceLength - sourceOffset <= 0 || sourceLength - sourceOffset > sourceLength)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405631055), ResourceStrings.GetString(-1405631036));
        }

        if (destination == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405631015));
        }

        if (destination.Length - destinationOffset < 0 || destination.Length - destinationOffset > destination.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405630996), ResourceStrings.GetString(-1405630989));
        }

        written = 0;
        int start;
        byte[] bytes;
        int left,
            regionLeft,
            rowShift;
        string message;
        // Only the part of region inside SourceLayout is decoded; if area.c() or area.t() is not
        // positive, nothing is written and 0 is returned.
        ImageRegion area = ImageRegion.Intersect(SourceLayout, region);
        width = area.c();
        rows = area.t();
        left = area.n();
        regionLeft = region.n();
        if (width > 0 && rows > 0)
        {
            bitOffset = left*this.Channels;
            rowShift = (area.B() - region.B())*this.RowBytes;
            // start is the byte offset of the clipped area relative to the caller's region. With
            // Channels 4, area.n() 5, region.n() 2, a one-row difference in B(), RowBytes 10 and
            // sourceOffset 0, bitOffset is 20 and start is 2 - 1 + 10 = 11.
            start = bitOffset/8 - regionLeft*this.Channels/8 + rowShift + sourceOffset;
            span = this.ComputeSpan(bitOffset, width, rows);
            // span doubles as the destination stride, so span*rows bytes must fit after
            // destinationOffset, and that count is the return value.
            written = span*rows;
            if (destination.Length - destinationOffset < written)
            {
                message = string.Format(ResourceStrings.GetString(-1405631201), written, destination.Length - destinationOffset);
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405631125), message);
            }

            bytes = source as byte[];
            if (bytes != null)
            {
                ProcessBlock(bytes, start, bitOffset, width, rows, destination, destinationOffset, span);
            }
            else
            {
                InterleaveAndProcess(source as byte[][], start, bitOffset, width, rows, destination, destinationOffset, span);
            }
        }

        return written;
    }
}
