/*
 * Runs tile-by-tile JPEG 2000 decoding around a state value kept in the context's DecoderFlags.
 * ReadMainHeader requires a zero state, reads the main header through ReadCodestream, and leaves
 * the state at tile-header. TryAdvanceTile then reads tile-part markers until a tile's data is
 * reached, prepares that tile and ORs in the tile-ready bit. TryDecodePacket decodes only a ready
 * tile, clears the bit and consumes the next marker code. TrySetDecodeWindow works only in the
 * plain tile-header state and narrows the tile range and component sizes. CheckTimeout throws once
 * too long has passed since LastActivityTime.
 */
using System;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Jpeg2000;

internal abstract partial class Jpeg2000DecoderBase : ColorSpaceHolder
{
    /// <summary>
    /// Marker codes from the JPEG 2000 codestream syntax: start of tile-part and end of codestream.
    /// </summary>
    private const uint StartOfTileMarker = 0xFF90;
    private const uint EndOfCodestreamMarker = 0xFFD9;

    /// <summary>
    /// Each state is a single bit. TileReady and TileCorrupt are ORed onto the state, while the
    /// others are compared as whole values. This means a state that still carries TileReady no
    /// longer equals StateTileHeader, so TryAdvanceTile and TrySetDecodeWindow reject it until
    /// TryDecodePacket clears the bit.
    /// </summary>
    private const uint StateMainHeader = 1u;
    private const uint StateTileHeader = 8u;
    private const uint StateNoMoreData = 64u;
    private const uint StateTileReady = 128u;
    private const uint StateEndOfCodestream = 256u;
    private const uint StateTileCorrupt = 32768u;

    /// <summary>
    /// Reference time for CheckTimeout. TryDecodeTile sets it on entry.
    /// </summary>
    protected DateTime LastActivityTime;

    protected RenderContext2 cachedState;

    public abstract bool TryStartDecode(RenderContext2 context, CodestreamReader reader);

    public abstract bool TryReadSegment(CodestreamReader reader, RenderContext2 context, ref ChunkState image);

    /// <summary>
    /// Seconds allowed after LastActivityTime before CheckTimeout throws.
    /// </summary>
    private readonly int timeoutSeconds = 130;

    protected Jpeg2000DecoderBase()
    {
    }

    /// <summary>
    /// Builds the state through CreateState on the first call only; every later call returns that
    /// same cached object.
    /// </summary>
    public RenderContext2 GetCachedState()
    {
        return this.cachedState ?? (this.cachedState = this.CreateState());
    }

    /// <summary>
    /// Verify decoding time
    /// </summary>
    public void CheckTimeout()
    {
        // Raw loading skips the time check entirely.
        if (this.Options().IsLoadRaw())
        {
            return;
        }

        // Uses strict greater-than: 131 elapsed seconds throws, while exactly 130 does not.
        if (DateTime.Now.Subtract(this.LastActivityTime).TotalSeconds > timeoutSeconds)
        {
            throw new Jpeg2000Exception(StringTable.DecodeString(2109619100));
        }
    }

    public virtual RenderContext2 CreateState()
    {
        // InitializeState fills the new object before it is returned. Because the method is
        // virtual, subclasses can replace how the state is built.
        RenderContext2 state = new RenderContext2();
        this.InitializeState(state);
        return state;
    }

