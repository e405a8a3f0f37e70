/// <summary>
/// Holds the geometry of a tiled, multi-band image described by a SectionDecoder and answers size
/// and position queries for the tile selected by TileColumn and TileRow. The constructor takes
/// extents, offsets, grid origin and tile size from the decoder and derives the tile grid.
/// TileColumn, TileRow, bandPrecisions, bandOriginsX and blocks are not set by the constructor, and
/// methods that take a tileIndex require it to equal GetTileIndex(). Most size methods scale a
/// start and an end coordinate down by a power of two, rounding up, and subtract them.
/// ComputeBlockLayout walks a RangeInfo tree and stores block sizes, block counts and a descriptor
/// index in it.
/// </summary>
internal abstract class TileGridBase : IIndexedMutable, IIndexedExtended, IIndexed
{
    protected internal FormatSet2 context;

    protected internal bool[] isShared;

    protected internal int[] bandOffsets;

    protected internal TableHolder[] bandDescriptors;

    private static readonly string[][] defaultLabels;

    protected internal int[] bandPrecisions;

    protected internal int BandCount;

    protected internal int LayerCount;

    protected internal RangeInfo[] blocks;

    protected internal int ExtentX;

    protected internal int ExtentY;

    protected internal int OffsetX;

    protected internal int OffsetY;

    protected internal int GridOriginX;

    protected internal int GridOriginY;

    protected internal int[] bandExtentsX;

    protected internal int[] bandExtentsY;

    protected internal int[] bandOriginsX;

    protected internal int[] bandOriginsY;

    protected internal int TileWidth;

    protected internal int TileHeight;

    protected internal int TilesAcross;

    protected internal int TilesDown;

    protected internal int TileCount;

    protected internal int TileColumn;

    protected internal int TileRow;

    protected internal SectionDecoder source;

    protected internal int Precision;

    protected internal int ByteSize;

    protected internal float Ratio;

    protected internal float BitRate;

    public abstract void Prepare(int tileIndex, int band);

    public abstract void Apply();

    public abstract ReplaceInfo Replace(int band, int column, int row, RangeInfo range, int width, int height, ReplaceInfo target);

