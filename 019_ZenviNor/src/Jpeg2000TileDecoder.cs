/*
 * Drives a tile-by-tile decode of a codestream held in a MetadataContext and tracks progress in
 * the checksum value of its main info. BeginDecode needs checksum 0, and through ReadMainHeader it
 * leaves the checksum at 8. SetDecodeRegion accepts only 8. ReadNextCodeBlock accepts 8 or 256,
 * finds the next tile with data and sets bit 128. TryReadPacket runs only while that bit is set
 * and for the tile the context's depth points at; it decodes the tile, clears the bit and reads
 * the next marker to decide whether decoding goes on. Long steps call CheckTimeout.
 */
using System;
using ZenviNor.CadExceptions.ImageFormats;

internal abstract partial class Jpeg2000TileDecoder : StyleHolder2
{
    /// <summary>
    /// Set in SynchronizeTileBuffers. Its default DateTime value would make the elapsed time exceed
    /// any limit, so CheckTimeout depends on that call having run first, unless data items are
    /// present.
    /// </summary>
    protected DateTime startTime;
    /// <summary>
    /// Cached by GetOrCreateState, so every caller of that method shares one context.
    /// </summary>
    protected MetadataContext state;
    private readonly int timeoutSeconds;

    public abstract bool DecodeTileData(MetadataContext context, SegmentedStreamReader reader);

    public abstract bool ReadTileParts(SegmentedStreamReader reader, MetadataContext context, ref JpegScanDecoder image);

    public Jpeg2000TileDecoder(int timeoutSeconds)
    {
        this.timeoutSeconds = timeoutSeconds;
    }

    public MetadataContext GetOrCreateState()
    {
        // The state is built on the first request only; a subclass can override CreateState to
        // change what is built.
        if (state == null)
        {
            state = CreateState();
        }

        return state;
    }

    public void CheckTimeout()
    {
        // When GetData() reports items, no time limit applies.
        if (GetData().HasItems())
        {
            return;
        }

        // Uses local wall-clock time, so a clock change during decoding shifts the measured
        // duration.
        if (DateTime.Now.Subtract(startTime).TotalSeconds > timeoutSeconds)
        {
            throw new Jpeg2000Exception(ResourceStrings2.GetString(-923673056));
        }
    }

    public virtual MetadataContext CreateState()
    {
        var context = new MetadataContext();
        InitializeState(context);
        return context;
    }

    public virtual bool SynchronizeTileBuffers(MetadataContext context, SegmentedStreamReader reader, ref JpegScanDecoder image, CacheNode cache)
    {
        // Restarts the timeout clock for this pass.
        startTime = DateTime.Now;
        var tileImage = new JpegScanDecoder();
        // The tile image begins as a header copy of the caller's image. It is stored as layer 2
        // before AllocateTileBuffers is called.
        CopyImageHeader(image, ref tileImage);
        context.SetLayer2(tileImage);
        AllocateTileBuffers(context, reader, cache);
        var components = image.GetComponents();
        var tileComponents = context.GetLayer2().GetComponents();
        CheckTimeout();
        // Copies kappa and indices back into the caller's image component by component. The loop
        // counts the caller's components, so the tile image must have at least that many.
        for (int index = 0; index < image.GetComponentCount(); index++)
        {
            components[index].SetKappa(tileComponents[index].GetKappa());
            components[index].SetIndices(tileComponents[index].GetIndices());
        }

        return true;
    }