    public virtual bool TryDecodeTile(RenderContext2 context, CodestreamReader reader, ref ChunkState image, BlockKind options)
    {
        // Resetting the timer here measures the timeout from the start of each tile decode call.
        this.LastActivityTime = DateTime.Now;

        // Decoding works on a copy of image installed as the context's secondary layout. The
        // caller's image only receives precision and data afterwards.
        ChunkState temp = new ChunkState();
        this.CopyState(image, ref temp);
        context.SetSecondaryLayout(temp);

        this.DecodeTiles(context, reader, options);

        ComponentInfo[] outComponents = image.GetComponents();
        ComponentInfo[] inComponents = context.SecondaryLayout().GetComponents();

        // Checked after DecodeTiles returns and before any results are copied into image.
        this.CheckTimeout();

        // Copies by index up to image's component count, so the secondary layout needs at least
        // that many components. Every path that reaches the end returns true.
        for (int i = 0; i < image.GetComponentCount(); i++)
        {
            outComponents[i].SetPrecision(inComponents[i].GetPrecision());
            outComponents[i].SetData(inComponents[i].GetData());
        }

        return true;
    }

    public virtual bool TryDecodePacket(RenderContext2 context, uint tileIndex, ref byte[] outData, uint dataStride, CodestreamReader reader)
    {
        uint marker = 0;
        byte[] buf = new byte[2];
        ByteReader.ValidateArguments(context, reader);

        // Decodes only when TryAdvanceTile has marked a tile ready and the requested index matches
        // the context's current tile in PageNumber.
        if ((context.Document().GetState() & StateTileReady) == 0u || tileIndex != context.PageNumber())
        {
            return false;
        }

        Jpeg2000CodingParameters parameters = context.DrawOptions().Entries()[tileIndex];
        if (parameters.GetBuffer() == null)
        {
            return false;
        }

        // On a failed layer decode, TileCorrupt is ORed into the state and TileReady stays set.
        if (!ImageDataCodec.DecodeLayer(context.Export(), parameters.GetBuffer(), parameters.GetBufferLength(), tileIndex, context.Settings(), this))
        {
            DecoderFlags flags = context.Document();
            flags.SetState(flags.GetState() | StateTileCorrupt);
            return false;
        }

        this.CheckTimeout();

        if (!context.Export().ReadTileData(outData, dataStride))
        {
            return false;
        }

        this.CheckTimeout();

        // Clearing data-reached and TileReady, dropping the tile buffer and releasing the tile
        // return the state to what TryAdvanceTile expects for the next tile.
        context.Document().SetDataReached(false);
        DecoderFlags state = context.Document();
        state.SetState(state.GetState() & ~StateTileReady);
        parameters.ResetBuffer();
        context.Export().ReleaseTile();

        // Input that is exhausted while the state is exactly NoMoreData ends successfully without
        // reading another marker.
        if (ByteReader.GetRemainingLength(reader) == 0L && context.Document().GetState() == StateNoMoreData)
        {
            return true;
        }

        // After end of codestream nothing more is read. Otherwise the two bytes of the next marker
        // code are consumed here.
        if (context.Document().GetState() != StateEndOfCodestream)
        {
            uint i = 0;

            // read the marker of the next tile-part
            uint bufferSize = ByteReader.ReadBytes(reader, buf, ref i, 2u);
            if (bufferSize != 2)
            {
                return false;
            }

            ByteReader.ReadUInt32(buf, i, ref marker, 2u);

            // End of codestream resets the current tile to 0. A start-of-tile code leaves the
            // state unchanged, which matches TryAdvanceTile beginning with that marker already
            // assumed.
            if (marker == EndOfCodestreamMarker)
            {
                context.SetPageNumber(0);
                context.Document().SetState(StateEndOfCodestream);
            }
            else if (marker != StartOfTileMarker)
            {
                // Any other code is accepted only when the reader has no bytes left. In that case
                // the state becomes NoMoreData.
                if (ByteReader.GetRemainingLength(reader) == 0L)
                {
                    context.Document().SetState(StateNoMoreData);
                    return true;
                }

                return false;
            }
        }

        return true;
    }

