/*
 * Decodes one JPEG 2000 tile: DecodeTile records the tile index and its coding parameters, hands
 * the tile-part bytes to DecodePackets, then runs code-block decoding, mct_decode, dwt_decode and
 * dequantize in turn, checking the timeout after each stage. Packet parsing is split between
 * ReadPacketHeader, which fills each code block's segments with pass counts and byte lengths, and
 * ReadCodeBlockData, which appends those bytes to the block's Data buffer; SkipPacket walks the
 * same bookkeeping without copying. DecodeComponents then runs the arithmetic (RangeDecoder) or
 * raw (BitReader6) pass decoders over each block through one shared PacketState and writes the
 * coefficients into the component's integer or float buffer. Counters such as NumSegmentss,
 * NumNewPasses and RealNumSegs carry state from header to body to decoding, so those steps must
 * run in that order.
 */
using System;
using System.Collections.Generic;
using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal sealed partial class Jpeg2000TileDecoder {
    /// <summary>
    /// Sets up a code block's segment table only on first use, detected by DataMaxSize still being
    /// 0: it records an 8192-byte maximum and creates ten empty segment states, and a block already
    /// set up is left alone. It returns true in every case and does not create the Data byte array
    /// that ReadCodeBlockData needs.
    /// </summary>
    public static bool AllocateSegments(CodeBlockState codeBlock, BufferPool2 memoryManager) {
        if (codeBlock.DataMaxSize == 0u) {
            codeBlock.DataMaxSize = 8192u;
            uint segmentCount = 10u;
            EncodedDataState[] segments = new EncodedDataState[(int)segmentCount];
            for (int i = 0; i < segmentCount; i++) {
                segments[i] = new EncodedDataState();
            }
            codeBlock.Segments = segments;
            codeBlock.CurrentMaxSegs = 10u;
        }
        return true;
    }

    /// <summary>
    /// Sums, over all image components, bytes per sample times the area of the tile-0 component's
    /// resolution at index MinimumNumberResolutions - 1. Image component i is paired with tile
    /// component i, so both arrays need at least getNumberOfComponents entries; the uint product
    /// and sum wrap silently on overflow.
    /// </summary>
    public static uint CalculateSampleBytes(DecoderContext context) {
        uint total = 0u;
        ResolutionSet[] tileComponents = context.TileImage.Tiles[0].Components;
        ImageRecord2[] imageComponents = context.Image.getComponents();
        for (int i = 0; i < context.Image.getNumberOfComponents(); i++) {
            // Rounds GetSeventhValue up to whole bytes: 12 gives 12 >> 3 = 1, and 12 & 7 = 4 adds
            // one, giving 2; 8 gives exactly 1.
            uint bytesPerSample = imageComponents[i].GetSeventhValue() >> 3;
            if ((imageComponents[i].GetSeventhValue() & 7u) > 0u) {
                bytesPerSample++;
            }
            // Three-byte samples are counted as four, so 17 and 24 both end up as 4. Example: two
            // components at 8, each 100 by 50 at the chosen resolution, total 2 * 5000 = 10000.
            if (bytesPerSample == 3u) {
                bytesPerSample = 4u;
            }
            TileGeometry resolution = tileComponents[i].Resolutions[(int)tileComponents[i].MinimumNumberResolutions - 1];
            total += bytesPerSample * (uint)((resolution.X1 - resolution.X0) * (resolution.Y1 - resolution.Y0));
        }
        return total;
    }

    /// <summary>
    /// Decodes every code block of every component in tile 0 through one PacketState whose range
    /// and raw decoders are created here and reused for all blocks, stopping at the first component
    /// that fails. TileCodingParameters must already point at the current tile, which DecodeTile
    /// sets first.
    /// </summary>
    public static bool DecodeComponents(DecoderContext context) {
        ImageTileState[] tiles = context.TileImage.Tiles;
        ResolutionSet[] components = tiles[0].Components;
        CodingParameters2[] componentParameters = context.TileCodingParameters.TileComponentCodingParams;
        PacketState state = new PacketState();
        state.SetRangeDecoder(new RangeDecoder());
        state.SetRawDecoder(new BitReader6());
        for (uint componentIndex = 0u; componentIndex < tiles[0].NumberComponents; componentIndex++) {
            if (!DecodeComponent(ref state, components[(int)componentIndex], componentParameters[(int)componentIndex], context.MemoryMgr)) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Runs the tile pipeline in a fixed order: packets, code blocks, mct_decode, dwt_decode,
    /// dequantize; each stage works on what the previous one left in the tile, and the first false
    /// ends the tile. The two fields set first are read by later stages, so they must be assigned
    /// before DecodeTileParts.
    /// </summary>
    public static bool DecodeTile(DecoderContext cinfo, byte[] src, uint partNumber, uint tileno, CodestreamHeader codestreamInfo, TileDecoderBase tileDecoder) {
        cinfo.CurrentCodedDecodedTile = tileno;
        cinfo.TileCodingParameters = cinfo.CodingParameters.TileCodingParameters[(int)tileno];
        // Packet reading starts at offset 0 of src.
        uint bytesRead = 0u;
        if (!DecodeTileParts(cinfo, src, ref bytesRead, partNumber, codestreamInfo, tileDecoder.MemoryMgr)) {
            return false;
        }
        // The timeout is checked only between stages here; DecodeCodeBlock also polls the thread's
        // interrupt monitor before every pass.
        tileDecoder.CheckDecodingTimeout();
        if (!DecodeComponents(cinfo)) {
            return false;
        }
        tileDecoder.CheckDecodingTimeout();
        if (!cinfo.mct_decode()) {
            return false;
        }
        tileDecoder.CheckDecodingTimeout();
        if (!cinfo.dwt_decode()) {
            return false;
        }
        tileDecoder.CheckDecodingTimeout();
        if (!cinfo.dequantize()) {
            return false;
        }
        tileDecoder.CheckDecodingTimeout();
        return true;
    }

    /// <summary>
    /// Packs the image and coding parameters into a CodecContextHolder and passes it with the
    /// current tile index to DecodePackets; srcIndex goes through by reference, and any failure
    /// there becomes false.
    /// </summary>
    private static bool DecodeTileParts(DecoderContext cinfo, byte[] src, ref uint srcIndex, uint partNumber, CodestreamHeader codestreamInfo, BufferPool2 memoryMgr) {
        CodecContextHolder contextHolder = new CodecContextHolder();
        contextHolder.SetPrimaryContext(cinfo.Image);
        contextHolder.SetSecondaryContext(cinfo.CodingParameters);
        if (!DecodePackets(contextHolder, cinfo.CurrentCodedDecodedTile, cinfo.TileImage.Tiles, src, ref srcIndex, partNumber, codestreamInfo, memoryMgr)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Decodes the passes of one code block into the PacketState's coefficient buffer, sized to the
    /// block's width and height. Passes run over the first RealNumSegs segments in order, beginning
    /// with a cleanup pass on the top bit-plane, whose index includes roiShift.
    /// </summary>
    private static bool DecodeCodeBlock(PacketState state, CodeBlockState codeBlock, uint orientation, uint roiShift, uint codeBlockStyle) {
        BitReader6 rawDecoder = state.GetRawDecoder();
        RangeDecoder mqDecoder = state.GetRangeDecoder();
        byte useRaw = 0;
        if (!AllocateCoderBuffers(ref state, (uint)(codeBlock.TileX1 - codeBlock.TileX0), (uint)(codeBlock.TileY1 - codeBlock.TileY0))) {
            return false;
        }
        // Example: Numbps 2 and roiShift 0 give bitPlane 1, so the order is cleanup with argument
        // 2, then significance, refinement and cleanup with argument 1; each pass method receives
        // bitPlane + 1.
        int bitPlane = (int)(roiShift + codeBlock.Numbps) - 1;
        uint passType = 2u;
        // Context states are set to their starting values before the first segment; only style bit
        // 2 resets them again, after each arithmetic-coded pass.
        mqDecoder.InitNodes();
        mqDecoder.CopyNodes(MqContexts.UniformContext, 0u, 46);
        mqDecoder.CopyNodes(MqContexts.AggregationContext, 0u, 3);
        mqDecoder.CopyNodes(MqContexts.ZeroContext, 0u, 4);
        IInterruptMonitor interruptMonitor = InterruptMonitor.ThreadLocalInstance;
        for (uint segmentIndex = 0u; segmentIndex < codeBlock.RealNumSegs; segmentIndex++) {
            EncodedDataState segment = codeBlock.Segments[(int)segmentIndex];
            // Raw decoding is chosen once per segment: style bit 1 must be set, the pass must be
            // significance or refinement, and bitPlane must be at most Numbps - 5. Numbps 10 gives
            // bound 5, so planes 9 to 6 stay arithmetic. Below Numbps 5 the unsigned subtraction
            // wraps and the int cast gives a negative bound, e.g. Numbps 3 gives -2.
            useRaw = bitPlane <= (int)(codeBlock.Numbps - 1u - 4u) && passType < 2u && (codeBlockStyle & 1u) > 0u ? (byte)1 : (byte)0;
            // A segment without data is passed over, and passType and bitPlane do not advance for
            // it.
            if (segment.Data != null) {
                if (useRaw == 1) {
                    rawDecoder.Initialize(segment.Data, segment.DataIndex, segment.Length);
                } else if (!mqDecoder.Init(segment.Data, segment.DataIndex, segment.Length)) {
                    return false;
                }
                for (uint passIndex = 0u; passIndex < segment.RealNumPasses; passIndex++) {
                    // Checked before every pass so a long block can be stopped; the exception
                    // message comes from StringDecoder.
                    if (interruptMonitor != null && interruptMonitor.IsInterrupted) {
                        throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
                    }
                    switch (passType) {
                    case 0:
                        if (useRaw == 1) {
                            state.DecodeSignificancePassRaw(bitPlane + 1, (int)orientation, (int)codeBlockStyle);
                        } else if ((codeBlockStyle & 8u) > 0u) {
                            state.DecodeSignificancePassVsc(bitPlane + 1, (int)orientation);
                        } else {
                            state.DecodeSignificancePass(bitPlane + 1, (int)orientation);
                        }
                        break;
                    case 1:
                        if (useRaw == 1) {
                            state.DecodeRefinementPassRaw(bitPlane + 1, (int)codeBlockStyle);
                        } else if ((codeBlockStyle & 8u) > 0u) {
                            state.DecodeRefinementPassVsc(bitPlane + 1);
                        } else {
                            state.DecodeRefinementPass(bitPlane + 1);
                        }
                        break;
                    case 2:
                        // Cleanup always uses the arithmetic decoder, never the raw one.
                        state.DecodeCleanupPass(bitPlane + 1, (int)orientation, (int)codeBlockStyle);
                        break;
                    }
                    if ((codeBlockStyle & 2u) > 0u && useRaw == 0) {
                        mqDecoder.InitNodes();
                        mqDecoder.CopyNodes(MqContexts.UniformContext, 0u, 46);
                        mqDecoder.CopyNodes(MqContexts.AggregationContext, 0u, 3);
                        mqDecoder.CopyNodes(MqContexts.ZeroContext, 0u, 4);
                    }
                    // Pass type cycles 2, 0, 1, 2, ...; the step from cleanup to significance
                    // drops one bit-plane.
                    passType++;
                    if (passType == 3u) {
                        passType = 0u;
                        bitPlane--;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Decodes every code block of the component's first MinimumNumberResolutions resolutions, band
    /// by band and precinct by precinct, and writes each block's coefficients at its place in the
    /// component buffer. Rows are componentWidth long at every resolution, so all subbands share
    /// one full-width array.
    /// </summary>
    private static bool DecodeComponent(ref PacketState state, ResolutionSet component, CodingParameters2 parameters, BufferPool2 memoryManager) {
        int componentWidth = component.X1 - component.X0;
        int resolutionCount = (int)component.MinimumNumberResolutions;
        for (int resolutionIndex = 0; resolutionIndex < resolutionCount; resolutionIndex++) {
            TileGeometry resolution = component.Resolutions[resolutionIndex];
            int bandCount = (int)resolution.NumberBands;
            int precinctCount = (int)(resolution.Width * resolution.Height);
            for (int bandIndex = 0; bandIndex < bandCount; bandIndex++) {
                BandDescriptor band = resolution.Bands[bandIndex];
                float stepSize = band.StepSize;
                for (int precinctIndex = 0; precinctIndex < precinctCount; precinctIndex++) {
                    CodeBlockInfo precinct = band.Precincts[precinctIndex];
                    // Only the first Width * Height blocks of a precinct are decoded; remaining
                    // counts down and the loop breaks at zero even if CodeBlockDecoder holds more
                    // entries.
                    int remaining = (int)(precinct.Width * precinct.Height);
                    foreach (CodeBlockState codeBlock in precinct.CodeBlockDecoder) {
                        if (remaining-- == 0) {
                            break;
                        }
                        if (!DecodeCodeBlock(state, codeBlock, band.BandNumber, parameters.RoiShift, parameters.CodeBlockCodingStyle)) {
                            return false;
                        }
                        // Offsets start relative to the band's top-left corner; band bit 1 adds
                        // the previous resolution's width and bit 2 its height. Previous
                        // resolution 64 by 64 and a block at band position (0, 32) in band 3 land
                        // at (64, 96). Resolution 0 must have no band with these bits, since index
                        // resolutionIndex - 1 would be -1.
                        int offsetX = codeBlock.TileX0 - band.LeftBound;
                        int offsetY = codeBlock.TileY0 - band.TopBound;
                        if ((band.BandNumber & 1u) > 0u) {
                            TileGeometry previousResolution = component.Resolutions[resolutionIndex - 1];
                            offsetX += previousResolution.X1 - previousResolution.X0;
                        }
                        if ((band.BandNumber & 2u) > 0u) {
                            TileGeometry previousResolution = component.Resolutions[resolutionIndex - 1];
                            offsetY += previousResolution.Y1 - previousResolution.Y0;
                        }
                        // These values sit in the shared PacketState buffer and are overwritten by
                        // the next DecodeCodeBlock, so they are copied out before the loop moves
                        // on.
                        int[] coefficients = state.GetData();
                        int blockWidth = (int)state.GetWidth();
                        int blockHeight = (int)state.GetHeight();
                        // Undoes the region-of-interest shift: magnitudes of at least 2^RoiShift
                        // are shifted down keeping their sign, smaller ones stay. With RoiShift 3,
                        // -40 becomes -5 and 6 stays 6.
                        if (parameters.RoiShift > 0u) {
                            int threshold = 1 << (int)parameters.RoiShift;
                            int index = 0;
                            for (int row = 0; row < blockHeight; row++) {
                                for (int column = 0; column < blockWidth; column++) {
                                    int value = coefficients[index];
                                    int magnitude = Math.Abs(value);
                                    if (magnitude >= threshold) {
                                        magnitude >>= (int)parameters.RoiShift;
                                        coefficients[index] = value < 0 ? -magnitude : magnitude;
                                    }
                                    index++;
                                }
                            }
                        }
                        component.AllocateData(parameters.WavelettTransformationIdentifier, memoryManager);
                        // Identifier 1 keeps integers and stores each value halved; integer
                        // division truncates toward zero, so 7 becomes 3 and -5 becomes -2.
                        if (parameters.WavelettTransformationIdentifier == 1u) {
                            IList<int> tileData = component.Data;
                            int offset = offsetY * componentWidth + offsetX;
                            int sourceIndex = 0;
                            for (int row = 0; row < blockHeight; row++) {
                                for (int column = 0; column < blockWidth; column++) {
                                    int value = coefficients[sourceIndex++];
                                    tileData[offset + column] = value / 2;
                                }
                                offset += componentWidth;
                            }
                        } else {
                            // Any other identifier stores floats scaled by the band's step size; a
                            // row stops when target reaches the buffer's Count, so values past the
                            // end are dropped.
                            IList<float> tileData = component.FloatData;
                            int offset = offsetY * componentWidth + offsetX;
                            int sourceIndex = 0;
                            int count = tileData.Count;
                            for (int row = 0; row < blockHeight; row++) {
                                int target = offset;
                                for (int column = 0; column < blockWidth && target < count; target++, column++) {
                                    tileData[target] = coefficients[sourceIndex] * stepSize;
                                    sourceIndex++;
                                }
                                offset += componentWidth;
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Moves a precinct's segment bookkeeping on as if its packet body were read, without copying:
    /// for each block with new passes it picks the segment to continue and adds up the NewLength
    /// values set by ReadPacketHeader. Component, resolution and precinct come from GetRight,
    /// GetBottom and GetStride. Fails if the total would pass maxLength or a block runs out of
    /// segments.
    /// </summary>
    private static bool SkipCodeBlockData(ref CodecContextHolder contextHolder, ImageTileState[] tiles, MetafileHeader iterator, ref uint bytesSkipped, uint maxLength, SegmentBounds bounds) {
        TileGeometry resolution = tiles[0].Components[(int)iterator.GetRight()].Resolutions[(int)iterator.GetBottom()];
        bytesSkipped = 0u;
        BandDescriptor[] bands = resolution.Bands;
        for (int bandIndex = 0; bandIndex < resolution.NumberBands; bandIndex++) {
            BandDescriptor band = bands[bandIndex];
            // Bands with zero width or height are passed over; ReadPacketHeader and
            // ReadCodeBlockData use the same test, which keeps the three in step.
            if (band.RightBound - band.LeftBound != 0 && band.BottomBound - band.TopBound != 0) {
                CodeBlockInfo precinct = band.Precincts[(int)iterator.GetStride()];
                uint codeBlockCount = precinct.Width * precinct.Height;
                for (uint blockIndex = 0u; blockIndex < codeBlockCount; blockIndex++) {
                    CodeBlockState codeBlock = precinct.CodeBlockDecoder[(int)blockIndex];
                    if (codeBlock.NumNewPasses != 0u) {
                        EncodedDataState segment;
                        uint segmentIndex = 0u;
                        // A block seen for the first time starts at segment 0 with its data size
                        // reset; otherwise the last segment is continued, or the next one if the
                        // last already holds MaxPasses passes.
                        if (codeBlock.NumSegmentss == 0u) {
                            segment = codeBlock.Segments[(int)segmentIndex];
                            codeBlock.NumSegmentss++;
                            codeBlock.DataCurrentSize = 0u;
                        } else {
                            segmentIndex = codeBlock.NumSegmentss - 1u;
                            if (segmentIndex >= codeBlock.Segments.Length) {
                                return false;
                            }
                            segment = codeBlock.Segments[(int)segmentIndex];
                            if (segment.NumPasses == segment.MaxPasses) {
                                segmentIndex++;
                                if (segmentIndex >= codeBlock.Segments.Length) {
                                    return false;
                                }
                                segment = codeBlock.Segments[(int)segmentIndex];
                                codeBlock.NumSegmentss++;
                            }
                        }
                        // Spreads the block's new passes over consecutive segments. If the header
                        // gave segment 0 one pass of 20 bytes and segment 1 four passes of 100
                        // bytes, bytesSkipped grows by 120 and NumSegmentss ends at 2. The ulong
                        // cast keeps the limit test from wrapping.
                        do {
                            if ((ulong)bytesSkipped + segment.NewLength > maxLength) {
                                return false;
                            }
                            bytesSkipped += segment.NewLength;
                            segment.NumPasses += segment.NumNewPasses;
                            codeBlock.NumNewPasses -= segment.NumNewPasses;
                            if (codeBlock.NumNewPasses > 0u) {
                                segmentIndex++;
                                if (segmentIndex >= codeBlock.Segments.Length) {
                                    return false;
                                }
                                segment = codeBlock.Segments[(int)segmentIndex];
                                codeBlock.NumSegmentss++;
                            }
                        } while (codeBlock.NumNewPasses > 0u);
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Reads a packet header and, when it says a body follows, skips that body; bytesRead is the
    /// header length plus the skipped length, or only the header length for an empty packet. The
    /// body limit is maxLength less the header length.
    /// </summary>
    private static bool SkipPacket(ref CodecContextHolder contextHolder, ImageTileState[] tiles, CodingParameters parameters, MetafileHeader iterator, byte[] source, int sourceIndex, ref uint bytesRead, uint maxLength, SegmentBounds bounds) {
        bool hasData = false;
        uint length = 0u;
        uint total = 0u;
        bytesRead = 0u;
        if (!ReadPacketHeader(ref contextHolder, tiles, parameters, iterator, ref hasData, source, sourceIndex, ref length, maxLength, bounds)) {
            return false;
        }
        total += length;
        maxLength -= length;
        if (hasData) {
            length = 0u;
            if (!SkipCodeBlockData(ref contextHolder, tiles, iterator, ref length, maxLength, bounds)) {
                return false;
            }
            total += length;
        }
        bytesRead = total;
        return true;
    }

    /// <summary>
    /// Copies one packet body into each included block's Data buffer, in the band and block order
    /// of the header just parsed, and moves the segment counters on. Copies land at
    /// DataCurrentSize, so a block's contributions from successive packets are joined end to end;
    /// bytesRead is the source bytes consumed.
    /// </summary>
    private static bool ReadCodeBlockData(ref CodecContextHolder contextHolder, ImageTileState[] tiles, MetafileHeader iterator, byte[] source, int sourceIndex, ref uint bytesRead, uint maxLength, SegmentBounds bounds, BufferPool2 memoryManager) {
        TileGeometry resolution = tiles[0].Components[(int)iterator.GetRight()].Resolutions[(int)iterator.GetBottom()];
        int start = sourceIndex;
        int position = start;
        for (uint bandIndex = 0u; bandIndex < resolution.NumberBands; bandIndex++) {
            BandDescriptor band = resolution.Bands[(int)bandIndex];
            if (band.RightBound - band.LeftBound != 0 && band.BottomBound - band.TopBound != 0) {
                CodeBlockInfo precinct = band.Precincts[(int)iterator.GetStride()];
                uint codeBlockCount = precinct.Width * precinct.Height;
                for (uint blockIndex = 0u; blockIndex < codeBlockCount; blockIndex++) {
                    CodeBlockState codeBlock = precinct.CodeBlockDecoder[(int)blockIndex];
                    EncodedDataState[] segments = codeBlock.Segments;
                    if (codeBlock.NumNewPasses != 0u) {
                        uint segmentIndex;
                        EncodedDataState segment;
                        if (codeBlock.NumSegmentss == 0u) {
                            segmentIndex = 0u;
                            segment = segments[(int)segmentIndex];
                            codeBlock.NumSegmentss++;
                            codeBlock.DataCurrentSize = 0u;
                        } else {
                            segmentIndex = codeBlock.NumSegmentss - 1u;
                            if (segmentIndex >= segments.Length) {
                                return false;
                            }
                            segment = segments[(int)segmentIndex];
                            if (segment.NumPasses == segment.MaxPasses) {
                                segmentIndex++;
                                if (segmentIndex >= segments.Length) {
                                    return false;
                                }
                                segment = segments[(int)segmentIndex];
                                codeBlock.NumSegmentss++;
                            }
                        }
                        do {
                            // Each segment's bytes must lie inside both the packet window (start +
                            // maxLength) and the source array; long arithmetic stops an int
                            // overflow from hiding an overrun.
                            if (position + (long)segment.NewLength > start + (long)maxLength || position + (long)segment.NewLength > source.Length) {
                                return false;
                            }
                            if ((ulong)codeBlock.DataCurrentSize + segment.NewLength > uint.MaxValue) {
                                return false;
                            }
                            uint requiredSize = codeBlock.DataCurrentSize + segment.NewLength;
                            // DataMaxSize only records the largest size needed; the buffer is not
                            // grown, so a missing or too-small Data array fails the packet.
                            if (requiredSize > codeBlock.DataMaxSize) {
                                codeBlock.DataMaxSize = requiredSize;
                            }
                            if (codeBlock.Data == null || requiredSize > codeBlock.Data.Length) {
                                return false;
                            }
                            Array.Copy(source, position, codeBlock.Data, (int)codeBlock.DataCurrentSize, (int)segment.NewLength);
                            // A segment receiving its first passes is tied to the block that holds
                            // its bytes.
                            if (segment.NumPasses == 0u) {
                                segment.DataOwner = codeBlock;
                            }
                            position += (int)segment.NewLength;
                            segment.NumPasses += segment.NumNewPasses;
                            codeBlock.NumNewPasses -= segment.NumNewPasses;
                            // RealNumPasses here and RealNumSegs below are the counts
                            // DecodeCodeBlock iterates, so only data read here becomes decodable;
                            // SkipCodeBlockData leaves them unchanged.
                            segment.RealNumPasses = segment.NumPasses;
                            codeBlock.DataCurrentSize += segment.NewLength;
                            segment.Length += segment.NewLength;
                            if (codeBlock.NumNewPasses > 0u) {
                                segmentIndex++;
                                if (segmentIndex >= segments.Length) {
                                    return false;
                                }
                                segment = segments[(int)segmentIndex];
                                codeBlock.NumSegmentss++;
                            }
                        } while (codeBlock.NumNewPasses > 0u);
                        codeBlock.RealNumSegs = codeBlock.NumSegmentss;
                    }
                }
            }
        }
        bytesRead = (uint)(position - start);
        return true;
    }

    /// <summary>
    /// Parses one packet header, from source or from stored PPM or PPT header data when either is
    /// in use, and fills each block's NumNewPasses and its segments' NumNewPasses and NewLength.
    /// isDataPresent tells whether a body follows. bytesRead counts only source bytes, so with
    /// stored headers it covers at most a skipped SOP segment.
    /// </summary>
    private static bool ReadPacketHeader(ref CodecContextHolder contextHolder, ImageTileState[] tiles, CodingParameters parameters, MetafileHeader iterator, ref bool isDataPresent, byte[] source, int sourceIndex, ref uint bytesRead, uint maxLength, SegmentBounds bounds)
    {
        // At the very end of source nothing is read: the call succeeds and leaves isDataPresent
        // and bytesRead as the caller set them.
        if (source.Length == sourceIndex)
        {
            return true;
        }
        int start = sourceIndex;
        int position = start;
        Jpeg2000Header header = contextHolder.GetSecondaryContext();
        TileGeometry resolution = tiles[0].Components[(int)iterator.GetRight()].Resolutions[(int)iterator.GetBottom()];
        // When GetDepth is 0 the precinct state is cleared: both tag trees are reset and every
        // block's segment counts return to zero, so each block counts as not yet included.
        if (iterator.GetDepth() == 0u)
        {
            int bandIndex = 0;
            BandDescriptor band = resolution.Bands[bandIndex];
            for (uint i = 0u; i < resolution.NumberBands; i++)
            {
                if (band.RightBound - band.LeftBound != 0 && band.BottomBound - band.TopBound != 0)
                {
                    CodeBlockInfo precinct = band.Precincts[(int)iterator.GetStride()];
                    TreeLayout tree = precinct.InclusionTree;
                    ResetTagTree(ref tree);
                    precinct.InclusionTree = tree;
                    tree = precinct.IsmbTree;
                    ResetTagTree(ref tree);
                    int blockIndex = 0;
                    CodeBlockState codeBlock = precinct.CodeBlockDecoder != null && precinct.CodeBlockDecoder.Length != 0 ? precinct.CodeBlockDecoder[blockIndex] : null;
                    uint codeBlockCount = precinct.Width * precinct.Height;
                    for (uint j = 0u; j < codeBlockCount; j++)
                    {
                        codeBlock.NumSegmentss = 0u;
                        codeBlock.RealNumSegs = 0u;
                        blockIndex++;
                        if (blockIndex < precinct.CodeBlockDecoder.Length)
                        {
                            codeBlock = precinct.CodeBlockDecoder[blockIndex];
                        }
                    }
                }
                bandIndex++;
                if (bandIndex < resolution.Bands.Length)
                {
                    band = resolution.Bands[bandIndex];
                }
            }
        }
        // With coding-style bit 2 set, an SOP marker segment (0xFF91, six bytes) in front of the
        // packet is skipped.
        if ((parameters.CodingStyle & 2u) == 2u && maxLength >= 6u && source[position] == 255 && source[position + 1] == 145)
        {
            position += 6;
        }
        ShapeSettings bitState = new ShapeSettings();
        uint headerLength = 0u;
        // With PPM or PPT, header bits come from the stored data at its running offset, and source
        // is advanced only over the SOP segment.
        bool usesHeaderMarkers = header.Ppm == 1u || parameters.PptFlag == 1u;
        int headerStart;
        if (header.Ppm == 1u)
        {
            headerStart = (int)header.PpmDataCurrentOffset;
            headerLength = header.PpmLength;
        }
        else if (parameters.PptFlag == 1u)
        {
            headerStart = (int)header.PptDataCurrentOffset;
            headerLength = parameters.PacketHeaderLength;
        }
        else
        {
            // Inline headers may use the rest of the window: start 100, maxLength 500 and an SOP
            // give headerStart 106 and length 100 + 500 - 106 = 494.
            headerStart = position;
            headerLength = (uint)(start + (long)maxLength - headerStart);
        }
        int headerPosition = headerStart;
        byte[] headerData = source;
        if (header.Ppm == 1u)
        {
            headerData = header.PpmData;
        }
        else if (parameters.PptFlag == 1u)
        {
            headerData = parameters.PacketHeaderData;
        }
        BitReader3.SetState(ref bitState, headerData, headerPosition, (int)headerLength);
        // A first bit of 0 marks an empty packet: the reader is closed with AtEndMarker, an EPH
        // marker (0xFF92) is skipped when coding-style bit 4 is set, the stored-header offset
        // moves on, and no data is reported.
        if (BitReader3.ReadBits(ref bitState, 1u) == 0)
        {
            BitReader3.AtEndMarker(ref bitState);
            headerPosition += (int)BitReader3.GetBytePosition(bitState);
            if ((parameters.CodingStyle & 4u) == 4u && maxLength >= 2u && headerData[headerPosition] == 255 && headerData[headerPosition + 1] == 146)
            {
                headerPosition += 2;
            }
            uint skipped = (uint)(headerPosition - headerStart);
            if (!usesHeaderMarkers)
            {
                position += (int)skipped;
            }
            if (header.Ppm == 1u)
            {
                header.PpmDataCurrentOffset += skipped;
            }
            else if (parameters.PptFlag == 1u)
            {
                header.PptDataCurrentOffset += skipped;
            }
            if (bounds != null)
            {
                bounds.EndPacketHeaderPosition = position - start;
            }
            isDataPresent = false;
            bytesRead = (uint)(position - start);
            return true;
        }
        for (uint bandIndex = 0u; bandIndex < resolution.NumberBands; bandIndex++)
        {
            BandDescriptor band = resolution.Bands[(int)bandIndex];
            if (band.RightBound - band.LeftBound != 0 && band.BottomBound - band.TopBound != 0)
            {
                CodeBlockInfo precinct = band.Precincts[(int)iterator.GetStride()];
                uint codeBlockCount = precinct.Width * precinct.Height;
                for (uint blockIndex = 0u; blockIndex < codeBlockCount; blockIndex++)
                {
                    CodeBlockState codeBlock = precinct.CodeBlockDecoder[(int)blockIndex];
                    int included;
                    // A block not yet included reads its inclusion from the inclusion tag tree
                    // against GetDepth + 1; a block already included reads a single bit.
                    if (codeBlock.NumSegmentss == 0u)
                    {
                        TreeLayout inclusionTree = precinct.InclusionTree;
                        included = BitReader3.ComputeLowLink(ref bitState, ref inclusionTree, blockIndex, (int)iterator.GetDepth() + 1);
                        precinct.InclusionTree = inclusionTree;
                    }
                    else
                    {
                        included = BitReader3.ReadBits(ref bitState, 1u);
                    }
                    if (included == 0)
                    {
                        codeBlock.NumNewPasses = 0u;
                    }
                    else
                    {
                        if (codeBlock.NumSegmentss == 0u)
                        {
                            // On first inclusion the zero bit-plane count comes from the second
                            // tag tree, raising the threshold until it yields non-zero; Numbps is
                            // NumberBandsPerStep + 1 less that count, e.g. 9 + 1 - 2 = 8, and the
                            // length-bit count starts at 3.
                            uint zeroBitPlanes = 0u;
                            TreeLayout zeroTree = precinct.IsmbTree;
                            while (BitReader3.ComputeLowLink(ref bitState, ref zeroTree, blockIndex, (int)zeroBitPlanes) == 0)
                            {
                                zeroBitPlanes++;
                            }
                            codeBlock.Numbps = (uint)(band.NumberBandsPerStep + 1) - zeroBitPlanes;
                            codeBlock.Numlenbits = 3u;
                        }
                        // Reads the number of new passes, then a unary increment that permanently
                        // raises the block's length-bit count.
                        codeBlock.NumNewPasses = (uint)BitReader3.ReadDistanceCode(ref bitState);
                        uint lengthIncrement = BitReader3.ReadUnary(ref bitState);
                        codeBlock.Numlenbits += lengthIncrement;
                        uint segmentIndex = 0u;
                        uint codeBlockStyle = parameters.TileComponentCodingParams[(int)iterator.GetRight()].CodeBlockCodingStyle;
                        // A new block starts at segment 0; otherwise the last segment is reused
                        // unless full, when the next is initialised. An InitializeSegment failure
                        // fails the header.
                        if (codeBlock.NumSegmentss == 0u)
                        {
                            if (!InitializeSegment(ref codeBlock, segmentIndex, codeBlockStyle, 1u))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            segmentIndex = codeBlock.NumSegmentss - 1u;
                            if (codeBlock.Segments[(int)segmentIndex].NumPasses == codeBlock.Segments[(int)segmentIndex].MaxPasses)
                            {
                                segmentIndex++;
                                if (!InitializeSegment(ref codeBlock, segmentIndex, codeBlockStyle, 0u))
                                {
                                    return false;
                                }
                            }
                        }
                        // Splits new passes by each segment's free room: a segment with room for
                        // 10 takes 10 of 12 new passes and the next takes 2. Each length field is
                        // Numlenbits plus BitMath2.Log2 of that segment's new pass count bits
                        // wide.
                        int passesLeft = (int)codeBlock.NumNewPasses;
                        do
                        {
                            EncodedDataState segment = codeBlock.Segments[(int)segmentIndex];
                            segment.NumNewPasses = (uint)Math.Min((int)(segment.MaxPasses - segment.NumPasses), passesLeft);
                            segment.NewLength = (uint)BitReader3.ReadBits(ref bitState, codeBlock.Numlenbits + BitMath2.Log2(segment.NumNewPasses));
                            passesLeft -= (int)segment.NumNewPasses;
                            if (passesLeft > 0)
                            {
                                segmentIndex++;
                                if (!InitializeSegment(ref codeBlock, segmentIndex, codeBlockStyle, 0u))
                                {
                                    return false;
                                }
                            }
                        } while (passesLeft > 0);
                    }
                }
            }
        }
        // The header must end as AtEndMarker expects, or the packet fails.
        if (!BitReader3.AtEndMarker(ref bitState))
        {
            return false;
        }
        int headerBytes = (int)BitReader3.GetBytePosition(bitState);
        headerPosition += headerBytes;
        if (!usesHeaderMarkers)
        {
            position += headerBytes;
        }
        // An EPH marker after the header is skipped in the header data, and in source too when
        // headers are inline.
        if ((parameters.CodingStyle & 4u) == 4u && maxLength >= 2u && headerData[headerPosition] == 255 && headerData[headerPosition + 1] == 146)
        {
            headerPosition += 2;
            if (!usesHeaderMarkers)
            {
                position += 2;
            }
        }
        // The full header size, EPH included, is added to the running PPM or PPT offset so the
        // next header starts after it.
        uint consumed = (uint)(headerPosition - headerStart);
        if (header.Ppm == 1u)
        {
            header.PpmDataCurrentOffset += consumed;
        }
        else if (parameters.PptFlag == 1u)
        {
            header.PptDataCurrentOffset += consumed;
        }
        if (bounds != null)
        {
            bounds.EndPacketHeaderPosition = position - start;
        }
        isDataPresent = true;
        bytesRead = (uint)(position - start);
        return true;
    }

    /// <summary>
    /// Reads one packet: parses the header at sourceIndex, then reads the body right after it only
    /// when the header reports data and part of the maxLength window remains. bytesRead is header
    /// plus body bytes.
    /// </summary>
    private static bool ReadPacket(ref CodecContextHolder contextHolder, ImageTileState[] tiles, CodingParameters parameters, MetafileHeader iterator, byte[] source, int sourceIndex, ref uint bytesRead, uint maxLength, SegmentBounds bounds, BufferPool2 memoryManager) {
        bool hasData = false;
        uint length = 0u;
        uint total = 0u;
        int position = sourceIndex;
        bytesRead = 0u;
        if (!ReadPacketHeader(ref contextHolder, tiles, parameters, iterator, ref hasData, source, position, ref length, maxLength, bounds)) {
            return false;
        }
        position += (int)length;
        total += length;
        maxLength -= length;
        if (hasData && maxLength > 0u) {
            length = 0u;
            if (!ReadCodeBlockData(ref contextHolder, tiles, iterator, source, position, ref length, maxLength, bounds, memoryManager)) {
                return false;
            }
            total += length;
        }
        bytesRead = total;
        return true;
    }

    /// <summary>
    /// Puts each of the tree's NumNodes nodes back to the same starting Value, Low and Known in
    /// place, so tag-tree decoding restarts; a null tree is ignored.
    /// </summary>
    private static void ResetTagTree(ref TreeLayout inclusionTree)
    {
        if (inclusionTree == null)
        {
            return;
        }

        int index = 0;
        GraphNode[] nodes = inclusionTree.Nodes;
        for (uint i = 0u; i < inclusionTree.NumNodes; i++) {
            GraphNode node = nodes[index];
            node.Value = 999;
            node.Low = 0;
            node.Known = 0u;
            index++;
        }
    }
}