    public virtual bool TryReadPacket(MetadataContext context, uint tileIndex, ref byte[] output, uint outputLength, SegmentedStreamReader reader)
    {
        uint position;
        uint marker = 0;
        byte[] markerBytes = new byte[2];
        ByteConverterHelper.ValidateArgs(context, reader);
        // Proceeds only once ReadNextCodeBlock has set bit 128, and only for the tile index equal
        // to the context's depth; otherwise it returns false without reading anything.
        if ((context.GetMainInfo().GetChecksum() & 128U) == 0 || tileIndex != (long)context.GetDepth())
        {
            return false;
        }

        ImageBlockData block = context.GetGeometry().GetBands()[(int)tileIndex];
        // A band whose raw data has already been cleared cannot be decoded a second time.
        if (block.GetRawData() == null)
        {
            return false;
        }

        if (!PacketReader.ReadPacketHeaders(context.GetExtraInfo(), block.GetRawData(), block.GetRawLength(), tileIndex, context.GetStyle(), this))
        {
            StreamState info = context.GetMainInfo();
            // A packet header failure ORs 32768 into the checksum and keeps the bits already set.
            info.SetChecksum(info.GetChecksum() | 32768U);
            return false;
        }

        CheckTimeout();
        if (!context.GetExtraInfo().DecodeCodeBlocks(output, outputLength))
        {
            return false;
        }

        CheckTimeout();
        context.GetMainInfo().SetIsReversed(false);
        StreamState status = context.GetMainInfo();
        // 4294967167 has every bit set except 128, so this AND clears only the pending-tile bit.
        // The raw data is released afterwards.
        status.SetChecksum(status.GetChecksum() & 4294967167U);
        block.ClearRawData();
        context.GetExtraInfo().FinishTile();
        // Running out of input is success only when the state is exactly 64.
        if (ByteConverterHelper.GetRemainingLength(reader) == 0 && context.GetMainInfo().GetChecksum() == 64U)
        {
            return true;
        }

        // Unless the state is 256, the next two bytes are read as a marker. Marker 65497 resets
        // depth to 0 and sets state 256. Marker 65424 leaves the state for the next
        // ReadNextCodeBlock. Any other marker succeeds only when no input remains, and then the
        // state becomes 64.
        if (context.GetMainInfo().GetChecksum() != 256U)
        {
            position = 0;
            if (ByteConverterHelper.ReadBlock(reader, markerBytes, ref position, 2) != 2U)
            {
                return false;
            }

            ByteConverterHelper.ReadUInt32FromStream(markerBytes, position, ref marker, 2);
            if (marker == 65497U)
            {
                context.SetDepth(0);
                context.GetMainInfo().SetChecksum(256U);
            }
            else if (marker != 65424U)
            {
                if (ByteConverterHelper.GetRemainingLength(reader) == 0)
                {
                    context.GetMainInfo().SetChecksum(64U);
                    return true;
                }

                return false;
            }
        }

        return true;
    }

    public virtual bool ReadNextCodeBlock(MetadataContext context, ref uint tileIndex, ref uint tileLength, ref int x0, ref int y0, ref int x1, ref int y1, ref uint levelCount, ref bool hasTile, SegmentedStreamReader reader, CacheNode cache)
    {
        MarkerCode marker = (MarkerCode)65424U;
        uint markerValue = 0;
        uint skipped = 0;
        ByteConverterHelper.ValidateArgs(context, reader);
        // State 256 pre-sets marker 65497, so the loop below is skipped; any state other than 8 or
        // 256 is rejected.
        if (context.GetMainInfo().GetChecksum() == 256U)
        {
            marker = (MarkerCode)65497U;
        }
        else if (context.GetMainInfo().GetChecksum() != 8U)
        {
            return false;
        }

        // Each pass calls SkipToMarker, reads the tile start unless the enabled flag is set, and
        // then reads the next two-byte marker. The loop ends when marker 65497 arrives or the
        // reversed flag becomes set.
        while (!context.GetMainInfo().GetIsReversed() && marker != (MarkerCode)65497U)
        {
            if (!SkipToMarker(context, reader, marker, markerValue, ref skipped))
            {
                return false;
            }

            if (ByteConverterHelper.GetRemainingLength(reader) == 0 && context.GetMainInfo().GetChecksum() == 64U)
            {
                break;
            }

            if (!context.GetMainInfo().GetIsEnabled())
            {
                if (!DecoderFactory.GetInstance().ReadStartOfTile(context, reader))
                {
                    return false;
                }

                // The continue re-tests the loop condition, which is now false, so the loop exits
                // with the marker unchanged.
                if (context.GetMainInfo().GetIsReversed())
                {
                    continue;
                }
            }
            else
            {
                // With the enabled flag set, the tile start is not read again. Both flags are
                // cleared and the state returns to 8.
                context.GetMainInfo().SetIsEnabled(false);
                context.GetMainInfo().SetIsReversed(false);
                context.GetMainInfo().SetChecksum(8U);
            }

            if (!ReadMarker(context, reader, ref markerValue))
            {
                return false;
            }

            marker = (MarkerCode)markerValue;
        }

        // The first time marker 65497 is seen, depth resets to 0 and the state becomes 256.
        if (marker == (MarkerCode)65497U && context.GetMainInfo().GetChecksum() != 256U)
        {
            context.SetDepth(0);
            context.GetMainInfo().SetChecksum(256U);
        }

        if (!context.GetMainInfo().GetIsReversed())
        {
            ImageBlockData[] bands = context.GetGeometry().GetBands();
            int tileCount = context.GetGeometry().GetSampleHeight() * context.GetGeometry().GetSampleWidth();
            // Advances depth past every band whose raw data is null or empty. Index and depth
            // start equal and rise together, so the band checked is always the one at depth. For
            // example, with depth 0, bands 0 and 1 empty and band 2 filled, depth ends at 2.
            for (uint index = (uint)context.GetDepth();
                 context.GetDepth() < tileCount && (bands[(int)index].GetRawData() == null || bands[(int)index].GetRawData().Length == 0);
                 index++)
            {
                context.SetDepth(context.GetDepth() + 1);
            }

            // When every remaining tile is empty, the method still succeeds but reports no tile.
            if (context.GetDepth() == tileCount)
            {
                hasTile = false;
                return true;
            }
        }

        if (!PacketReader.BeginTile(context.GetExtraInfo(), (uint)context.GetDepth(), cache))
        {
            return false;
        }

        tileIndex = (uint)context.GetDepth();
        hasTile = true;
        tileLength = PacketReader.GetTileLength(context.GetExtraInfo());
        // The bounds and level count come only from the tile's first component.
        var component = context.GetExtraInfo().GetTileInfo().GetComponents()[0];
        x0 = component.GetX0();
        y0 = component.GetY0();
        x1 = component.GetX1();
        y1 = component.GetY1();
        levelCount = component.GetLevelCount();
        StreamState status = context.GetMainInfo();
        // Bit 128 is the go-ahead that TryReadPacket checks.
        status.SetChecksum(status.GetChecksum() | 128U);
        return true;
    }