    public virtual bool TryAdvanceTile(RenderContext2 context, ref uint tileIndex, ref uint weightedArea, ref int xOffset, ref int yOffset, ref int tileWidth, ref int tileHeight, ref uint numberOfRes, ref bool moreDataToRead, CodestreamReader reader, BlockKind options)
    {
        // The loop starts as if a start-of-tile code had just been read, which is the position
        // TryDecodePacket leaves the reader in.
        ChannelOptions marker = ChannelOptions.StartOfTile;
        uint segmentOffset = 0u;
        uint markerValue = 0u;
        ByteReader.ValidateArguments(context, reader);

        // Only end-of-codestream or a plain tile-header state is accepted. A state with TileReady
        // still set returns false, so TryDecodePacket must run between successive calls.
        if (context.Document().GetState() == StateEndOfCodestream)
        {
            marker = ChannelOptions.EndOfCodestream;
        }
        else if (context.Document().GetState() != StateTileHeader)
        {
            return false;
        }

        // Reads marker segments until tile data is reached or an end-of-codestream code is seen.
        while (!context.Document().IsDataReached() && marker != ChannelOptions.EndOfCodestream)
        {
            if (!this.ReadMarker(context, reader, marker, markerValue, ref segmentOffset))
            {
                return false;
            }

            if (ByteReader.GetRemainingLength(reader) == 0L && context.Document().GetState() == StateNoMoreData)
            {
                break;
            }

            // While the tile is incomplete, CodecRegistry handles the marker. If that reaches
            // data, continue rechecks the loop condition and leaves the loop without reading
            // another code.
            if (!context.Document().IsTileComplete())
            {
                if (!CodecRegistry.Instance().ProcessMarker(context, reader))
                {
                    return false;
                }

                if (context.Document().IsDataReached())
                {
                    continue;
                }
            }
            else
            {
                // A completed tile resets both flags and returns the state to plain tile-header
                // before the next marker code is read.
                context.Document().SetTileComplete(false);
                context.Document().SetDataReached(false);
                context.Document().SetState(StateTileHeader);
            }

            // read the code of the next marker
            byte[] buffer = context.Document().GetMarkerBuffer();
            // The marker buffer and offset are stored in DecoderFlags, so they persist between
            // calls. The code is decoded at the stored offset, which is then advanced by the two
            // code bytes.
            uint position = context.Document().GetMarkerOffset();
            uint readCount = ByteReader.ReadBytes(reader, buffer, ref position, 2u);
            context.Document().SetMarkerBuffer(buffer);
            context.Document().SetMarkerOffset(position);
            if (readCount != 2u)
            {
                return false;
            }

            ByteReader.ReadUInt32(buffer, context.Document().GetMarkerOffset(), ref markerValue, 2u);
            DecoderFlags flags = context.Document();
            flags.SetMarkerOffset(flags.GetMarkerOffset() + 2u);
            marker = (ChannelOptions)markerValue;
        }

        // An end-of-codestream code met inside the loop moves the state to end and resets the
        // current tile to 0.
        if (marker == ChannelOptions.EndOfCodestream && context.Document().GetState() != StateEndOfCodestream)
        {
            context.SetPageNumber(0);
            context.Document().SetState(StateEndOfCodestream);
        }

        if (!context.Document().IsDataReached())
        {
            Jpeg2000CodingParameters[] entries = context.DrawOptions().Entries();
            // The tile count is Predictor() × ResolutionUnit(). Tiles with a null or empty buffer
            // are skipped by advancing PageNumber. For example, with 3 × 2 = 6 tiles, PageNumber
            // 4, and tiles 4 and 5 empty, PageNumber reaches 6, so moreDataToRead becomes false
            // and the call returns true.
            int tileCount = context.DrawOptions().Predictor() * context.DrawOptions().ResolutionUnit();

            // skip tiles without data
            for (uint index = (uint)context.PageNumber();
                context.PageNumber() < tileCount && (entries[(int)index].GetBuffer() == null || entries[(int)index].GetBuffer().Length == 0);
                index++)
            {
                context.SetPageNumber(context.PageNumber() + 1);
            }

            if (context.PageNumber() == tileCount)
            {
                moreDataToRead = false;
                return true;
            }
        }

        // The current tile is prepared next. On success its index, weighted area and geometry are
        // reported, and TileReady is set.
        if (!ImageDataCodec.PrepareTile(context.Export(), (uint)context.PageNumber(), options))
        {
            return false;
        }

        tileIndex = (uint)context.PageNumber();
        moreDataToRead = true;
        weightedArea = ImageDataCodec.ComputeWeightedArea(context.Export());

        // Only component 0's offsets, size and resolution count are reported.
        var component = context.Export().GetImage().GetComponents()[0];
        xOffset = component.GetOffsetX();
        yOffset = component.GetOffsetY();
        tileWidth = component.GetWidth();
        tileHeight = component.GetHeight();
        numberOfRes = component.GetResolutionCount();

        DecoderFlags state = context.Document();
        // ORing the bit makes the state tile-header plus ready until TryDecodePacket clears it.
        state.SetState(state.GetState() | StateTileReady);
        return true;
    }

