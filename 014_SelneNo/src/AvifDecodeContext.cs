/*
 * Decode helpers for an AVIF image: plane-sample and transform-set lookups, signed order-hint
 * distances, reference-relative subexponential decoding, edge clamping and a scaled-reference
 * check. Most methods read headers through image.GetImageInfo(), so those headers must already be
 * parsed. DecodeSymbolInRange calls down through DecodeSubexp, which consumes bits from the shared
 * reader, so calls must follow the bitstream order.
 */
using System;
using SelneNo.FileFormats.Avif;

internal sealed class AvifDecodeContext
{
    private readonly AvifImage image;

    private readonly BitStreamReader3 reader;

    private readonly byte[,,] sampleTable;

    private readonly byte[,] enabledFlags;

    private readonly byte[,] disabledFlags;

    /// <summary>
    /// Plane 0 always indexes with subsampling 0,0, while chroma planes use the sequence header's X
    /// and Y subsampling, so 4:2:0 chroma reads [index,1,1].
    /// </summary>
    public uint GetPlaneSample(int index, int plane)
    {
        int ssx;
        if (plane <= 0)
        {
            ssx = 0;
        }
        else
        {
            ssx = image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingX;
        }

        int ssy;
        if (plane <= 0)
        {
            ssy = 0;
        }
        else
        {
            ssy = image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingY;
        }

        return sampleTable[index, ssx, ssy];
    }

    /// <summary>
    /// A size class above 3 forces DctOnly. When state.IsEnabled, a reduced set or class 3 gives
    /// Set3. Otherwise class 3 gives DctOnly and a reduced set gives Set2. Square class 2 gives
    /// Set2 in both branches, and anything else gives Set1.
    /// </summary>
    public TxType GetTxType(int txSize, CodecState state)
    {
        int squareSize = LookupTables.GetByteTable16()[txSize];
        int squareUpSize = LookupTables.GetByteTable17()[txSize];
        if (squareUpSize > 3)
        {
            return TxType.DctOnly;
        }

        if (state.IsEnabled)
        {
            if (image.GetImageInfo().GetFrameHeader().Info.ReducedTxSet || squareUpSize == 3)
            {
                return TxType.Set3;
            }

            if (squareSize == 2)
            {
                return TxType.Set2;
            }

            return TxType.Set1;
        }

        if (squareUpSize == 3)
        {
            return TxType.DctOnly;
        }

        if (image.GetImageInfo().GetFrameHeader().Info.ReducedTxSet)
        {
            return TxType.Set2;
        }

        if (squareSize == 2)
        {
            return TxType.Set2;
        }

        return TxType.Set1;
    }

    /// <summary>
    /// Returns 0 when the state reports ready or the size class exceeds 3. Plane 0 returns the map
    /// entry at [y, x] without the allowed check. Other planes, when enabled, read the map at the
    /// larger of the block position and the coordinate shifted up by subsampling, or otherwise take
    /// a mode-indexed table value, and return 0 if IsSampleAllowed rejects it.
    /// </summary>
    public byte GetPredictedSample(int plane, int txSize, int x, int y, ImageHeader7 header, CodecState state)
    {
        byte sample;
        int txType;
        int squareUpSize = LookupTables.GetByteTable17()[txSize];
        if (state.GetReady() || squareUpSize > 3)
        {
            return 0;
        }

        txType = (int)GetTxType(txSize, state);
        if (plane == 0)
        {
            return header.SampleMap[y, x];
        }

        if (state.IsEnabled)
        {
            int column = checked((int)Math.Max((long)state.GetContext().MiCol, (long)(x << image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingX)));
            int row = checked((int)Math.Max((long)state.GetContext().MiRow, (long)(y << image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingY)));
            sample = header.SampleMap[row, column];
            if (!IsSampleAllowed(txType, sample, state))
            {
                return 0;
            }

            return sample;
        }

        sample = LookupTables.GetByteTable08()[(int)state.Mode];
        if (!IsSampleAllowed(txType, sample, state))
        {
            return 0;
        }

        return sample;
    }

    public long GetWrappedDifference(uint first, uint second)
    {
        if (!image.GetImageInfo().GetSequenceHeader().EnableOrderHint)
        {
            return 0L;
        }

        // Keeps the low OrderHintBits bits as a signed value; mask - 1 binds before &. With 7 bits
        // the mask is 64: first 2 and second 126 give -124, whose low six bits are 4 with bit 6
        // clear, so the result is 4. Swapped, 124 gives 60 - 64 = -4.
        long difference = (long)first - second;
        int mask = 1 << checked(image.GetImageInfo().GetSequenceHeader().OrderHintBits - 1);
        difference = checked((difference & mask - 1) - (difference & mask));
        return difference;
    }

    /// <summary>
    /// Low 10, high 20 and reference 14 decode with range 10 and reference 4, then 10 is added
    /// back.
    /// </summary>
    public int DecodeSymbolInRange(int low, int high, int reference)
    {
        return checked(DecodeSubexpWithReference(high - low, reference - low) + low);
    }

