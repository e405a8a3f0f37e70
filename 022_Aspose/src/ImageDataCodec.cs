/*
 * Decodes tile data in JPEG 2000 style. DecodeLayer selects a tile and parses its packets through
 * DecodeTileData. It then entropy-decodes every component and calls the option object's
 * dequantization, inverse-transform and component-transform steps in that order. Packet parsing is
 * split in two. ReadPacketHeader reads the inclusion, zero-bit-plane, pass-count and length fields
 * into per-code-block segment records. ReadPacketBody or AccumulatePacketBodies then consume or
 * only measure the bytes those records announce. DecodeCodeBlock walks the recorded segments,
 * cycling through three pass types per bit plane.
 */
using System;

internal sealed partial class ImageDataCodec
{
    public ImageDataCodec()
    {
    }

    /// <summary>
    /// Sums, over the source image's components, the bytes per sample times the pixel area of the
    /// last entry in the component's list in tile 0. Example: two 12-bit components of 100×50 give
    /// 2×(2×5000)=20000.
    /// </summary>
    public static uint ComputeWeightedArea(ExportOptions options)
    {
        int index;
        uint bytesPerSample;
        ScanComponent component;
        uint total = (uint)0;
        ImageCodecParameters[] parameters = options.GetCodestream().GetTiles()[0].GetTileComponents();
        ComponentInfo[] infos = options.GetSourceImage().GetComponentInfos();
        for (index = 0; index < options.GetSourceImage().GetComponentCount(); index++)
        {
            // Bytes per sample is the bit depth rounded up to whole bytes: depth 12 gives 12>>3=1
            // with remainder 4, so 2, while depth 8 stays 1.
            bytesPerSample = infos[index].GetBitDepth() >> 3;
            uint remainder = infos[index].GetBitDepth() & 7;
            if (remainder > 0)
            {
                bytesPerSample++;
            }
            // A three-byte sample, depth 17 to 24, is counted as four bytes.
            if (bytesPerSample == 3)
            {
                bytesPerSample = 4;
            }
            // The last entry of the list, found through GetByteLength()-1, supplies the rectangle
            // whose right-minus-left by bottom-minus-top extent is the area.
            component = parameters[index].GetComponents()[(int)(parameters[index].GetByteLength() - 1)];
            total += (uint)(bytesPerSample * ((component.GetRight() - component.GetLeft()) * (component.GetBottom() - component.GetTop())));
        }
        return total;
    }