    protected internal TileGridBase(SectionDecoder decoder, FormatSet2 format)
    {
        context = format;
        source = decoder;
        BandCount = decoder.GetSymbolCount();
        bandExtentsX = new int[BandCount];
        bandExtentsY = new int[BandCount];
        bandOriginsX = new int[BandCount];
        bandOriginsY = new int[BandCount];
        ExtentX = decoder.GetVisibleWidth();
        ExtentY = decoder.GetVisibleHeight();
        OffsetX = decoder.GetOffsetX();
        OffsetY = decoder.GetOffsetY();
        // The origin point from FillBounds is the same one that GetGridWidth and GetGridHeight
        // query again later.
        GridPoint2 origin = decoder.FillBounds(null);
        GridOriginX = origin.X;
        GridOriginY = origin.Y;
        TileWidth = decoder.GetSourceWidth();
        TileHeight = decoder.GetSourceHeight();
        // Ceiling division of the covered span by the tile size: OffsetX 0, ExtentX 1000,
        // GridOriginX 0 and TileWidth 256 give (1000 + 255) / 256 = 4 tiles across. A zero tile
        // size throws DivideByZeroException.
        TilesAcross = (OffsetX + ExtentX - GridOriginX + TileWidth - 1) / TileWidth;
        TilesDown = (OffsetY + ExtentY - GridOriginY + TileHeight - 1) / TileHeight;
        TileCount = TilesAcross * TilesDown;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetFirst()
    {
        return source.GetFirstFlag();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetLast()
    {
        return source.GetSecondFlag();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetBandCount()
    {
        return BandCount;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetTileIndex()
    {
        // Row-major: column 2 of row 1 with 4 tiles across is index 6.
        return TileRow * TilesAcross + TileColumn;
    }

    public static string[][] GetDefaultLabels()
    {
        return defaultLabels;
    }

    public virtual int GetLayerCount()
    {
        return LayerCount;
    }

    public virtual float GetRatio()
    {
        return Ratio;
    }

    public virtual float GetBitRate()
    {
        // Bits per packet per frame, cached in BitRate: 1000 bytes, 100 packets and 10 frames give
        // 8000 / 100 / 10 = 8. The arithmetic is float, so a zero count yields infinity or NaN
        // instead of throwing.
        BitRate = ByteSize * 8f / source.GetPacketCount() / source.GetFrameCount();
        return BitRate;
    }

    public virtual int GetPrecision()
    {
        return Precision;
    }

    public virtual int GetByteSize()
    {
        return ByteSize;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetGridWidth()
    {
        return source.FillBounds(null).X;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetGridHeight()
    {
        return source.FillBounds(null).Y;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetTileWidth()
    {
        return source.GetSourceWidth();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetTileHeight()
    {
        return source.GetSourceHeight();
    }

    public int GetResolutionWidth(int band)
    {
        // The same source value divides x coordinates in GetBandColumns, GetBandColumnsForLayer
        // and GetSampleWidth; GetResolutionHeight plays that role vertically.
        return source.GetSlotIndex(band);
    }

    public virtual int GetResolutionHeight(int band)
    {
        return source.GetSlotOffset(band);
    }

    public virtual int GetColumnsAtLevel(int level)
    {
        // The level limit comes from afus.bbqw for the current tile; a higher level throws instead
        // of giving a negative shift.
        int levels = context.afus.bbqw(GetTileIndex());
        if (level > levels)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076506705) + TileColumn.ToString() + StringTable2.Lookup(-2076896511) + TileRow.ToString());
        }

        int shift = levels - level;
        // The first tile column starts at the image offset and later ones at their grid boundary;
        // the last column ends at OffsetX + ExtentX instead of its tile boundary.
        int start = TileColumn == 0 ? OffsetX : GridOriginX + TileColumn * TileWidth;
        // Both edges are divided by 2^shift, rounding up, and subtracted: a tile from 256 to 512
        // at shift 2 gives 128 - 64 = 64 columns.
        return ((TileColumn < TilesAcross - 1 ? GridOriginX + (TileColumn + 1) * TileWidth : OffsetX + ExtentX) + (1 << shift) - 1) / (1 << shift) - (start + (1 << shift) - 1) / (1 << shift);
    }

    public virtual int GetRowsAtLevel(int level)
    {
        int levels = context.afus.bbqw(GetTileIndex());
        if (level > levels)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076506705) + TileColumn.ToString() + StringTable2.Lookup(-2076896511) + TileRow.ToString());
        }

        int shift = levels - level;
        // Same computation as GetColumnsAtLevel, on the vertical axis.
        int start = TileRow == 0 ? OffsetY : GridOriginY + TileRow * TileHeight;
        return ((TileRow < TilesDown - 1 ? GridOriginY + (TileRow + 1) * TileHeight : OffsetY + ExtentY) + (1 << shift) - 1) / (1 << shift) - (start + (1 << shift) - 1) / (1 << shift);
    }

    public virtual int GetWidthAtLevel(int level)
    {
        // Unlike the per-tile methods, the limit here comes from the image-wide bbqu().
        int levels = context.afus.bbqu();
        if (level > levels)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076507114));
        }