    public virtual bool TrySetDecodeWindow(RenderContext2 context, ChunkState image, int left, int top, int right, int bottom)
    {
        TiffDirectory2 grid = context.DrawOptions();
        ChunkState layout = context.Layout();

        // Allowed only in the plain tile-header state, before a tile has been marked ready.
        if (context.Document().GetState() != StateTileHeader)
        {
            return false;
        }

        // An all-zero window selects the full tile range, columns 0 to ResolutionUnit() and rows 0
        // to Predictor(). Image bounds and the windowed flag are left untouched in this case.
        if (left == 0 && top == 0 && right == 0 && bottom == 0)
        {
            context.Document().SetTileStartX(0u);
            context.Document().SetTileStartY(0u);
            context.Document().SetTileEndX((uint)grid.ResolutionUnit());
            context.Document().SetTileEndY((uint)grid.Predictor());
            return true;
        }

        // Negative left or top throws here, while right and bottom are checked later. A false or
        // throwing exit can therefore leave image and tile-start values already changed by earlier
        // steps.
        if (left < 0 || top < 0)
        {
            throw new Jpeg2000CustomException(StringTable.DecodeString(2109619104));
        }

        if ((uint)left > layout.GetRight())
        {
            return false;
        }

        // A window starting before the layout is clamped to the layout edge, with start tile 0.
        if ((uint)left < layout.GetLeft())
        {
            context.Document().SetTileStartX(0u);
            image.SetLeft(layout.GetLeft());
        }
        else
        {
            // The start tile uses unsigned integer division. For example, with Width() 0 and
            // RowsPerStrip() 256, left 300 gives start column 1.
            context.Document().SetTileStartX((uint)(left - (int)grid.Width()) / grid.RowsPerStrip());
            image.SetLeft((uint)left);
        }

        if ((uint)top > layout.GetBottom())
        {
            return false;
        }

        if ((uint)top < layout.GetTop())
        {
            context.Document().SetTileStartY(0u);
            image.SetTop(layout.GetTop());
        }
        else
        {
            context.Document().SetTileStartY((uint)(top - (int)grid.Height()) / grid.StripCount());
            image.SetTop((uint)top);
        }

        if (right < 0 || bottom < 0)
        {
            throw new Jpeg2000CustomException(StringTable.DecodeString(2109619189));
        }

        if ((uint)right < layout.GetLeft())
        {
            return false;
        }

        if ((uint)right > layout.GetRight())
        {
            context.Document().SetTileEndX((uint)grid.ResolutionUnit());
            image.SetRight(layout.GetRight());
        }
        else
        {
            // The end tile rounds up. With the same grid, right 600 gives CeilDivide(600, 256) =
            // 3, so the columns run from 1 up to 3, exclusive.
            context.Document().SetTileEndX((uint)IntMath.CeilDivide(right - (int)grid.Width(), (int)grid.RowsPerStrip()));
            image.SetRight((uint)right);
        }

        if ((uint)bottom < layout.GetTop())
        {
            return false;
        }

        if ((uint)bottom > layout.GetBottom())
        {
            context.Document().SetTileEndY((uint)grid.Predictor());
            image.SetBottom(layout.GetBottom());
        }
        else
        {
            context.Document().SetTileEndY((uint)IntMath.CeilDivide(bottom - (int)grid.Height(), (int)grid.StripCount()));
            image.SetBottom((uint)bottom);
        }

        // The windowed flag is set only on this path, never for the all-zero window.
        context.Document().SetWindowed(true);

        ComponentInfo[] components = image.GetComponents();
        for (int i = 0; i < image.GetComponentCount(); i++)
        {
            // Each component's bounds are the image bounds divided, rounding up, by that
            // component's Dx or Dy. For example, left 0, right 300 and Dx 2 give x0 0 and x1 150.
            // Both ends are then scaled by the component's reduction through ShiftRoundUp before
            // subtracting, and a negative result returns false.
            components[i].SetX0((uint)IntMath.CeilDivide((int)image.GetLeft(), (int)components[i].GetDx()));
            components[i].SetY0((uint)IntMath.CeilDivide((int)image.GetTop(), (int)components[i].GetDy()));

            int x1 = IntMath.CeilDivide((int)image.GetRight(), (int)components[i].GetDx());
            int y1 = IntMath.CeilDivide((int)image.GetBottom(), (int)components[i].GetDy());

            int width = IntMath.ShiftRoundUp(x1, (int)components[i].GetReduction()) - IntMath.ShiftRoundUp((int)components[i].GetX0(), (int)components[i].GetReduction());
            if (width < 0)
            {
                return false;
            }

            components[i].SetWidth((uint)width);

            int height = IntMath.ShiftRoundUp(y1, (int)components[i].GetReduction()) - IntMath.ShiftRoundUp((int)components[i].GetY0(), (int)components[i].GetReduction());
            if (height < 0)
            {
                return false;
            }

            components[i].SetHeight((uint)height);
        }

        return true;
    }

