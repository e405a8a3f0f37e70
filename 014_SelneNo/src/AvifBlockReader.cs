/*
 * Reads one block at a time from a bit stream. A flag header selects a mode, the mode picks a
 * specialized decoder, and any bits the decoder leaves unread inside the block's declared length
 * are skipped afterwards. ReadBlock returns null when the frame flags mark a locked block as
 * hidden or disabled, after skipping its payload. Frame, tile and encoder results are also
 * attached to the last element of the image container's last state, so that state must already
 * hold at least one element. The value cache is passed to the frame decoders and the encoder, so
 * its entries persist from one block to the next.
 */
using System;
using System.Collections.Generic;

using SelneNo.FileFormats.Avif;

internal class AvifBlockReader
{
    protected AvifImage Image;

    protected BitReader4 Source;
    
    protected BlockDecoder2 Context;

    protected BitStreamReader Bits;

    /// <summary>
    /// Created once per reader and handed to every frame decoder and encoder it builds, so cached
    /// values carry across blocks.
    /// </summary>
    private readonly Dictionary<int, short> valueCache = new Dictionary<int, short>();
    
    public AvifBlockReader(BitStreamReader bits, BitReader4 source, AvifImage image, BlockDecoder2 context)
    {
        this.Bits = bits;
        this.Source = source;
        this.Image = image;
        this.Context = context;
    }

    /// <summary>
    /// A container without a frame yields 0, which turns off the visibility check in ReadBlock.
    /// </summary>
    private short GetFrameFlags()
    {
        var frame = this.Image.GetImageContainer().GetFrame();

        if (frame == null)
        {
            return 0;
        }

        return frame.Flags;
    }
    
    public InstanceState ReadBlock(uint count)
    {
        var block = new InstanceState();
        var definition = this.ReadFlags();

        block.SetDefinition(definition);

        // With the enabled bit set, the block length is read explicitly as a LEB128 value;
        // otherwise it is derived from count.
        if (definition.isEnabled)
        {
            block.SetOrder(this.Bits.ReadLeb128());
        }
        else
        {
            // Example: count 10 gives length 9, or 8 when the locked bit is set.
            block.SetOrder((uint)((long)(count - 1) - (definition.isLocked ? 1 : 0)));
        }

        var frameFlags = this.GetFrameFlags();

        // Visibility is checked only for locked blocks outside modes 1 and 2, and only when the
        // frame has nonzero flags.
        if (definition.opacity != 1 &&
            definition.opacity != 2 && frameFlags != 0 && definition.isLocked)
        {
            // The bit at the blue value decides hidden and the bit at green plus 8 decides
            // enabled; e.g. blue 2 and green 1 test bits 2 and 9 of the frame flags.
            block.SetHidden(((frameFlags >> definition.settings.GetBlue() & 1) > 0));
            block.SetEnabled(((frameFlags >> definition.settings.GetGreen() + 8 & 1) > 0));

            // Unless both bits are set, the block body is skipped and the caller receives null.
            if (!block.GetHidden() || !block.GetEnabled())
            {
                this.SkipBlock(block);
                return null;
            }
        }

        // Start position for measuring how many bits the chosen decoder consumes.
        var start = this.Source.GetBitPosition();

        switch (definition.opacity)
        {
            case 1:
                var headerParser = new BitHeaderParser(block, this.Bits);
                block = headerParser.ParseHeader();
                break;
            case 2:
                block = new RevisionMarker(block);
                // Mode 2 also copies the marker into the container's base state.
                this.Image.GetImageContainer().GetBaseState().CopyFrom(block);
                break;
            case 3:
                var frameDecoder = new AvifFrameDecoder(
                    block, this.Bits, this.Image, this.Context, this.Context.GetParameters(), this.valueCache, this.Source);
                block = frameDecoder.DecodeFrameState();
                
                var series1 = this.Image.GetImageContainer().States[
                    this.Image.GetImageContainer().States.Count - 1];
                
                // Mode 3 results are added as a group to the root of the last element; mode 7 runs
                // the same decoder without attaching the result.
                series1.Elements[series1.Elements.Count - 1].GetRoot().AddGroup((GroupNode2)(object)block);
                break;
            case 7:
                var stateDecoder = new AvifFrameDecoder(
                    block, this.Bits, this.Image, this.Context, this.Context.GetParameters(), this.valueCache, this.Source);
                block = stateDecoder.DecodeFrameState();
                break;
            case 4:
                var tileDecoder = new AvifTileDecoder(block, this.Image, this.Bits, this.Source, this.Context);
                block = tileDecoder.DecodeTiles((int)block.GetOrder());

                var series2 = this.Image.GetImageContainer().States[
                    this.Image.GetImageContainer().States.Count - 1];
                
                // Tile results are appended to the channels of the last element's root.
                series2.Elements[series2.Elements.Count - 1].GetRoot().GetChannels().Add((LayerChannelState)(object)block);
                break;
            case 5:
                var propertyReader = new AvifPropertyReader(block, this.Bits, this.Image, this.Source, this.Context);
                block = propertyReader.ReadProperty();
                break;
            case 6:
                var encoder = new BitStreamEncoder(block, this.Bits, this.Source, this.Image, this.Context, this.valueCache);

                var series3 = this.Image.GetImageContainer().States[
                    this.Image.GetImageContainer().States.Count - 1];

                // The encoder's writer is attached before EncodeBlock runs: it starts a new
                // collector element when the last element already has root content, and otherwise
                // becomes that element's root.
                if (series3.Elements[series3.Elements.Count - 1].GetRootContent() != null)
                {
                    var collector = new ElementCollector();
                    collector.SetRoot(encoder.GetBitWriter());
                    series3.Elements.Add(collector);
                }
                else
                {
                    series3.Elements[series3.Elements.Count - 1].SetRoot(encoder.GetBitWriter());
                }

                block = encoder.EncodeBlock((int)block.GetOrder());
                break;
            case 8:
                var boxReader = new BoxReader(block, this.Bits, this.Source, this.Image, this.Context);
                block = boxReader.ReadHeader();
                break;
            case 15:
                var chunkReader = new ChunkReader3(block, this.Bits);
                block = chunkReader.ReadChunk();
                break;
            default:
                // Unknown modes are wrapped without reading a body, so the trailing skip below
                // consumes the whole declared length.
                block = new BymWrapper(block);
                break;
        }
        
        var consumed = this.Source.GetBitPosition() - start;
        
        // Modes 4, 6 and 8 handle their own length; for every other mode, leftover bits are
        // skipped, e.g. length 5 with 24 bits consumed skips 16 bits.
        if (block.GetOrder() > 0 && definition.opacity != 4
                && definition.opacity != 8
                && definition.opacity != 6)
        {
            this.SkipTrailingBits((int)((ulong)(block.GetOrder() * 8) - consumed));
        }

        return block;
    }
    