    /// <summary>
    /// With reference 5, codes 0, 1, 2, 3 and 4 give 5, 4, 6, 3 and 7, while codes above 10 pass
    /// through unchanged.
    /// </summary>
    public int UnmapSignedValue(int reference, int value)
    {
        if (value > checked(2 * reference))
        {
            return value;
        }

        if ((value & 1) > 0)
        {
            return checked(reference - (value + 1 >> 1));
        }

        return checked(reference + (value >> 1));
    }

    /// <summary>
    /// Returns 19 when no position matches the pair.
    /// </summary>
    public int FindIndexByPair(int first, int second)
    {
        int index = 0;
        for (; index < 19; index = checked(index + 1))
        {
            if (LookupTables.GetByteTable18()[index] == first && LookupTables.GetByteTable19()[index] == second)
            {
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// lowEdge is -(MiCol*32) and highEdge is (MiCols - table width - MiCol)*32, and each is
    /// widened by border before clamping, so MiCol 2 gives lowEdge -64.
    /// </summary>
    public int ClampLeftOffset(int value, int border, CodecState state)
    {
        int blockSize = LookupTables.GetByteTable04()[(int)state.GetContext().MiSize];
        int lowEdge = checked((int)(0L - (long)checked(state.GetContext().MiCol * 4u * 8u)));
        int highEdge = checked((int)((image.GetImageInfo().GetFrameHeader().Info.MiCols - blockSize - (long)state.GetContext().MiCol) * 4L * 8L));
        return checked(BitMath.Clamp(lowEdge - border, highEdge + border, value));
    }

    public int ClampTopOffset(int value, int border, CodecState state)
    {
        int blockSize = LookupTables.GetByteTable03()[(int)state.GetContext().MiSize];
        int lowEdge = checked((int)(0L - (long)checked(state.GetContext().MiRow * 4u * 8u)));
        int highEdge = checked((int)((image.GetImageInfo().GetFrameHeader().Info.MiRows - blockSize - (long)state.GetContext().MiRow) * 4L * 8L));
        return checked(BitMath.Clamp(lowEdge - border, highEdge + border, value));
    }

    /// <summary>
    /// reference is 1-based. Each scale is the stored value over the frame dimension in rounded
    /// 14-bit fixed point, so 960 over width 1920 gives (960*16384+960)/1920 = 8192. Only 16384 on
    /// both axes returns false.
    /// </summary>
    public bool HasDifferentLimits(int reference, DecoderState4 state, FrameHeader header)
    {
        int referenceIndex = header.RefFrameIndices[checked(reference - 1)];
        int xScale = checked((state.GetIndexSetA()[referenceIndex] << 14) + header.FrameSize.Width / 2) / header.FrameSize.Width;
        int yScale = checked((state.GetIndexSetC()[referenceIndex] << 14) + header.FrameSize.Height / 2) / header.FrameSize.Height;
        if (xScale != 16384)
        {
            return true;
        }

        return yScale != 16384;
    }

    private bool IsSampleAllowed(int txType, int sample, CodecState state)
    {
        if (state.IsEnabled)
        {
            return enabledFlags[txType, sample] > 0;
        }

        return disabledFlags[txType, sample] > 0;
    }

    /// <summary>
    /// Above the midpoint the reference is mirrored: range 10, reference 8 and decoded 2 unmap
    /// around 1 to 2, giving 10-1-2 = 7.
    /// </summary>
    private int DecodeSubexpWithReference(int range, int reference)
    {
        int value = DecodeSubexp(range);
        if (reference << 1 <= range)
        {
            return UnmapSignedValue(reference, value);
        }

        return checked(range - 1 - UnmapSignedValue(range - 1 - reference, value));
    }

    /// <summary>
    /// Bucket widths run 3, 3, 4, 5 bits and so on. A 1 bit skips a bucket and a 0 bit reads the
    /// value inside it. Once three buckets cover the rest, ReadTruncated gets range - offset: range
    /// 100 after three 1 bits passes 68 at offset 32.
    /// </summary>
    private int DecodeSubexp(int range)
    {
        TileSize tile = new TileSize();
        int step = 0;
        int offset = 0;
        int baseBits = 3;
        int bits;
        while (true)
        {
            bits = step > 0 ? checked(baseBits + step - 1) : baseBits;
            int subRange = 1 << bits;
            if (range <= checked(offset + 3 * subRange))
            {
                tile.Height = reader.ReadTruncated(checked(range - offset));
                return checked((int)((long)tile.Height + offset));
            }

            tile.IsFlagged = reader.ReadBits(1) != 0u;
            if (!tile.IsFlagged)
            {
                break;
            }

            step = checked(step + 1);
            offset = checked(offset + subRange);
        }

        tile.Width = reader.ReadBits(bits);
        return checked((int)((long)tile.Width + offset));
    }
}
