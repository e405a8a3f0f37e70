/*
 * Writes the packets of one tile into a byte list. Each packet gets an optional six-byte marker
 * segment, then a bit-packed header saying which code blocks contribute and how many passes and
 * bytes each adds. An optional two-byte marker follows, then the blocks' stored bytes. EncodeTile
 * walks packets with PacketIterators and advances position and remaining capacity after each one.
 * EncodePacket raises each block's included-pass count (low), which layer 0 clears, and returns
 * false when a block's bytes do not fit.
 */
using System.Collections.Generic;

internal sealed class TileEncoder
{
    private DecoderState2 state;
    private ImageHeader4 header;

    /// <summary>
    /// Encodes a tile in Single mode using only the first codec and turns a false result into an
    /// InvalidOperationException. On success, position ends past everything written.
    /// </summary>
    public static void EncodeBlock(TileEncodingContext context, IList<byte> output, ref uint position, uint capacity, ImageState2 imageState)
    {
        TileEncoder encoder = Create(context.GetState(), context.GetHeader());
        if (!EncodeTile(encoder, context.GetTileIndex(), context.GetCodecs().GetItems()[0], context.GetBuffers().GetTableCount(), output, ref position, capacity, imageState, context.GetSubIndex(), context.GetLevel(), context.GetComponentIndex(), ProgressionMode.Single))
        {
            throw new System.InvalidOperationException("The output buffer has too little room for the packets of the tile.");
        }
    }

    public static bool EncodeTile(TileEncoder encoder, uint tileIndex, CodecState2 codec, uint layerCount, IList<byte> output, ref uint position, uint capacity, ImageState2 imageState, uint subIndex, int level, int componentIndex, ProgressionMode mode)
    {
        uint written = 0u;
        ImageHeader4 header = encoder.header;
        ImageDataBuffers buffers = header.GetEntries()[(int)tileIndex];
        // Version 4 headers iterate two sub-entries per component and others iterate one.
        // componentCount is the state's count only when the header tag value is nonzero.
        uint subCount = (uint)(header.GetVersion() == 4 ? 2 : 1);
        uint componentCount = (uint)(header.GetTag().GetValue() > 0u ? (int)encoder.state.GetCount() : 1);
        PacketIterator[] iterators = PacketIterator.CreateAll(encoder.state, header, tileIndex, mode);
        // Single mode configures the iterators once and walks only the iterator for
        // componentIndex. The other mode walks every component and sub-entry pair.
        if (mode == ProgressionMode.Single)
        {
            PacketIterator.Configure(iterators, header, (int)tileIndex, (uint)componentIndex, (int)subIndex, level, mode);
            PacketIterator iterator = iterators[componentIndex];
            while (PacketIterator.MoveNext(iterator))
            {
                // Packets of layers at or beyond layerCount are skipped and write nothing.
                if (iterator.GetLayer() < layerCount)
                {
                    // written is cleared before each packet because EncodePacket adds to it rather
                    // than setting it.
                    written = 0u;
                    if (!EncodePacket(tileIndex, codec, buffers, iterator, output, (int)position, ref written, (int)capacity, imageState))
                    {
                        return false;
                    }
                    capacity -= written;
                    position += written;
                }
            }
        }
        else
        {
            for (uint component = 0u; component < componentCount; component++)
            {
                for (int sub = 0; sub < subCount; sub++)
                {
                    PacketIterator iterator = iterators[sub];
                    PacketIterator.Configure(iterators, header, (int)tileIndex, (uint)sub, (int)component, level, mode);
                    while (PacketIterator.MoveNext(iterator))
                    {
                        if (iterator.GetLayer() < layerCount)
                        {
                            written = 0u;
                            if (!EncodePacket(tileIndex, codec, buffers, iterator, output, (int)position, ref written, (int)capacity, imageState))
                            {
                                return false;
                            }
                            capacity -= written;
                            position += written;
                        }
                    }
                }
            }
        }
        return true;
    }