        int shift = levels - level;
        // OffsetX 3, ExtentX 10 and shift 1 give (13 + 1) / 2 - (3 + 1) / 2 = 7 - 2 = 5.
        return (OffsetX + ExtentX + (1 << shift) - 1) / (1 << shift) - (OffsetX + (1 << shift) - 1) / (1 << shift);
    }

    public virtual int GetHeightAtLevel(int level)
    {
        int levels = context.afus.bbqu();
        if (level > levels)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076507114));
        }

        int shift = levels - level;
        return (OffsetY + ExtentY + (1 << shift) - 1) / (1 << shift) - (OffsetY + (1 << shift) - 1) / (1 << shift);
    }

    public virtual int GetOriginXAtLevel(int level)
    {
        int levels = context.afus.bbqu();
        if (level > levels)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076507114));
        }

        int shift = levels - level;
        return (OffsetX + (1 << shift) - 1) / (1 << shift);
    }

    public virtual int GetOriginYAtLevel(int level)
    {
        int levels = context.afus.bbqu();
        if (level > levels)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076507114));
        }

        int shift = levels - level;
        return (OffsetY + (1 << shift) - 1) / (1 << shift);
    }

    public int GetBandColumnsForLayer(int tileIndex, int band, int level)
    {
        int current = GetTileIndex();
        // Only the current tile is answered; any other index throws.
        if (tileIndex != current)
        {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076507014));
        }

        // Requires bandPrecisions to be assigned, since the constructor leaves it null. The tile
        // end is divided by the band divisor and then by 2^shift, rounding up each time, and the
        // band origin at that scale is subtracted.
        int shift = bandPrecisions[band] - level;
        return (((TileColumn < TilesAcross - 1 ? GridOriginX + (TileColumn + 1) * TileWidth : OffsetX + ExtentX) + source.GetSlotIndex(band) - 1) / source.GetSlotIndex(band) + (1 << shift) - 1) / (1 << shift) - (bandOriginsX[band] + (1 << shift) - 1) / (1 << shift);
    }

    public int GetBandRowsForLayer(int tileIndex, int band, int level)
    {
        int current = GetTileIndex();
        if (tileIndex != current)
        {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076507014));
        }

        int shift = bandPrecisions[band] - level;
        return (((TileRow < TilesDown - 1 ? GridOriginY + (TileRow + 1) * TileHeight : OffsetY + ExtentY) + source.GetSlotOffset(band) - 1) / source.GetSlotOffset(band) + (1 << shift) - 1) / (1 << shift) - (bandOriginsY[band] + (1 << shift) - 1) / (1 << shift);
    }

    public int GetBandColumns(int band, int level)
    {
        // Whole-image band width: OffsetX 0, ExtentX 1001, divisor 2 and shift 1 give an end of
        // ceil(1001/2) = 501, then ceil(501/2) = 251, minus a start of 0, so 251.
        int shift = context.afus.bbqu(band) - level;
        int start = (OffsetX + source.GetSlotIndex(band) - 1) / source.GetSlotIndex(band);
        return ((OffsetX + ExtentX + source.GetSlotIndex(band) - 1) / source.GetSlotIndex(band) + (1 << shift) - 1) / (1 << shift) - (start + (1 << shift) - 1) / (1 << shift);
    }

    public int GetBandRows(int band, int level)
    {
        int shift = context.afus.bbqu(band) - level;
        int start = (OffsetY + source.GetSlotOffset(band) - 1) / source.GetSlotOffset(band);
        return ((OffsetY + ExtentY + source.GetSlotOffset(band) - 1) / source.GetSlotOffset(band) + (1 << shift) - 1) / (1 << shift) - (start + (1 << shift) - 1) / (1 << shift);
    }

    public GridPoint2 FillTileIndex(GridPoint2 point)
    {
        // A supplied point is filled and returned so callers can reuse one instance; null gets a
        // new point.
        if (point != null)
        {
            point.X = TileColumn;
            point.Y = TileRow;
            return point;
        }

        return new GridPoint2(TileColumn, TileRow);
    }

    public int GetSampleWidth(int band, int level)
    {
        int shift = bandPrecisions[band] - level;
        // A level above the band's precision would make the shift negative, so it throws.
        if (shift < 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076506705) + TileColumn.ToString() + StringTable2.Lookup(-2076896511) + TileRow.ToString());
        }

        // The tile's left edge, but not less than OffsetX, is divided by the band divisor and then
        // by 2^shift, rounding up each time: edge 512, divisor 2 and shift 1 give 256 and then
        // 128.
        return (int)System.Math.Ceiling((double)(int)System.Math.Ceiling((double)System.Math.Max(GridOriginX + TileColumn * TileWidth, OffsetX) / (double)GetResolutionWidth(band)) / (double)(1 << shift));
    }

    public int GetSampleHeight(int band, int level)
    {
        int shift = bandPrecisions[band] - level;
        if (shift < 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076506705) + TileColumn.ToString() + StringTable2.Lookup(-2076896511) + TileRow.ToString());
        }

        return (int)System.Math.Ceiling((double)(int)System.Math.Ceiling((double)System.Math.Max(GridOriginY + TileRow * TileHeight, OffsetY) / (double)GetResolutionHeight(band)) / (double)(1 << shift));
    }

    public GridPoint2 FillTileCount(GridPoint2 point)
    {
        if (point != null)
        {
            point.X = TilesAcross;
            point.Y = TilesDown;
            return point;
        }

        return new GridPoint2(TilesAcross, TilesDown);
    }

    public int GetTileTotal()
    {
        return TilesAcross * TilesDown;
    }

    public RangeInfo GetValue(int tileIndex, int band)
    {
        // Blocks are held only for the current tile, and band must lie in 0..BandCount-1.
        if (tileIndex != GetTileIndex())
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076506967));
        }

        if (band < 0 || band >= BandCount)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076506907));
        }

        return blocks[band];
    }

    public static TileGridBase Create(IBinaryStream stream, SectionDecoder decoder, ConfigStore config, FormatSet2 format, bool flag, DecoderContext decoderContext)
    {
        // config.bsam receives 'B' and the default labels before the jcm instance is built from
        // the same inputs.
        config.bsam('B', ConfigStore.bsaq(GetDefaultLabels()));
        return new jcm(decoder, stream, format, config, flag, decoderContext);
    }

    public int GetLeadingBits(int tileIndex, int band, int level)
    {
        return context.Shadow.baer(tileIndex, band, level);
    }

    public int GetGuardBits(int tileIndex, int band, int level)
    {
        return context.Shadow.baes(tileIndex, band, level);
    }

    protected internal virtual void ComputeBlockLayout(int band, RangeInfo range)
    {
        int position;
        int tileIndex = GetTileIndex();
        int leadingBits, guardBits, widthBits, heightBits, originX, originY;
        int level = range.equy;
        int blockWidth = context.Border.bsgd((byte)3, tileIndex, band);
        int blockHeight = context.Border.bsge((byte)3, tileIndex, band);
        // When equv is false, this range itself is filled in; otherwise its four children from
        // cpgj to cpgm are processed in that order.
        if (!range.equv)
        {
            if (source.GetInterleaveFlag())
            {
                leadingBits = MathUtil2.fbdj(this.GetLeadingBits(tileIndex, band, level));
                guardBits = MathUtil2.fbdj(GetGuardBits(tileIndex, band, level));
                widthBits = MathUtil2.fbdj(blockWidth);
                heightBits = MathUtil2.fbdj(blockHeight);
                if (range.equy == 0)
                {
                    // At level 0 the block size is 2 raised to the smaller of the block exponent
                    // and the GetLeadingBits limit, and vertically the same with GetGuardBits.
                    range.eqvi = widthBits < leadingBits ? 1 << widthBits : 1 << leadingBits;
                    range.eqvj = heightBits < guardBits ? 1 << heightBits : 1 << guardBits;
                }
                else
                {
                    // At other levels each limit drops by one; shift binds looser than minus, so
                    // widthBits 6 and leadingBits 5 give 1 << 4 = 16.
                    range.eqvi = widthBits < leadingBits - 1 ? 1 << widthBits : 1 << leadingBits - 1;
                    range.eqvj = heightBits < guardBits - 1 ? 1 << heightBits : 1 << guardBits - 1;
                }
            }
            else
            {
                range.eqvi = blockWidth;
                range.eqvj = blockHeight;
            }

            if (range.equz == null)
            {
                range.equz = new GridPoint2();
            }

            // A range with zero width or height has no blocks.
            if (range.eqvg == 0 || range.eqvh == 0)
            {
                range.equz.X = 0;
                range.equz.Y = 0;
            }
            else
            {
                int first = GetFirst();
                int last = GetLast();
                originX = first;
                originY = last;
                // eqvb picks the origin parts to zero: 0 keeps both, 1 clears X, 2 clears Y, 3
                // clears both, and any other value throws.
                switch (range.eqvb)
                {
                    case 1:
                        originX = 0;
                        break;
                    case 2:
                        originY = 0;
                        break;
                    case 3:
                        originX = 0;
                        originY = 0;
                        break;
                    default:
                        throw new System.InvalidOperationException(StringTable2.Lookup(-2076506310));
                    case 0:
                        break;
                }

                // Rejecting positions before the origin keeps the integer divisions below on
                // non-negative values.
                if (range.eqvc - originX < 0 || range.eqvd - originY < 0)
                {
                    throw new System.ArgumentException(StringTable2.Lookup(-2076506330));
                }

                position = range.eqvc - originX + range.eqvi;
                // Counts blocks touched by a span of eqvg starting at eqvc - originX; adding eqvi
                // moves both ends by one block without changing the count. With eqvc 10, origin 0,
                // eqvi 8 and eqvg 20, position is 18 and the count is 37/8 - (18/8 - 1) = 4 - 1 =
                // 3.
                range.equz.X = (position + range.eqvg - 1) / range.eqvi - (position / range.eqvi - 1);
                position = range.eqvd - originY + range.eqvj;
                range.equz.Y = (position + range.eqvh - 1) / range.eqvj - (position / range.eqvj - 1);
            }

            if (isShared[band])
            {
                // A shared band uses descriptor entry [0][0], reduced by how far equx lies below
                // the band precision, instead of the entry for this level.
                range.cpgh = bandOffsets[band] + (bandDescriptors[band].cjbs[0][0] - (bandPrecisions[band] - range.equx)) - 1;
                return;
            }

            // Otherwise entry [equy][eqvb] is added to the band offset; both forms subtract one.
            range.cpgh = bandOffsets[band] + bandDescriptors[band].cjbs[range.equy][range.eqvb] - 1;
            return;
        }

        ComputeBlockLayout(band, (RangeInfo)range.cpgj());
        ComputeBlockLayout(band, (RangeInfo)range.cpgk());
        ComputeBlockLayout(band, (RangeInfo)range.cpgl());
        ComputeBlockLayout(band, (RangeInfo)range.cpgm());
    }
}