    private static bool ReadMarker(MetadataContext context, SegmentedStreamReader reader, ref uint marker)
    {
        // Reads two bytes at the main info's end offset into its payload. The payload and the
        // offset as left by ReadBlock are stored back before the length check, so the main info
        // reflects the attempt even on a short read. The marker is parsed at the stored offset,
        // which then advances by 2.
        byte[] payload = context.GetMainInfo().GetPayload();
        uint offset = context.GetMainInfo().GetEndOffset();
        uint read = ByteConverterHelper.ReadBlock(reader, payload, ref offset, 2U);
        context.GetMainInfo().SetPayload(payload);
        context.GetMainInfo().SetEndOffset(offset);
        if (read != 2U)
        {
            return false;
        }

        ByteConverterHelper.ReadUInt32FromStream(payload, context.GetMainInfo().GetEndOffset(), ref marker, 2U);
        StreamState info = context.GetMainInfo();
        info.SetEndOffset(info.GetEndOffset() + 2U);
        return true;
    }

    public virtual bool SetDecodeRegion(MetadataContext context, JpegScanDecoder region, int left, int top, int right, int bottom)
    {
        CodestreamState geometry = context.GetGeometry();
        JpegScanDecoder image = context.GetLayer1();
        // Only state 8 is accepted, so a pending tile (bit 128) or any other state rejects the
        // region.
        if (context.GetMainInfo().GetChecksum() != 8U)
        {
            return false;
        }

        // All-zero edges select every tile. Height and stride become 0, and flags and depth take
        // the tile counts across and down from the geometry.
        if (left == 0 && top == 0 && right == 0 && bottom == 0)
        {
            context.GetMainInfo().SetHeight(0U);
            context.GetMainInfo().SetStride(0U);
            context.GetMainInfo().SetFlags((uint)geometry.GetSampleWidth());
            context.GetMainInfo().SetDepth((uint)geometry.GetSampleHeight());
            return true;
        }

        if (left < 0 || top < 0)
        {
            throw new JpegFormatException(ResourceStrings2.GetString(-923673076));
        }

        if (left > image.GetSamplingX())
        {
            return false;
        }

        // A left edge inside the image width keeps starting tile 0 and the image width. Otherwise
        // the starting tile is the whole-number quotient (left - tileX0) / tileWidth: left 600,
        // origin 0 and tile width 256 give 2.
        if (left < image.GetWidth())
        {
            context.GetMainInfo().SetHeight(0U);
            region.SetWidth(image.GetWidth());
        }
        else
        {
            context.GetMainInfo().SetHeight((uint)(left - (int)geometry.GetTileX0()) / geometry.GetTileWidth());
            region.SetWidth((uint)left);
        }

        if (top > image.GetSamplingY())
        {
            return false;
        }

        if (top < image.GetHeight())
        {
            context.GetMainInfo().SetStride(0U);
            region.SetHeight(image.GetHeight());
        }
        else
        {
            context.GetMainInfo().SetStride((uint)(top - (int)geometry.GetTileY0()) / geometry.GetTileHeight());
            region.SetHeight((uint)top);
        }

        if (right < 0 || bottom < 0)
        {
            throw new JpegFormatException(ResourceStrings2.GetString(-923672633));
        }

        // A right edge below the image width rejects the region; the bottom edge is checked the
        // same way against the image height further down.
        if (right < image.GetWidth())
        {
            return false;
        }

        // A right edge past GetSamplingX is clamped to it and uses every tile across. Otherwise
        // the tile count is CeilDivide of (right - tileX0) by tileWidth.
        if (right > image.GetSamplingX())
        {
            context.GetMainInfo().SetFlags((uint)geometry.GetSampleWidth());
            region.SetSamplingX(image.GetSamplingX());
        }
        else
        {
            context.GetMainInfo().SetFlags((uint)IntegerMath.CeilDivide(right - (int)geometry.GetTileX0(), (int)geometry.GetTileWidth()));
            region.SetSamplingX((uint)right);
        }

        if (bottom < image.GetHeight())
        {
            return false;
        }

        if (bottom > image.GetSamplingY())
        {
            context.GetMainInfo().SetDepth((uint)geometry.GetSampleHeight());
            region.SetSamplingY(image.GetSamplingY());
        }
        else
        {
            context.GetMainInfo().SetDepth((uint)IntegerMath.CeilDivide(bottom - (int)geometry.GetTileY0(), (int)geometry.GetTileHeight()));
            region.SetSamplingY((uint)bottom);
        }

        // The loaded flag is set before the component loop, so a later false return leaves it set
        // and leaves earlier components already updated.
        context.GetMainInfo().SetIsLoaded(true);
        RecordState4[] components = region.GetComponents();
        for (int index = 0; index < region.GetComponentCount(); index++)
        {
            // Epsilon and zeta are the region width and height divided by alpha and beta with
            // CeilDivide. Gamma and delta are differences taken after CeilDivPow2 by the
            // component's reduction, and a negative difference returns false.
            components[index].SetEpsilon((uint)IntegerMath.CeilDivide((int)region.GetWidth(), (int)components[index].GetAlpha()));
            components[index].SetZeta((uint)IntegerMath.CeilDivide((int)region.GetHeight(), (int)components[index].GetBeta()));
            int componentRight = IntegerMath.CeilDivide((int)region.GetSamplingX(), (int)components[index].GetAlpha());
            int componentBottom = IntegerMath.CeilDivide((int)region.GetSamplingY(), (int)components[index].GetBeta());
            int width = IntegerMath.CeilDivPow2(componentRight, (int)components[index].GetReduction())
                        - IntegerMath.CeilDivPow2((int)components[index].GetEpsilon(), (int)components[index].GetReduction());
            if (width < 0)
            {
                return false;
            }

            components[index].SetGamma((uint)width);
            int height = IntegerMath.CeilDivPow2(componentBottom, (int)components[index].GetReduction())
                         - IntegerMath.CeilDivPow2((int)components[index].GetLambda(), (int)components[index].GetReduction());
            if (height < 0)
            {
                return false;
            }

            components[index].SetDelta((uint)height);
        }

        return true;
    }