    /// <summary>
    /// Discards bits one at a time until the position reported by Source is a multiple of 8; e.g.
    /// position 13 discards 3 bits.
    /// </summary>
    protected void AlignToByte()
    {
        while ((this.Source.GetBitPosition() & 7) > 0)
        {
            this.Bits.ReadBits(1);
        }
    }

    /// <summary>
    /// Converts the block's declared byte length to bits.
    /// </summary>
    private void SkipBlock(InstanceState block)
    {
        this.Source.SkipBits((int)block.GetOrder() * 8);
    }

    /// <summary>
    /// Header layout in read order: 1 selected bit, 4 mode bits, 1 locked bit, 1 enabled bit and 1
    /// dirty bit, then 8 color bits only when locked.
    /// </summary>
    private RenderFlags ReadFlags()
    {
        bool locked;
        ColorTriplet color;

        var selected = this.Bits.ReadBits(1) != 0U;
        var mode = (byte)this.Bits.ReadBits(4);

        locked = this.Bits.ReadBits(1) != 0U;

        var enabled = this.Bits.ReadBits(1) != 0U;
        var dirty = this.Bits.ReadBits(1) != 0U;

        color = new ColorTriplet();
        
        if (locked) {
            color = this.ReadColor();
        }

        var flags = new RenderFlags();

        flags.settings = color;
        flags.isLocked = locked;
        flags.isSelected = selected;
        flags.isEnabled = enabled;
        flags.isDirty = dirty;
        flags.opacity = mode;

        return flags;
    }

    /// <summary>
    /// Color bits arrive as 3 blue, 2 green, then 3 red, so blue and red range 0 to 7 and green 0
    /// to 3.
    /// </summary>
    private ColorTriplet ReadColor()
    {
        var blue = (byte)this.Bits.ReadBits(3);
        var green = (byte)this.Bits.ReadBits(2);
        var red = (byte)this.Bits.ReadBits(3);

        var color = new ColorTriplet();

        color.SetRed(red);
        color.SetGreen(green);
        color.SetBlue(blue);

        return color;
    }

    /// <summary>
    /// The first bit is read unconditionally, so a count of 0 or less still consumes one bit.
    /// </summary>
    private void SkipTrailingBits(int count)
    {
        this.Bits.ReadBits(1);
        count--;

        while (count > 0)
        {
            this.Bits.ReadBits(1);
            count--;
        }
    }
}