    /// <summary>
    /// Runs DecodeComponent over every component of tile 0 with one shared WaveletBlockDecoder,
    /// pairing component i with coding band i. The first failure stops the loop and returns false,
    /// leaving later components undecoded.
    /// </summary>
    public static bool DecodeAllChannels(ExportOptions options)
    {
        uint index;
        CodestreamTile[] tiles = options.GetCodestream().GetTiles();
        ImageCodecParameters[] parameters;
        FileInfoBlock[] bands;
        parameters = tiles[0].GetTileComponents();
        bands = options.GetCodingParameters().GetBands();
        // The decoder gets a fresh arithmetic decoder and raw bit reader once; DecodeCodeBlock
        // re-initializes them for each data segment it reads.
        WaveletBlockDecoder decoder = new WaveletBlockDecoder();
        decoder.ArithmeticDecoder(new ArithmeticDecoder());
        decoder.ModelState(new BitReader5());
        for (index = 0; index < tiles[0].GetComponentCount(); index = index + 1)
        {
            if (!DecodeComponent(ref decoder, parameters[index], bands[index], options.Options))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Decodes one tile. It records the tile index and its settings entry on the options, then runs
    /// packet parsing, channel decoding, dequantization, inverse transform and component transform
    /// in order. Any stage returning false ends decoding with false; CheckTimeout runs after each
    /// successful stage.
    /// </summary>
    public static bool DecodeLayer(ExportOptions options, byte[] data, uint length, uint tileIndex, ImageDirectory directory, Jpeg2000DecoderBase decoder)
    {
        options.SetTileIndex(tileIndex);
        // Entries() is indexed by tileIndex, so the index must lie within the settings' entry
        // list.
        options.SetCurrentTileEntry(options.GetSettings().Entries()[tileIndex]);
        uint bytesRead = 0;
        // Packet parsing runs first because it fills the per-code-block segment records that
        // DecodeCodeBlock reads.
        if (!DecodeTileData(options, data, ref bytesRead, length, directory, decoder.Options))
        {
            return false;
        }
        decoder.CheckTimeout();
        if (!DecodeAllChannels(options))
        {
            return false;
        }
        decoder.CheckTimeout();
        if (!options.ApplyDequantization())
        {
            return false;
        }
        decoder.CheckTimeout();
        if (!options.ApplyInverseTransform())
        {
            return false;
        }
        decoder.CheckTimeout();
        if (!options.ApplyComponentTransform())
        {
            return false;
        }
        decoder.CheckTimeout();
        return true;
    }

    /// <summary>
    /// Bundles the source image and settings into a ResourcePair and hands it, with the current
    /// tile index and tile array, to DecodeTilePackets. The result is passed through unchanged.
    /// </summary>
    private static bool DecodeTileData(ExportOptions options, byte[] data, ref uint bytesRead, uint length, ImageDirectory directory, BlockKind kind)
    {
        ResourcePair pair = new ResourcePair();
        pair.SetSourceImage(options.GetSourceImage());
        pair.SetSettings(options.GetSettings());
        if (!DecodeTilePackets(pair, options.GetTileIndex(), options.GetCodestream().GetTiles(), data, ref bytesRead, length, directory, kind))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Entropy-decodes one code block from its recorded segments. Starting at the top bit plane,
    /// passes run type 2 first, then 0, 1 and 2 for each lower plane, and each decode call receives
    /// bitPlane+1. Example: bitDepth 8 and point count 3 give bitPlane 10, so the first pass
    /// decodes plane 11 and the next three passes use plane 10. Returns false if setup or
    /// arithmetic initialization fails, and throws when the thread's interrupt monitor is set.
    /// </summary>
    private static bool DecodeCodeBlock(WaveletBlockDecoder decoder, ParseContext block, uint orientation, uint bitDepth, uint flags)
    {
        int bitPlane;
        ArithmeticDecoder arithmeticDecoder;
        BlockInfo segment;
        byte bypass;
        uint passType;
        uint passIndex;
        uint segmentIndex;
        Aspose.PSD.Multithreading.InterruptMonitor monitor;
        BitReader5 rawReader = decoder.ModelState();
        arithmeticDecoder = decoder.ArithmeticDecoder();
        bypass = 0;
        // The decoder is set up with the block's GetHeight-minus-GetWidth and
        // GetOffsetY-minus-GetOffsetX differences; a failure aborts before any pass is decoded.
        if (!InitializeBlockDecoder(ref decoder, (uint)(block.GetHeight() - block.GetWidth()), (uint)(block.GetOffsetY() - block.GetOffsetX())))
        {
            return false;
        }
        bitPlane = (int)(bitDepth + block.GetPointCount()) - 1;
        // Starting at type 2 makes the first pass of a block a DecodeBitPlane pass, and the plane
        // drops only after it.
        passType = 2;
        // The contexts are reset and seeded from CodingTables before the first segment, so each
        // code block starts from the same model.
        arithmeticDecoder.Reset();
        arithmeticDecoder.SetState(CodingTables.UniformContext, 0, 46);
        arithmeticDecoder.SetState(CodingTables.AggregationContext, 0, 3);
        arithmeticDecoder.SetState(CodingTables.ZeroContext, 0, 4);
        // The monitor is fetched once and polled before every pass.
        monitor = Aspose.PSD.Multithreading.InterruptMonitor.ThreadLocalInstance;
        for (segmentIndex = 0; segmentIndex < block.GetLevelCount(); segmentIndex++)
        {
            segment = block.GetBlocks()[segmentIndex];
            // Bypass is decided once per segment, from the state at its start. It needs flag bit 1
            // set, pass type 0 or 1, and bitPlane at or below point count minus 5. Example: a
            // point count of 12 allows bypass once bitPlane reaches 7.
            bypass = bitPlane <= (int)(block.GetPointCount() - 1 - 4) && passType < 2 && (flags & 1) > 0 ? (byte)1 : (byte)0;
            // A segment without data is skipped entirely, and bitPlane and the pass type do not
            // advance for it.
            if (segment.GetData() != null)
            {
                if (bypass == 1)
                {
                    // In bypass the raw bit reader takes the segment bytes, so only arithmetic
                    // initialization can fail here.
                    rawReader.Init(segment.GetData(), segment.GetDataOffset(), segment.GetDataLength());
                }
                else if (!arithmeticDecoder.Init(segment.GetData(), segment.GetDataOffset(), segment.GetDataLength()))
                {
                    return false;
                }
                // GetPassCount passes are decoded from this segment; the bit plane and the pass
                // type carry over into the next segment.
                for (passIndex = 0; passIndex < segment.GetPassCount(); passIndex++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new Aspose.PSD.CoreExceptions.OperationInterruptedException(StringTable.DecodeString(2109497000));
                    }
                    uint currentPassType = passType;
                    switch (currentPassType)
                    {
                        // Type 0 uses the run decoder in bypass; otherwise flag bit 8 chooses
                        // DecodeVisitedPass over DecodeSignPass.
                        case 0:
                            if (bypass == 1)
                            {
                                decoder.DecodeRunPass(bitPlane + 1, (int)orientation, (int)flags);
                            }
                            else if ((flags & 8) > 0)
                            {
                                decoder.DecodeVisitedPass(bitPlane + 1, (int)orientation);
                            }
                            else
                            {
                                decoder.DecodeSignPass(bitPlane + 1, (int)orientation);
                            }
                            break;
                        // Type 1 follows the same choice: the segment pass in bypass, the level
                        // pass with flag bit 8, and the magnitude pass otherwise.
                        case 1:
                            if (bypass == 1)
                            {
                                decoder.DecodeSegmentPass(bitPlane + 1, (int)flags);
                            }
                            else if ((flags & 8) > 0)
                            {
                                decoder.DecodeLevelPass(bitPlane + 1);
                            }
                            else
                            {
                                decoder.DecodeMagnitudePass(bitPlane + 1);
                            }
                            break;
                        // Type 2 always goes to DecodeBitPlane, whatever the bypass or flag bit 8
                        // state.
                        case 2:
                            decoder.DecodeBitPlane(bitPlane + 1, (int)orientation, (int)flags);
                            break;
                    }
                    // With flag bit 2 set, the contexts are reset after every arithmetic-coded
                    // pass, using the same seeding as at the block start.
                    if ((flags & 2) > 0 && bypass == 0)
                    {
                        arithmeticDecoder.Reset();
                        arithmeticDecoder.SetState(CodingTables.UniformContext, 0, 46);
                        arithmeticDecoder.SetState(CodingTables.AggregationContext, 0, 3);
                        arithmeticDecoder.SetState(CodingTables.ZeroContext, 0, 4);
                    }
                    // The pass type advances 0→1→2; after type 2 it wraps to 0 and bitPlane drops
                    // by one.
                    if ((passType = passType + 1) == 3)
                    {
                        passType = 0;
                        bitPlane--;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Measures the body bytes of one packet without reading them. For each non-empty header in the
    /// iterator's component and resolution, it takes the precinct's band. For every channel with
    /// new passes, held in the edge count that ReadPacketHeader set, it adds each segment's
    /// NewLength to total and moves those passes into DecodedPasses. Returns false if the total
    /// would exceed available or a channel runs out of segment slots; total keeps what was counted
    /// before that point.
    /// </summary>
    private static bool AccumulatePacketBodies(ref ResourcePair pair, CodestreamTile[] tiles, PacketIterator iterator, ref uint total, uint available, EntryType progress)
    {
        ParseContext context;
        BlockInfo segment;
        uint segmentIndex;
        HeaderInfo header;
        int headerIndex;
        uint channelIndex;
        ImageHeader2 band;
        ScanComponent component = tiles[0].GetTileComponents()[iterator.GetComponentIndex()].GetComponents()[(int)iterator.GetResolutionIndex()];
        total = 0;
        HeaderInfo[] headers = component.GetHeaders();
        for (headerIndex = 0; headerIndex < component.GetHeaderCount(); headerIndex++)
        {
            header = headers[headerIndex];
            // Headers where either GetY-GetX or GetHeight-GetWidth is zero are skipped.
            if (header.GetY() - header.GetX() != 0 && header.GetHeight() - header.GetWidth() != 0)
            {
                band = header.GetEntries()[(int)iterator.GetPrecinctIndex()];
                {
                    // The band holds GetFlags times GetSize channel records, e.g. 4×2 = 8.
                    uint channelCount = band.GetFlags() * band.GetSize();
                    channelIndex = 0;
                    while (channelIndex < channelCount)
                    {
                        context = band.GetChannels()[(int)channelIndex];
                        // An edge count of zero means the channel contributed nothing to this
                        // packet.
                        if (context.GetEdgeCount() != 0)
                        {
                            segmentIndex = 0;
                            // A channel with no segments in use starts at segment 0 and marks it
                            // in use.
                            if (context.GetFlagCount() == 0)
                            {
                                segment = context.GetBlocks()[segmentIndex];
                                context.SetFlagCount(context.GetFlagCount() + 1);
                                context.SetNodeCount(0);
                            }
                            else
                            {
                                // Otherwise it resumes the last segment in use, moving to the next
                                // slot if that segment already holds its maximum passes.
                                segment = context.GetBlocks()[context.GetFlagCount() - 1];
                                segmentIndex = context.GetFlagCount() - 1;
                                if (segment.GetDecodedPasses() == segment.GetMaxPasses())
                                {
                                    segmentIndex = segmentIndex + 1;
                                    if (segmentIndex >= context.GetBlocks().Length)
                                    {
                                        return false;
                                    }
                                    context.SetFlagCount(context.GetFlagCount() + 1);
                                    segment = context.GetBlocks()[segmentIndex];
                                }
                            }
                            // Example: an edge count of 5, with segments taking 3 passes and 40
                            // bytes and then 2 passes and 12 bytes, adds 52 to total and leaves
                            // the edge count at 0.
                            do
                            {
                                // The overrun check runs before adding, so total never exceeds
                                // available.
                                if (total + segment.GetNewLength() > available)
                                {
                                    return false;
                                }
                                total = total + segment.GetNewLength();
                                segment.SetDecodedPasses(segment.GetDecodedPasses() + segment.GetNewPasses());
                                context.SetEdgeCount(context.GetEdgeCount() - segment.GetNewPasses());
                                // Passes left over spill into the next segment slot, which is then
                                // counted as in use.
                                if (context.GetEdgeCount() > 0)
                                {
                                    segmentIndex = segmentIndex + 1;
                                    if (segmentIndex >= context.GetBlocks().Length)
                                    {
                                        return false;
                                    }
                                    context.SetFlagCount(context.GetFlagCount() + 1);
                                    segment = context.GetBlocks()[segmentIndex];
                                }
                            }
                            while (context.GetEdgeCount() > 0);
                        }
                        channelIndex++;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Steps over one packet without decoding its body. It reads the header and, if a body is
    /// announced, measures it through AccumulatePacketBodies. bytesRead becomes the header length
    /// plus the body length; it is zeroed first, so a failure leaves it 0.
    /// </summary>
    private static bool SkipPacket(ref ResourcePair pair, CodestreamTile[] tiles, Jpeg2000CodingParameters parameters, PacketIterator iterator, byte[] data, int offset, ref uint bytesRead, uint available, EntryType progress)
    {
        bool hasBody = false;
        uint length = 0;
        uint total = 0;
        bytesRead = 0;
        if (!ReadPacketHeader(ref pair, tiles, parameters, iterator, ref hasBody, data, offset, ref length, available, progress))
        {
            return false;
        }
        total += length;
        // The body budget is what remains after the header; e.g. 100 available bytes and a 7-byte
        // header leave 93.
        available = available - length;
        if (hasBody)
        {
            length = 0;
            if (!AccumulatePacketBodies(ref pair, tiles, iterator, ref length, available, progress))
            {
                return false;
            }
            total = total + length;
        }
        bytesRead = total;
        return true;
    }

    /// <summary>
    /// Parses one packet header for the iterator's component, resolution, precinct and layer. It
    /// updates each code block's inclusion, zero-bit-plane count, length-bit count and segment
    /// records. Header bits come from data at offset, or, when Revision() or GetIterations() is 1,
    /// from a separate stream whose position is stored in the settings. headerLength is the number
    /// of bytes taken from data, and hasBody says whether code-block data follows.
    /// </summary>
    private static bool ReadPacketHeader(ref ResourcePair pair, CodestreamTile[] tiles, Jpeg2000CodingParameters parameters, PacketIterator iterator, ref bool hasBody, byte[] data, int offset, ref uint headerLength, uint available, EntryType progress)
    {
        // At the end of data nothing is read: hasBody and headerLength keep the caller's values
        // and true is returned.
        if (data.Length == offset)
        {
            return true;
        }
        int position;
        ParseContext context;
        uint segmentIndex;
        int cursor;
        TiffDirectory2 settings;
        int start;
        ImageHeader2 band;
        uint channelIndex;
        uint zeroBitPlanes;
        uint headerIndex;
        ImageScanState state;
        uint streamLength;
        byte[] stream;
        int origin = offset;
        cursor = origin;
        settings = pair.GetSettings();
        ScanComponent component;
        HeaderInfo header, currentHeader;
        ImageHeader2 currentBand;
        int headerPosition = 0;
        component = tiles[0].GetTileComponents()[iterator.GetComponentIndex()].GetComponents()[(int)iterator.GetResolutionIndex()];
        int channelPosition, remainingPasses;
        uint consumed;
        RecordHeader tree;
        ParseContext channel;
        uint channelCount;
        // On layer 0 the band's two trees are reset and every channel's flag and level counts are
        // cleared, so inclusion is read afresh from the tree.
        if (iterator.GetLayerIndex() == 0)
        {
            header = component.GetHeaders()[headerPosition];
            headerIndex = 0;
            for (; headerIndex < component.GetHeaderCount(); headerIndex++)
            {
                if (header.GetY() - header.GetX() != 0 && header.GetHeight() - header.GetWidth() != 0)
                {
                    band = header.GetEntries()[(int)iterator.GetPrecinctIndex()];
                    // ResetTree changes the nodes in place and never reassigns the reference, so
                    // the band keeps the same tree object.
                    tree = band.GetMask();
                    ResetTree(ref tree);
                    band.SetMask(tree);
                    tree = band.GetOffset();
                    ResetTree(ref tree);
                    tree = band.GetOffset();
                    channelPosition = 0;
                    channel = band.GetChannels() != null && band.GetChannels().Length > 0 ? band.GetChannels()[channelPosition] : null;
                    channelCount = band.GetFlags() * band.GetSize();
                    channelIndex = 0;
                    for (; channelIndex < channelCount; channelIndex++)
                    {
                        channel.SetFlagCount(0);
                        channel.SetLevelCount(0);
                        channelPosition++;
                        if (channelPosition < band.GetChannels().Length)
                        {
                            channel = band.GetChannels()[channelPosition];
                        }
                    }
                }
                headerPosition++;
                if (headerPosition < component.GetHeaders().Length)
                {
                    header = component.GetHeaders()[headerPosition];
                }
            }
        }
        // With layer flag bit 2 set, a six-byte segment starting 0xFF 0x91 before the header is
        // skipped and counted into headerLength.
        if ((parameters.GetLayers() & 2) == 2 && available >= 6 && cursor + 1 < data.Length && data[cursor] == 255 && data[cursor + 1] == 145)
        {
            cursor = cursor + 6;
        }
        state = new ImageScanState();
        settings.Palette();
        parameters.GetRawData();
        streamLength = 0;
        // external marks a header held in a separate stream; cursor, which counts bytes taken from
        // data, then does not advance for header bits.
        bool external = settings.Revision() == 1 || parameters.GetIterations() == 1;
        // Revision 1 reads the Palette bytes from settings.ByteCount for Tag bytes. Iterations 1
        // reads the raw data from settings.DataOffset for GetTileCount bytes. Otherwise the header
        // is read inline from cursor to the end of the available range.
        if (settings.Revision() == 1)
        {
            start = (int)settings.ByteCount();
            position = start;
            streamLength = settings.Tag();
        }
        else if (parameters.GetIterations() == 1)
        {
            start = (int)settings.DataOffset();
            position = start;
            streamLength = parameters.GetTileCount();
        }
        else
        {
            start = cursor;
            position = start;
            // Example: origin 200, available 50 and a 6-byte skip put position at 206 and
            // streamLength at 44.
            streamLength = (uint)(origin + available - position);
        }
        position = start;
        stream = data;
        if (settings.Revision() == 1)
        {
            stream = settings.Palette();
        }
        else if (parameters.GetIterations() == 1)
        {
            stream = parameters.GetRawData();
        }
        // The bit reader is reset over stream from position for streamLength bytes, and every
        // later header read goes through state.
        BitReader4.ResetStream(ref state, stream, position, (int)streamLength);
        int included;
        long length;
        // A first bit of 0 marks an empty packet, and no code-block fields follow it.
        int present = BitReader4.ReadBits(ref state, 1);
        if (present == 0)
        {
            // After alignment, the bytes used by the header bits are added to position.
            BitReader4.AlignToByte(ref state);
            position = position + (int)BitReader4.GetBytesAvailable(state);
            state = null;
            // With layer flag bit 4 set, a two-byte 0xFF 0x92 sequence after the header is also
            // consumed.
            if ((parameters.GetLayers() & 4) == 4 && available >= 2 && position >= 0 && position + 1 < stream.Length && stream[position] == 255 && stream[position + 1] == 146)
            {
                position = position + 2;
            }
            // The consumed count is written back to ByteCount or DataOffset, so the next packet's
            // header continues after this one in the separate stream.
            uint advance = (uint)(position - start);
            streamLength = streamLength - advance;
            start = start + (int)advance;
            if (!external)
            {
                cursor = cursor + (int)advance;
            }
            if (settings.Revision() == 1)
            {
                settings.SetByteCount(settings.ByteCount() + advance);
            }
            else if (parameters.GetIterations() == 1)
            {
                settings.SetDataOffset(settings.DataOffset() + advance);
            }
            // progress, when given, receives the number of bytes taken from data.
            if (progress != null)
            {
                progress.ReportProgress(cursor - origin);
            }
            hasBody = false;
            headerLength = (uint)(cursor - origin);
            return true;
        }
        headerIndex = 0;
        for (; headerIndex < component.GetHeaderCount(); headerIndex++)
        {
            currentHeader = component.GetHeaders()[headerIndex];
            if (currentHeader.GetY() - currentHeader.GetX() != 0 && currentHeader.GetHeight() - currentHeader.GetWidth() != 0)
            {
                currentBand = currentHeader.GetEntries()[(int)iterator.GetPrecinctIndex()];
                channelCount = currentBand.GetFlags() * currentBand.GetSize();
                channelIndex = 0;
                for (; channelIndex < channelCount; channelIndex++)
                {
                    context = currentBand.GetChannels()[(int)channelIndex];
                    // First inclusion is read from the inclusion tree against layer+1; once a
                    // channel has segments, a single bit decides.
                    if (context.GetFlagCount() == 0)
                    {
                        RecordHeader inclusionTree = currentBand.GetMask();
                        included = BitReader4.ReadTreeLengths(ref state, ref inclusionTree, channelIndex, (int)(iterator.GetLayerIndex() + 1));
                        currentBand.SetMask(inclusionTree);
                    }
                    else
                    {
                        included = BitReader4.ReadBits(ref state, 1);
                    }
                    // Not included means zero new passes, which AccumulatePacketBodies treats as
                    // nothing to count.
                    if (included == 0)
                    {
                        context.SetEdgeCount(0);
                    }
                    else
                    {
                        uint passBits;
                        // On first inclusion, zero bit planes are counted by reading the zero tree
                        // at rising thresholds until it returns nonzero. The point count becomes
                        // the header count + 1 minus that, e.g. count 9 with 2 zero planes gives
                        // 8, and the length-bit count starts at 3.
                        if (context.GetFlagCount() == 0)
                        {
                            zeroBitPlanes = 0;
                            for (RecordHeader zeroTree = currentBand.GetOffset(); BitReader4.ReadTreeLengths(ref state, ref zeroTree, channelIndex, (int)zeroBitPlanes) == 0; zeroBitPlanes++)
                            {
                            }
                            context.SetPointCount((uint)(currentHeader.GetCount() + 1) - zeroBitPlanes);
                            context.SetSegmentCount(3);
                        }
                        // The edge count receives the number of new passes, and the unary count
                        // read next raises the length-bit count by that amount.
                        context.SetEdgeCount((uint)BitReader4.ReadLengthCode(ref state));
                        passBits = BitReader4.ReadUnaryCount(ref state);
                        ParseContext target = context;
                        target.SetSegmentCount(target.GetSegmentCount() + passBits);
                        segmentIndex = 0;
                        // A first inclusion opens segment 0 with flag 1. Later packets resume the
                        // last segment or open the next one when the last is full, using the
                        // band's Mask2.
                        if (context.GetFlagCount() == 0)
                        {
                            if (!AddSegment(ref context, segmentIndex, parameters.GetBands()[iterator.GetComponentIndex()].Mask2(), 1))
                            {
                                state = null;
                                return false;
                            }
                        }
                        else
                        {
                            segmentIndex = context.GetFlagCount() - 1;
                            if (context.GetBlocks()[segmentIndex].GetDecodedPasses() == context.GetBlocks()[segmentIndex].GetMaxPasses())
                            {
                                segmentIndex = segmentIndex + 1;
                                if (!AddSegment(ref context, segmentIndex, parameters.GetBands()[iterator.GetComponentIndex()].Mask2(), 0))
                                {
                                    state = null;
                                    return false;
                                }
                            }
                        }
                        // Passes are spread over segments, each taking at most its remaining
                        // capacity. Example: MaxPasses 10 with 7 decoded and 5 new passes puts 3
                        // here and 2 in a new segment.
                        remainingPasses = (int)context.GetEdgeCount();
                        do
                        {
                            context.GetBlocks()[segmentIndex].SetNewPasses((uint)Math.Min((int)(context.GetBlocks()[segmentIndex].GetMaxPasses() - context.GetBlocks()[segmentIndex].GetDecodedPasses()), remainingPasses));
                            // Each segment's byte length is read with as many bits as the
                            // length-bit count plus IntMath.Log2 of its new-pass count.
                            context.GetBlocks()[segmentIndex].SetNewLength((uint)BitReader4.ReadBits(ref state, context.GetSegmentCount() + IntMath.Log2(context.GetBlocks()[segmentIndex].GetNewPasses())));
                            remainingPasses = remainingPasses - (int)context.GetBlocks()[segmentIndex].GetNewPasses();
                            if (remainingPasses > 0)
                            {
                                segmentIndex = segmentIndex + 1;
                                if (!AddSegment(ref context, segmentIndex, parameters.GetBands()[iterator.GetComponentIndex()].Mask2(), 0))
                                {
                                    state = null;
                                    return false;
                                }
                            }
                        }
                        while (remainingPasses > 0);
                    }
                }
            }
        }

        // A failed alignment ends parsing with false.
        if (!BitReader4.AlignToByte(ref state))
        {
            state = null;
            return false;
        }
        length = (int)BitReader4.GetBytesAvailable(state);
        position = position + (int)length;
        // Header bytes count toward cursor only when the header is read inline.
        if (!external)
        {
            cursor = cursor + (int)length;
        }
        state = null;
        if ((parameters.GetLayers() & 4) == 4 && available >= 2 && position >= 0 && position + 1 < stream.Length && stream[position] == 255 && stream[position + 1] == 146)
        {
            position = position + 2;
            if (!external)
            {
                cursor = cursor + 2;
            }
        }
        // As in the empty case, the stored offset of a separate header stream moves past the bytes
        // just read.
        consumed = (uint)(position - start);
        streamLength = streamLength - consumed;
        start = start + (int)consumed;
        if (settings.Revision() == 1)
        {
            settings.SetByteCount(settings.ByteCount() + consumed);
        }
        else if (parameters.GetIterations() == 1)
        {
            settings.SetDataOffset(settings.DataOffset() + consumed);
        }
        if (progress != null)
        {
            progress.ReportProgress(cursor - origin);
        }
        // headerLength includes the leading six-byte skip in both cases, and the trailing two
        // bytes only when the header is inline.
        hasBody = true;
        headerLength = (uint)(cursor - origin);
        return true;
    }

    /// <summary>
    /// Reads one packet by parsing the header at offset. If a body is announced and bytes remain,
    /// ReadPacketBody reads it starting right after the header bytes. bytesRead is the header
    /// length plus the body length, or 0 on failure.
    /// </summary>
    private static bool ReadPacket(ref ResourcePair pair, CodestreamTile[] tiles, Jpeg2000CodingParameters parameters, PacketIterator iterator, byte[] data, int offset, ref uint bytesRead, uint available, EntryType progress, BlockKind kind)
    {
        bool hasBody = false;
        uint length = 0;
        uint total = 0;
        int position = offset;
        bytesRead = 0;
        if (!ReadPacketHeader(ref pair, tiles, parameters, iterator, ref hasBody, data, position, ref length, available, progress))
        {
            return false;
        }
        position = position + (int)length;
        total = total + length;
        available = available - length;
        // An announced body is not read when the header used up all available bytes.
        if (hasBody && available > 0)
        {
            length = 0;
            if (!ReadPacketBody(ref pair, tiles, iterator, data, position, ref length, available, progress, kind))
            {
                return false;
            }
            total = total + length;
        }
        bytesRead = total;
        return true;
    }

    /// <summary>
    /// Reinitializes a tag tree in place: each of the first GetThirdValue nodes gets Index 999,
    /// Depth 0 and Flags 0. A null tree is ignored.
    /// </summary>
    private static void ResetTree(ref RecordHeader tree)
    {
        if (tree == null)
        {
            return;
        }
        int position = 0;
        ChainNode[] nodes = tree.GetEntries();
        for (uint index = 0; index < tree.GetThirdValue(); index++)
        {
            ChainNode node = nodes[position];
            node.Index(999);
            node.Depth(0);
            node.Flags(0u);
            position++;
        }
    }
}