    protected bool BeginDecode(SegmentedStreamReader reader, MetadataContext context, ref JpegScanDecoder image)
    {
        ByteConverterHelper.ValidateArgs(context, reader);
        // Accepts only a fresh context in state 0; any later call throws instead of returning
        // false.
        if (context.GetMainInfo().GetChecksum() != 0U)
        {
            throw new JpegFormatException(ResourceStrings2.GetString(-923672690));
        }

        // Layer 1 is created before the header is read. The caller receives a separate header copy
        // in image, not layer 1 itself.
        context.SetLayer1(new JpegScanDecoder());
        if (!ReadMainHeader(context, reader))
        {
            return false;
        }
        ReadHeaderSegments(context, reader);
        image = new JpegScanDecoder();
        CopyImageHeader(context.GetLayer1(), ref image);
        // The image is already assigned even when validation fails.
        if (!ValidateHeader(context))
        {
            return false;
        }

        return true;
    }

    protected bool ReadMainHeader(MetadataContext context, SegmentedStreamReader reader)
    {
        uint marker = 0;
        ByteConverterHelper.ValidateArgs(context, reader);
        // State 1 marks header reading in progress. It becomes 8 only when every step succeeds, so
        // a failure leaves it at 1.
        context.GetMainInfo().SetChecksum(1U);
        if (!DecoderFactory.GetInstance().ReadStartOfCodestream(context, reader))
        {
            return false;
        }
        byte[] payload = context.GetMainInfo().GetPayload();
        uint position = 0;
        // The first marker after the start-of-codestream step is read into the payload at offset 0
        // and passed to ReadMarkerSegments as the starting marker.
        if (ByteConverterHelper.ReadBlock(reader, payload, ref position, 2) != 2)
        {
            return false;
        }
        ByteConverterHelper.ReadUInt32FromStream(context.GetMainInfo().GetPayload(), 0U, ref marker, 2);
        if (!ReadMarkerSegments(context, reader, marker, 0U))
        {
            return false;
        }

        // The main header end is stored as the reader's total bytes read minus 2.
        context.GetStyle().SetMainHeaderEnd(reader.GetTotalRead() - 2);
        context.GetMainInfo().SetChecksum(8U);
        return true;
    }
}