    protected bool ReadMainHeader(CodestreamReader reader, RenderContext2 context, ref ChunkState image)
    {
        ByteReader.ValidateArguments(context, reader);
        context.SetLayout(new ChunkState());

        // The state must be zero, meaning no header has been read into this context yet; otherwise
        // an exception is thrown.
        if (context.Document().GetState() != 0u)
        {
            throw new Jpeg2000CustomException(StringTable.DecodeString(2109618978));
        }

        this.ReadCodestream(context, reader);
        this.ReadHeaderSegments(context, reader);

        // image receives a fresh copy of the layout that the header reading filled. ValidateHeader
        // then decides the result.
        image = new ChunkState();
        this.CopyState(context.Layout(), ref image);

        return this.ValidateHeader(context);
    }

    protected bool ReadCodestream(RenderContext2 context, CodestreamReader reader)
    {
        uint marker = 0u;
        ByteReader.ValidateArguments(context, reader);
        // MainHeader is set before the start marker and the first segment are read. TileHeader is
        // set only if the segment is read successfully.
        context.Document().SetState(StateMainHeader);

        CodecRegistry.Instance().ReadStartMarker(context, reader);

        byte[] buffer = context.Document().GetMarkerBuffer();
        uint offset = 0u;
        ByteReader.ReadBytes(reader, buffer, ref offset, 2u);
        ByteReader.ReadUInt32(context.Document().GetMarkerBuffer(), 0u, ref marker, 2u);

        if (!this.ReadMarkerSegment(context, reader, marker, 0u))
        {
            return false;
        }

        // The recorded data start is two bytes before the reader's current position.
        context.Settings().SetDataStart(reader.GetPosition() - 2L);
        context.Document().SetState(StateTileHeader);
        return true;
    }
}
