/*
 * Writes the packets of one tile into a byte list. EncodeFrame gathers the image, coding
 * parameters and tile state from a TileCoder, EncodeRows walks packet iterators over progressions
 * and components, and EncodePacket emits each packet. A packet is an optional start marker, a
 * bit-packed header built with WaveletTree trees and BitWriter, an optional end-of-header marker,
 * and then the bytes of every code block that contributes to the layer. Block state carries over
 * between packets: flags counts the passes already written and sequence holds the bit width for
 * segment lengths. Layer 0 resets that state and later layers depend on it; running out of room
 * stops encoding with false.
 */
using System.Collections.Generic;

internal sealed class LzwEncoder2
{
    /// <summary>
    /// Both fields are set only through Create; EncodeRows reads them for iterator setup, tile
    /// parameters and the component count.
    /// </summary>
    private ContainerHeader image;
    private EntityRecord codingParameters;

    public LzwEncoder2()
    {
    }

    /// <summary>
    /// Always encodes in FinalPass mode for the coder's progression index and uses the tile width
    /// hint as the layer limit.
    /// </summary>
    public static void EncodeFrame(TileCoder coder, IList<byte> destination, ref uint written, uint maxLength, DecoderState codestreamInfo)
    {
        EncodeRows(
            Create(coder.GetImage(), coder.GetCodingParameters()),
            coder.GetTileNumber(),
            coder.GetTileImage().GetTiles()[0],
            coder.GetTileCodingParameters().GetWidthHint(),
            destination,
            ref written,
            maxLength,
            codestreamInfo,
            coder.GetTilePartNumber(),
            coder.GetTilePartPosition(),
            coder.GetProgressionIndex(),
            EncodingPassMode.FinalPass);
    }

    public static bool EncodeRows(
        LzwEncoder2 encoder,
        uint tileNumber,
        ParameterBlock tile,
        uint maxLayers,
        IList<byte> destination,
        ref uint written,
        uint maxLength,
        DecoderState codestreamInfo,
        uint tilePartNumber,
        int tilePartPosition,
        int progressionIndex,
        EncodingPassMode mode)
    {
        uint packetLength = 0u;
        EntityRecord parameters = encoder.codingParameters;
        DecoderState3 tileParameters = parameters.GetEntries()[(int)tileNumber];
        // Two progressions are iterated when the record type is 4, otherwise one; components are
        // looped separately only when the header's maximum component size is positive.
        uint progressionCount = (uint)(parameters.GetRecordType() == 4 ? 2 : 1);
        uint componentCount = (uint)(parameters.GetHeader().GetMaxComponentSize() > 0u ? (int)encoder.image.GetCount() : 1);
        PacketIterator[] iterators = PacketIterator.Create(encoder.image, parameters, tileNumber, mode);

        if (mode == EncodingPassMode.FinalPass)
        {
            // In FinalPass mode only the iterator at progressionIndex is configured and walked;
            // every other mode uses the component and progression loops below.
            PacketIterator.Configure(iterators, parameters, (int)tileNumber, (uint)progressionIndex, (int)tilePartNumber, tilePartPosition, mode);
            PacketIterator current = iterators[progressionIndex];
            while (PacketIterator.MoveNext(current))
            {
                // Packets for layers at or above maxLayers are skipped and write nothing.
                if (current.GetLayer() < maxLayers)
                {
                    packetLength = 0u;
                    // packetLength receives the packet's byte count, and the offset and remaining
                    // room move by that amount; 100 bytes written with 1000 left gives offset +100
                    // and 900 left. A false result ends the tile and leaves the bytes already
                    // written in place.
                    if (!EncodePacket(tileNumber, tile, tileParameters, current, destination, (int)written, ref packetLength, (int)maxLength, codestreamInfo))
                    {
                        return false;
                    }

                    maxLength -= packetLength;
                    written += packetLength;
                }
            }
        }
        else
        {
            for (uint componentIndex = 0u; componentIndex < componentCount; componentIndex++)
            {
                for (int progression = 0; progression < progressionCount; progression++)
                {
                    PacketIterator current = iterators[progression];
                    PacketIterator.Configure(iterators, parameters, (int)tileNumber, (uint)progression, (int)componentIndex, tilePartPosition, mode);
                    while (PacketIterator.MoveNext(current))
                    {
                        if (current.GetLayer() < maxLayers)
                        {
                            packetLength = 0u;
                            if (!EncodePacket(tileNumber, tile, tileParameters, current, destination, (int)written, ref packetLength, (int)maxLength, codestreamInfo))
                            {
                                return false;
                            }

                            maxLength -= packetLength;
                            written += packetLength;
                        }
                    }
                }
            }
        }

        return true;
    }