    private static bool EncodePacket(uint tileIndex, CodecState2 codec, ImageDataBuffers buffers, PacketIterator iterator, IList<byte> output, int position, ref uint written, int capacity, ImageState2 imageState)
    {
        int length = 0;
        uint resolution = iterator.GetResolution();
        uint precinct = iterator.GetPrecinct();
        uint layer = iterator.GetLayer();
        uint component = iterator.GetComponent();
        ParserState2 precinctState = codec.GetPalette()[(int)resolution].GetPrecincts()[(int)precinct];
        ChunkHeader[] bands;

        // Bit 2 of the header size asks for a six-byte segment: 0xFF 0x91, a two-byte length of 4,
        // then the codec offset as big-endian 16 bits. An offset of 300, for example, gives 0x01
        // 0x2C.
        if ((buffers.GetHeaderSize() & 2u) > 0u)
        {
            output[position] = (byte)0xFF;
            output[position + 1] = (byte)0x91;
            output[position + 2] = (byte)0x00;
            output[position + 3] = (byte)0x04;
            output[position + 4] = (byte)(codec.GetOffset() >> 8);
            output[position + 5] = (byte)codec.GetOffset();
            length += 6;
            capacity -= 6;
        }

        // On layer 0, both trees are reset and every block's included-pass count is cleared. The
        // AC tree is seeded per block with the band offset minus the block's range.
        if (layer <= 0u)
        {
            bands = precinctState.GetNodes();
            for (int bandIndex = 0; bandIndex < precinctState.GetHashC(); bandIndex++)
            {
                DecoderState3 band = bands[bandIndex].Entries()[(int)component];
                MipPyramid.ResetNodes(band.GetDcTable());
                MipPyramid.ResetNodes(band.GetAcTable());
                uint blockCount = band.GetScanStart() * band.GetScanEnd();
                for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
                {
                    DecoderState6 block = band.GetComponents()[blockIndex];
                    block.SetLow(0u);
                    MipPyramid.PropagateValue(band.GetAcTable(), blockIndex, bands[bandIndex].Offset() - (int)block.GetRange());
                }
            }
        }

        BitWriter3 writer = new BitWriter3();
        BitWriter3.Attach(writer, output, position + length, capacity);
        // The header always begins with a single 1 bit, before any block's data.
        BitWriter3.WriteBits(writer, 1, 1);

        bands = precinctState.GetNodes();
        for (int bandIndex = 0; bandIndex < precinctState.GetHashC(); bandIndex++)
        {
            DecoderState3 band = bands[bandIndex].Entries()[(int)component];
            uint blockCount = band.GetScanStart() * band.GetScanEnd();
            DecoderState6[] blocks = band.GetComponents();

            for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                BufferHolder packet = blocks[blockIndex].GetBitModel((int)layer);
                // Before any tree is coded, every block that has no passes yet but has passes in
                // this layer propagates the layer number into the DC tree.
                if (blocks[blockIndex].GetLow() == 0u && packet.GetFirstValue() > 0u)
                {
                    MipPyramid.PropagateValue(band.GetDcTable(), blockIndex, (int)layer);
                }
            }

            for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                DecoderState6 block = blocks[blockIndex];
                BufferHolder packet = block.GetBitModel((int)layer);
                uint increment = 0u;
                uint count = 0u;
                uint sum = 0u;

                // A block with no passes yet is coded through the DC tree up to layer+1. A block
                // that is already included writes one bit telling whether it adds passes now.
                if (block.GetLow() <= 0u)
                {
                    MipPyramid.EncodeTree(writer, band.GetDcTable(), blockIndex, (int)layer + 1);
                }
                else
                {
                    BitWriter3.WriteBits(writer, packet.GetFirstValue() != 0u ? 1 : 0, 1);
                }

                if (packet.GetFirstValue() > 0u)
                {
                    // On a block's first inclusion, its code starts at 3 and the AC tree is coded
                    // with 999 as the limit.
                    if (block.GetLow() <= 0u)
                    {
                        blocks[blockIndex].SetCode(3u);
                        MipPyramid.EncodeTree(writer, band.GetAcTable(), blockIndex, 999);
                    }
                    WritePassCount(writer, packet.GetFirstValue());

                    // Passes run from the block's included count to that count plus this layer's
                    // passes. A segment closes at a pass with a nonzero brush style, or at the
                    // last pass.
                    uint end = block.GetLow() + packet.GetFirstValue();
                    for (int pass = (int)block.GetLow(); pass < end; pass++)
                    {
                        PenObject2 segment = block.GetBitTreeModel(pass);
                        count++;
                        sum += segment.GetColorRef();
                        if (segment.GetBrushStyle() > 0u || pass == block.GetLow() + packet.GetFirstValue() - 1u)
                        {
                            // needed is the bit length of the segment sum minus the sum of code
                            // and floor(log2 count). For sum 100 over 2 passes with code 3, that
                            // is 7 - 4 = 3.
                            int needed = (int)(MathHelpers.Log2Floor((int)sum) + 1 - (block.GetCode() + MathHelpers.Log2Floor((int)count)));
                            increment = (uint)MathHelpers.Min((int)increment, needed);
                            sum = 0u;
                            count = 0u;
                        }
                    }

                    // The increment goes out in unary and is added to the block's code before the
                    // lengths are written, so both loops agree on the field widths.
                    WriteUnary(writer, (int)increment);
                    block.SetCode(block.GetCode() + increment);

                    // count and sum are zero again here because the last pass always closes a
                    // segment in the loop above.
                    for (int pass = (int)block.GetLow(); pass < end; pass++)
                    {
                        PenObject2 segment = block.GetBitTreeModel(pass);
                        count++;
                        sum += segment.GetColorRef();
                        if (segment.GetBrushStyle() > 0u || pass == block.GetLow() + packet.GetFirstValue() - 1u)
                        {
                            // Each segment's sum is written in code + floor(log2 count) bits; with
                            // code 3 and two passes, that is 4 bits.
                            BitWriter3.WriteBits(writer, (int)sum, (int)(block.GetCode() + MathHelpers.Log2Floor((int)count)));
                            sum = 0u;
                            count = 0u;
                        }
                    }
                }
            }
        }

        BitWriter3.Flush(writer);
        int headerLength = BitWriter3.GetWrittenLength(writer);
        length += headerLength;
        capacity -= headerLength;

        // Bit 4 of the header size adds the bytes 0xFF 0x92 right after the flushed header.
        if ((buffers.GetHeaderSize() & 4u) > 0u)
        {
            output[length + position] = (byte)0xFF;
            output[length + position + 1] = (byte)0x92;
            length += 2;
            capacity -= 2;
        }

        bands = precinctState.GetNodes();
        for (int bandIndex = 0; bandIndex < precinctState.GetHashC(); bandIndex++)
        {
            DecoderState3 band = bands[bandIndex].Entries()[(int)component];
            uint blockCount = band.GetScanStart() * band.GetScanEnd();
            DecoderState6[] blocks = band.GetComponents();
            for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
            {
                BufferHolder packet = blocks[blockIndex].GetBitModel((int)layer);
                if (packet.GetFirstValue() > 0u)
                {
                    // A block whose stored byte count exceeds the remaining capacity stops the
                    // packet with false, after the header and any earlier bodies were already
                    // written.
                    if (packet.GetSecondValue() > capacity)
                    {
                        return false;
                    }
                    ArrayUtils.CopyElements<byte>((IList<byte>)packet.Data, 0L, output, position + length, (int)packet.GetSecondValue());
                    DecoderState6 block = blocks[blockIndex];
                    // Later layers read this raised count both as the block's starting pass and as
                    // its already-included state.
                    block.SetLow(block.GetLow() + packet.GetFirstValue());
                    length += (int)packet.GetSecondValue();
                    capacity -= (int)packet.GetSecondValue();
                }
            }
        }

        written = written + (uint)length;
        return true;
    }

    /// <summary>
    /// Writes count one bits followed by a zero, so 2 becomes 110 and 0 becomes a single 0.
    /// </summary>
    private static void WriteUnary(BitWriter3 writer, int count)
    {
        while (count-- > 0)
        {
            BitWriter3.WriteBits(writer, 1, 1);
        }
        BitWriter3.WriteBits(writer, 0, 1);
    }

    /// <summary>
    /// Prefix codes for pass counts 1 to 164: 1 is 0 and 2 is 10. Counts 3..5 are 11 plus two bits,
    /// 6..36 are 1111 plus five bits, and 37..164 are nine ones plus seven bits. So 4 gives 1101,
    /// and 40 gives 1111111110000011.
    /// </summary>
    private static void WritePassCount(BitWriter3 writer, uint passes)
    {
        if (passes == 1u)
        {
            BitWriter3.WriteBits(writer, 0, 1);
            return;
        }
        if (passes == 2u)
        {
            BitWriter3.WriteBits(writer, 2, 2);
            return;
        }
        if (passes <= 5u)
        {
            BitWriter3.WriteBits(writer, 12 | ((int)passes - 3), 4);
            return;
        }
        if (passes <= 36u)
        {
            BitWriter3.WriteBits(writer, 480 | ((int)passes - 6), 9);
            return;
        }
        if (passes <= 164u)
        {
            BitWriter3.WriteBits(writer, 65408 | ((int)passes - 37), 16);
        }
    }

    public static TileEncoder Create(DecoderState2 state, ImageHeader4 header)
    {
        TileEncoder encoder = new TileEncoder();
        encoder.state = state;
        encoder.header = header;
        return encoder;
    }
}