    private static bool EncodePacket(
        uint tileNumber,
        ParameterBlock tile,
        DecoderState3 tileParameters,
        PacketIterator iterator,
        IList<byte> destination,
        int offset,
        ref uint written,
        int length,
        DecoderState codestreamInfo)
    {
        int position = 0;
        uint componentIndex = iterator.GetComponent();
        uint resolutionIndex = iterator.GetResolution();
        uint layer = iterator.GetLayer();
        uint precinctIndex = iterator.GetPrecinct();
        // The iterator's resolution level supplies the bands, and each band's entry at
        // precinctIndex is the precinct whose code blocks this packet covers.
        CodeTableState resolution = tile.GetSegments()[(int)componentIndex].GetResolutions()[(int)resolutionIndex];

        // start of packet marker
        if ((tileParameters.GetHeaderSize() & 2u) > 0u)
        {
            // Bit 2 of the header setting adds six bytes: the marker pair, a length field of 4,
            // and the low 16 bits of tile.GetChecksum(), high byte first.
            destination[offset] = 255;
            destination[offset + 1] = 145;
            destination[offset + 2] = 0;
            destination[offset + 3] = 4;
            destination[offset + 4] = (byte)(tile.GetChecksum() >> 8);
            destination[offset + 5] = (byte)tile.GetChecksum();
            position += 6;
            length -= 6;
        }

        ImageInfo3[] bands;
        // On layer 0 every block of the precinct starts unwritten: both trees are reset, each
        // block's flags are cleared, and the second tree receives band priority minus the block's
        // checksum.
        if (layer <= 0u)
        {
            bands = resolution.GetCodeTables();
            for (int bandIndex = 0; bandIndex < resolution.GetTertiaryOffset(); bandIndex++)
            {
                ParseState2 precinct = bands[bandIndex].GetEntries()[(int)precinctIndex];
                WaveletTree.ResetNodes(precinct.GetHeader());
                WaveletTree.ResetNodes(precinct.GetFooter());
                uint blockCount = precinct.GetOffset() * precinct.GetLength();
                for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
                {
                    DecoderWorkspace block = precinct.GetChildren()[blockIndex];
                    block.SetFlags(0u);
                    WaveletTree.PropagateValue(precinct.GetFooter(), blockIndex, bands[bandIndex].GetPriority() - (int)block.GetChecksum());
                }
            }
        }

        BitWriter writer = new BitWriter();
        BitWriter.Init(writer, destination, offset + position, length);
        // The header always opens with a single 1 bit before the per-block data.
        BitWriter.Write(writer, 1, 1);

        bands = resolution.GetCodeTables();
        for (int bandIndex = 0; bandIndex < resolution.GetTertiaryOffset(); bandIndex++)
        {
            ParseState2 precinct = bands[bandIndex].GetEntries()[(int)precinctIndex];
            uint blockCount = precinct.GetOffset() * precinct.GetLength();
            DecoderWorkspace[] blocks = precinct.GetChildren();

            // A block not yet written (flags 0) that has passes in this layer gets the layer
            // number pushed into the first tree, so the tree coding below can signal when it first
            // appears.
            for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                ImageBlock2 blockLayer = blocks[blockIndex].GetSegment((int)layer);
                if (blocks[blockIndex].GetFlags() == 0u && blockLayer.GetWidth() > 0u)
                {
                    WaveletTree.PropagateValue(precinct.GetHeader(), blockIndex, (int)layer);
                }
            }

            for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                DecoderWorkspace block = blocks[blockIndex];
                ImageBlock2 blockLayer = block.GetSegment((int)layer);
                uint increment = 0u;
                uint passCount = 0u;
                uint passLength = 0u;

                // A block never written before is signalled through the first tree against
                // threshold layer + 1; an already written block needs only one bit saying whether
                // it has passes in this layer.
                if (block.GetFlags() <= 0u)
                {
                    WaveletTree.EncodeTree(writer, precinct.GetHeader(), blockIndex, (int)layer + 1);
                }
                else
                {
                    BitWriter.Write(writer, blockLayer.GetWidth() != 0u ? 1 : 0, 1);
                }

                if (blockLayer.GetWidth() > 0u)
                {
                    if (block.GetFlags() <= 0u)
                    {
                        // On first inclusion the length width starts at 3, and the second tree's
                        // value is coded in full against threshold 999.
                        block.SetSequence(3u);
                        WaveletTree.EncodeTree(writer, precinct.GetFooter(), blockIndex, 999);
                    }

                    WritePassCount(writer, blockLayer.GetWidth());
                    // This layer's passes run from flags up to flags + width; flags 2 and width 3
                    // cover passes 2, 3 and 4.
                    uint end = block.GetFlags() + blockLayer.GetWidth();

                    for (int passIndex = (int)block.GetFlags(); passIndex < end; passIndex++)
                    {
                        RecordMetrics pass = block.GetEntry(passIndex);
                        passCount++;
                        passLength += pass.GetCount();
                        // A segment ends at a pass with nonzero length or at the layer's last
                        // pass; for each segment the bits needed for its byte total are compared
                        // with sequence plus Log2 of its pass count, and increment keeps the
                        // largest shortfall.
                        if (pass.GetLength() > 0u || passIndex == block.GetFlags() + blockLayer.GetWidth() - 1u)
                        {
                            int bitCount = (int)(IntMath.Log2((int)passLength) + 1 - ((long)block.GetSequence() + IntMath.Log2((int)passCount)));
                            increment = (uint)IntMath.Max((int)increment, bitCount);
                            passLength = 0u;
                            passCount = 0u;
                        }
                    }

                    // The increment is sent as that many 1 bits and a 0, then widens sequence for
                    // this layer and all later ones.
                    WriteCommaCode(writer, (int)increment);
                    block.SetSequence(block.GetSequence() + increment);

                    for (int passIndex = (int)block.GetFlags(); passIndex < end; passIndex++)
                    {
                        RecordMetrics pass = block.GetEntry(passIndex);
                        passCount++;
                        passLength += pass.GetCount();
                        if (pass.GetLength() > 0u || passIndex == block.GetFlags() + blockLayer.GetWidth() - 1u)
                        {
                            // Repeats the same segmentation as the first walk, now writing each
                            // segment's byte total in sequence + Log2(passCount) bits.
                            BitWriter.Write(writer, (int)passLength, (int)((long)block.GetSequence() + IntMath.Log2((int)passCount)));
                            passLength = 0u;
                            passCount = 0u;
                        }
                    }
                }
            }
        }

        BitWriter.Flush(writer);
        // After Flush the writer's byte count is the header length, which advances position and
        // reduces the remaining room.
        int headerLength = BitWriter.GetWrittenLength(writer);
        position += headerLength;
        length -= headerLength;

        // end of packet header marker
        if ((tileParameters.GetHeaderSize() & 4u) > 0u)
        {
            // Bit 4 of the same setting adds a two-byte end-of-header marker.
            destination[position + offset] = 255;
            destination[position + offset + 1] = 146;
            position += 2;
            length -= 2;
        }

        bands = resolution.GetCodeTables();
        for (int bandIndex = 0; bandIndex < resolution.GetTertiaryOffset(); bandIndex++)
        {
            ParseState2 precinct = bands[bandIndex].GetEntries()[(int)precinctIndex];
            uint blockCount = precinct.GetOffset() * precinct.GetLength();
            DecoderWorkspace[] blocks = precinct.GetChildren();

            for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                ImageBlock2 blockLayer = blocks[blockIndex].GetSegment((int)layer);
                if (blockLayer.GetWidth() > 0u)
                {
                    // When a block's layer bytes do not fit the remaining room, the packet fails
                    // with its header already written into destination.
                    if (blockLayer.GetHeight() > length)
                    {
                        return false;
                    }

                    ArrayCopier.CopyList<byte>(blockLayer.GetPixels(), 0L, destination, offset + position, (int)blockLayer.GetHeight());
                    DecoderWorkspace block = blocks[blockIndex];
                    // Advancing flags by the layer's pass count marks those passes as written,
                    // which the header of the next layer relies on.
                    block.SetFlags(block.GetFlags() + blockLayer.GetWidth());
                    position += (int)blockLayer.GetHeight();
                    length -= (int)blockLayer.GetHeight();
                }
            }
        }

        // position counts markers, header and body, so written grows by the whole packet size.
        written += (uint)position;
        return true;
    }

    private static void WriteCommaCode(BitWriter writer, int count)
    {
        // Writes count 1 bits and a closing 0; count 2 gives 110 and count 0 gives a single 0.
        while (--count >= 0)
        {
            BitWriter.Write(writer, 1, 1);
        }

        BitWriter.Write(writer, 0, 1);
    }

    /// <summary>
    /// Pass counts map to prefix codes: 1 → 0, 2 → 10, 3–5 → 11 plus two bits, 6–36 → 1111 plus
    /// five bits, 37–164 → nine 1 bits plus seven bits; 4 becomes 1101, and counts above 164 write
    /// nothing.
    /// </summary>
    private static void WritePassCount(BitWriter writer, uint passCount)
    {
        if (passCount == 1u)
        {
            BitWriter.Write(writer, 0, 1);
            return;
        }

        if (passCount == 2u)
        {
            BitWriter.Write(writer, 2, 2);
            return;
        }

        if (passCount <= 5u)
        {
            BitWriter.Write(writer, 12 | ((int)passCount - 3), 4);
            return;
        }

        if (passCount <= 36u)
        {
            BitWriter.Write(writer, 480 | ((int)passCount - 6), 9);
            return;
        }

        if (passCount <= 164u)
        {
            BitWriter.Write(writer, 65408 | ((int)passCount - 37), 16);
        }
    }

    public static LzwEncoder2 Create(ContainerHeader header, EntityRecord record)
    {
        return new LzwEncoder2 { image = header, codingParameters = record };
    }
}
