/*
 * Holds several imaging helpers: a width/height value type, a renderer that turns a shape record's
 * point lists into closed path figures and applies the selected brush and region to them, a reader
 * that decodes a pair record from a binary stream, a fixed-layout bitmap file header writer, and a
 * displacement resampler. The resampler reads each output pixel's offset from two byte channels of
 * a map image and converts it to Q15 fixed point. It fetches source tiles through ResampleRegion,
 * then either copies the nearest sample or blends four neighbours bilinearly. A static factory
 * picks a canvas handler by matching a settings object's format id.
 */
using System;
using System.IO;
using System.Linq;

/// <summary>
/// Mutable width/height pair with value equality. The constructor takes width from the cell's row
/// value and height from its column value, and ToDimensions puts width first and height second when
/// building a GridCell.
/// </summary>
internal sealed class ImageSize : ChangeNotifier3
{
    private int width;

    private int height;

    public ImageSize(GridCell position)
    {
        SetWidth(position.GetRow());
        SetHeight(position.GetColumn());
    }

    internal int GetWidth()
    {
        return width;
    }

    internal void SetWidth(int x)
    {
        width = x;
    }

    internal int GetHeight()
    {
        return height;
    }

    internal void SetHeight(int y)
    {
        height = y;
    }

    /// <summary>
    /// Compares the fields directly, so the argument must be non-null; Equals screens out null
    /// before calling it.
    /// </summary>
    protected bool SizeEquals(ImageSize position)
    {
        return width == position.width && height == position.height;
    }

    public override bool Equals(object o)
    {
        if (o == null)
        {
            return false;
        }

        if (ReferenceEquals(this, o))
        {
            return true;
        }

        // The runtime type must match exactly, so an object of any other type compares unequal
        // even if it exposes the same width and height.
        if (o.GetType() != GetType())
        {
            return false;
        }

        return SizeEquals((ImageSize)o);
    }

    public override int GetHashCode()
    {
        // Multiplication binds tighter than XOR: width 2 and height 3 give (2 * 397) ^ 3 = 794 ^ 3
        // = 793. Equal sizes give equal hashes, so this agrees with Equals. Both fields are
        // settable and feed the hash, so an instance used as a dictionary key must not be changed.
        return width * 397 ^ height;
    }

    internal override int GetKind() => 8;

    public override string ToString()
    {
        // The format string is looked up by numeric id on each call, with width as argument 0 and
        // height as argument 1.
        string format = ResourceStrings2.GetString(-923731381);
        return string.Format(format, width, height);
    }

    internal GridCell ToDimensions()
    {
        return new GridCell(GetWidth(), GetHeight());
    }
}

internal sealed class PathRenderer3 : RasterOperationRenderer
{
    /// <summary>
    /// Builds one path from the record. Each entry of the index list gives how many consecutive
    /// points from the segment list form one closed figure. The finished path is then filled with
    /// the context's selected brush and passed to its selected region, each only when it is set.
    /// </summary>
    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        int index;
        // The cast through object throws InvalidCastException when the record is not a ShapeData.
        ShapeData shape = (ShapeData)(object)record;
        int offset = 0;
        PathBuilder5 path = new PathBuilder5(context.GetSelectedFormat());
        var indices = shape.GetIndices();
        var segments = shape.GetSegments();
        // The figure count is capped by both the flag value and the length of the index list, so a
        // null index list yields zero figures even when the flag is positive.
        int polygonCount = Math.Min(shape.GetFlags15(), indices == null ? 0 : indices.Count());
        int segmentCount = segments == null ? 0 : segments.Count();
        for (int i = 0; i < polygonCount; i++)
        {
            // offset tracks how many points the earlier figures have already consumed.
            int count = indices[i];
            // Stops at the first count that is negative or needs more points than remain, keeping
            // the figures already added. Example: indices [3, 4] with 6 segments add one triangle
            // from points 0-2, then 4 > 6 - 3 ends the loop.
            if (count < 0 || count > segmentCount - offset)
            {
                break;
            }

            Offset2D[] points = new Offset2D[count];
            for (index = 0; index < count; index++)
            {
                points[index] = segments[offset + index].ToOffset();
            }

            path.AddLines(points);
            // Closing each figure joins its last point back to its first, so the figures stay
            // separate in the shared path.
            path.CloseFigure();
            offset += count;
        }

        // The path is built before either use, so the brush and the region get the same geometry.
        if (context.GetSelectedBrush() != null)
        {
            bridge.Embed(context.GetSelectedBrush(), path);
        }

        if (context.GetSelectedRegion() != null)
        {
            bridge.Bind(context.GetSelectedRegion(), path);
        }
    }
}

internal sealed class BinaryRecordReader6 : RecordReader11
{
    /// <summary>
    /// Wraps the incoming record in a PairRecord4, then reads two points followed by two unsigned
    /// 16-bit indices. This read order must match the stream layout, and a short stream makes the
    /// BinaryReader throw EndOfStreamException. Returns true whenever it does not throw.
    /// </summary>
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        PairRecord4 item = new PairRecord4(record);
        item.GetFlags5();
        // A new IntPairReader3 is created for each point, and the cast through object throws if
        // ReadEntity returns anything other than an IntegerPoint.
        item.SetFirstItem((IntegerPoint)(object)new IntPairReader3().ReadEntity(reader));
        item.SetSecondItem((IntegerPoint)(object)new IntPairReader3().ReadEntity(reader));
        item.SetFirstIndex(reader.ReadUInt16());
        item.SetSecondIndex(reader.ReadUInt16());
        // Assigning the ref parameter hands the wrapped record back to the caller in place of the
        // one passed in.
        record = item;
        return true;
    }
}

/// <summary>
/// Five header fields kept in memory and written in a fixed order. The constructor presets the
/// signature to 19778 and leaves the other fields at zero until they are set.
/// </summary>
internal sealed class BitmapFileHeader3
{
    private short signature;

    private int fileSize;

    private short reserved1;

    private short reserved2;

    private int dataOffset;

    internal BitmapFileHeader3()
    {
        SetSignature(19778);
    }

    internal short GetSignature()
    {
        return signature;
    }

    internal void SetSignature(short type)
    {
        signature = type;
    }

    internal int GetFileSize()
    {
        return fileSize;
    }

    internal void SetFileSize(int size)
    {
        fileSize = size;
    }

    internal short GetReserved1()
    {
        return reserved1;
    }

    internal void SetReserved1(short res)
    {
        reserved1 = res;
    }

    internal short GetReserved2()
    {
        return reserved2;
    }

    internal void SetReserved2(short res)
    {
        reserved2 = res;
    }

    internal int GetDataOffset()
    {
        return dataOffset;
    }

    internal void SetDataOffset(int i)
    {
        dataOffset = i;
    }

    /// <summary>
    /// BinaryWriter writes little-endian, so this emits exactly 14 bytes: 2 for the signature, 4
    /// for the file size, 2 and 2 for the reserved fields, and 4 for the data offset. Nothing here
    /// computes the file size or data offset, so callers must set them first.
    /// </summary>
    internal void WriteTo(BinaryWriter writer)
    {
        writer.Write(GetSignature());
        writer.Write(GetFileSize());
        writer.Write(GetReserved1());
        writer.Write(GetReserved2());
        writer.Write(GetDataOffset());
    }

    protected bool EqualsHeader(BitmapFileHeader3 other)
    {
        return GetSignature() == other.GetSignature()
            && GetFileSize() == other.GetFileSize()
            && GetReserved1() == other.GetReserved1()
            && GetReserved2() == other.GetReserved2()
            && GetDataOffset() == other.GetDataOffset();
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact runtime type match is required before the field comparison.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsHeader((BitmapFileHeader3)obj);
    }

    public override int GetHashCode()
    {
        // Folds the fields in declaration order, each round computing (hash ^ field) * 397. The
        // data offset is XORed in last, with no final multiply.
        int hash = (GetSignature().GetHashCode() * 397 ^ GetFileSize()) * 397;
        hash = (hash ^ GetReserved1().GetHashCode()) * 397;
        hash = (hash ^ GetReserved2().GetHashCode()) * 397;
        return hash ^ GetDataOffset();
    }
}

/// <summary>
/// Displaces pixels. For each output pixel it reads two bytes of a map pixel and turns them into
/// signed offsets of about plus or minus half of scaleX and scaleY. It then samples sourceImage at
/// the displaced position, fetching tiles through ResampleRegion (width argument 10) whenever the
/// sample moves into another tile.
/// </summary>
internal sealed class BilinearTransformer
{
    /// <summary>
    /// Per-pixel lookup for one axis, in the shape the renderers take as xmapInt/loadXindex and
    /// ymapInt/loadYindex. Positions holds the tile each output pixel falls in, and Offsets holds
    /// its element offset inside that tile.
    /// </summary>
    internal sealed class WeightTable
    {
        internal int[] Positions;

        internal int[] Offsets;

        public WeightTable(int numPixels, int baseOffset, int scanSize, int position, int limit, int limitStep, int index, int lastIndex)
        {
            // Both arrays get one extra slot so that the renderers' lookups at index i + 1, for
            // the right and lower neighbour, stay in range for the last pixel.
            Positions = new int[numPixels + 1];
            Offsets = new int[numPixels + 1];
            // When the walk starts in the last tile, that tile is limitStep elements shorter, so
            // it wraps sooner.
            if (index == lastIndex)
            {
                limit -= limitStep;
            }

            // position counts elements within the current tile; on reaching limit it restarts at 0
            // and the tile index advances. Example: numPixels 5, baseOffset 0, scanSize 10,
            // position 0, limit 2, limitStep 0, index 0 and lastIndex above 2 give Positions
            // 0,0,1,1,2 and Offsets 0,10,0,10,0.
            for (int i = 0; i < numPixels; i++)
            {
                Positions[i] = index;
                Offsets[i] = baseOffset + position * scanSize;
                position++;
                if (position == limit)
                {
                    position = 0;
                    index++;
                    if (index == lastIndex)
                    {
                        limit -= limitStep;
                    }
                }
            }

            // The extra slot repeats the last real entry. numPixels must be at least 1, or index
            // numPixels - 1 is out of range.
            Positions[numPixels] = Positions[numPixels - 1];
            Offsets[numPixels] = Offsets[numPixels - 1];
        }
    }

    /// <summary>
    /// The channel codes pick which byte of a map pixel drives the horizontal and vertical offset.
    /// Each code is multiplied by 8 to get the bit shift, so code 0 is the lowest byte.
    /// </summary>
    private NamedCode xChannel;

    private NamedCode yChannel;

    /// <summary>
    /// Tiles are pulled from sourceImage during rendering, while destinationImage is cloned in
    /// ResampleRegion to serve as the map image.
    /// </summary>
    private RasterImage3 sourceImage;

    private RasterImage3 destinationImage;

    private static bool useIndexed = false;

    /// <summary>
    /// Full displacement span per axis: a map byte of 0 or 255 moves the sample by roughly half
    /// this many pixels in either direction.
    /// </summary>
    private float scaleX;

    private float scaleY;

    /// <summary>
    /// Half the span, rounded up. Rendering starts this many pixels in, so the most negative offset
    /// still lands at index 0 or later. Example: scale 10 gives margin 5 and a minimum whole offset
    /// of -5.
    /// </summary>
    private int marginX;

    private int marginY;

    private WeightTable[] horizontalTables;

    private WeightTable[] verticalTables;

    public BilinearTransformer(RasterImage3 srcImg, RasterImage3 dstImg, NamedCode edgeMapX, NamedCode edgeMapY, float limitX, float limitY)
    {
        sourceImage = srcImg;
        destinationImage = dstImg;
        scaleX = limitX;
        scaleY = limitY;
        xChannel = edgeMapX;
        yChannel = edgeMapY;
        marginX = (int)Math.Ceiling(limitX / 2f);
        marginY = (int)Math.Ceiling(limitY / 2f);
        horizontalTables = new WeightTable[0];
        verticalTables = new WeightTable[0];
    }

    /// <summary>
    /// Clones a rectangle of src at (x, y) with size (width - x, width - y) and a full-size clone
    /// of destinationImage. It renders into the src clone, using the destinationImage clone as the
    /// map image, and returns the src clone converted by ToHexGrid. When src is null, a
    /// width-by-width image is created first.
    /// </summary>
    public int[] ResampleRegion(RasterImage3 src, int x, int y, int width)
    {
        if (src == null)
        {
            src = new RasterImage3(width, width);
        }

        RasterImage3 region = src.CloneRegion(new IntRectangle(x, y, width - x, width - y), src.GetHandle());
        RasterImage3 target = destinationImage.CloneRegion(new IntRectangle(0, 0, destinationImage.GetWidth(), destinationImage.GetHeight()), destinationImage.GetHandle());
        WeightTable horizontal = GetHorizontalTable(x);
        WeightTable vertical = GetVerticalTable(y);
        // useIndexed is a static flag initialised to false; when set, it selects nearest-sample
        // copying over the alpha blend. The blend branch also requires both tables to be non-null.
        if (useIndexed)
        {
            RenderIndexed(target, region, horizontal.Positions, horizontal.Offsets, vertical.Positions, vertical.Offsets);
        }
        else if (horizontal != null && vertical != null)
        {
            RenderAlphaBlend(target, region, horizontal.Positions, horizontal.Offsets, vertical.Positions, vertical.Offsets);
        }

        return PixelGridHelper.ToHexGrid(region);
    }

    public WeightTable GetHorizontalTable(int x)
    {
        return null;
    }

    public WeightTable GetVerticalTable(int y)
    {
        return null;
    }

    /// <summary>
    /// Bilinear displacement without alpha weighting: each ARGB channel of the four neighbours is
    /// interpolated on its own, horizontally along the top and bottom pairs and then vertically
    /// between them. It walks dest row by row and keeps srcIndex on the matching map pixel, adding
    /// srcSkip at each row end to cover a map wider than dest.
    /// </summary>
    public void RenderBilinear(RasterImage3 src, RasterImage3 dest, int[] xmapInt, int[] loadXindex, int[] ymapInt, int[] loadYindex)
    {
        int width = dest.GetWidth();
        int height = dest.GetHeight();
        int startX = marginX;
        int startY = marginY;
        int endX = startX + width;
        int endY = startY + height;
        // width is read from dest itself, so destSkip is zero and dest is filled contiguously.
        int destSkip = dest.GetWidth() - width;
        int srcSkip = src.GetWidth() - width;
        int xShift = xChannel.GetCode() * 8;
        int yShift = yChannel.GetCode() * 8;
        int destIndex = 0;
        int srcIndex = 0;
        // Q15 fixed point: factor maps a byte 0..255 to 0..scale, and bias subtracts the value at
        // 127.5 to centre the offset on zero. Example with scale 10: factor 1285 and bias -163838.
        // Byte 255 then gives 163837, whole part 4 with fraction 32765 (about +5), and byte 0
        // gives whole part -5 with fraction 2.
        int factorX = (int)(scaleX / 255d * 32768d + 0.5);
        int biasX = (int)(-127.5 * factorX - 0.5);
        int factorY = (int)(scaleY / 255d * 32768d + 0.5);
        int biasY = (int)(-127.5 * factorY - 0.5);
        int topLeft = 0;
        int bottomLeft = 0;
        int topRight = 0;
        int bottomRight = 0;
        // Starting one below the first map entry makes the tile coordinates differ from xmapInt[0]
        // and ymapInt[0], so a tile is fetched for the first pixel that maps there.
        int tileX = xmapInt[0] - 1;
        int tileY = ymapInt[0] - 1;
        int[] tile = null;
        for (int row = startY; row < endY; row++)
        {
            int column = startX;
            while (column < endX)
            {
                int srcContent = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex));
                int shiftX = factorX * ((srcContent >> xShift) & 0xFF) + biasX;
                int shiftY = factorY * ((srcContent >> yShift) & 0xFF) + biasY;
                // The arithmetic shift floors, so negative offsets round toward minus infinity and
                // the low 15 bits stay a non-negative fraction.
                int sampleX = column + (shiftX >> 15);
                int sampleY = row + (shiftY >> 15);
                // A new tile is fetched only when the sample crosses into a different tile column
                // or row, which avoids a ResampleRegion call per pixel.
                if (tileX != xmapInt[sampleX] || tileY != ymapInt[sampleY])
                {
                    tileX = xmapInt[sampleX];
                    tileY = ymapInt[sampleY];
                    tile = ResampleRegion(sourceImage, tileX, tileY, 10);
                }

                if (tile != null)
                {
                    topLeft = tile[loadXindex[sampleX] + loadYindex[sampleY]];
                }

                // The right and lower neighbours are read only when sampleX + 1 and sampleY + 1
                // are inside the maps. Otherwise topRight, bottomLeft and bottomRight keep the
                // previous pixel's values, or zero at the start.
                if (xmapInt.Length > sampleX + 1 && ymapInt.Length > sampleY + 1)
                {
                    int nextX = xmapInt[sampleX + 1];
                    int nextY = ymapInt[sampleY + 1];
                    // There are four cases, depending on which neighbours lie outside the current
                    // tile: none, only the right one, only the lower one, or both, which needs
                    // three fetches. In each case tile, tileX and tileY end up describing the last
                    // tile fetched, which the next pixel compares against.
                    if (tileY == nextY)
                    {
                        if (tileX == nextX)
                        {
                            if (tile != null)
                            {
                                topRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY]];
                                bottomLeft = tile[loadXindex[sampleX] + loadYindex[sampleY + 1]];
                                bottomRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY + 1]];
                            }
                        }
                        else
                        {
                            if (tile != null)
                            {
                                bottomLeft = tile[loadXindex[sampleX] + loadYindex[sampleY + 1]];
                            }

                            tile = ResampleRegion(sourceImage, nextX, tileY, 10);
                            topRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY]];
                            bottomRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY + 1]];
                            tileX = nextX;
                        }
                    }
                    else if (tileX == nextX)
                    {
                        if (tile != null)
                        {
                            topRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY]];
                        }

                        tile = ResampleRegion(sourceImage, tileX, nextY, 10);
                        bottomLeft = tile[loadXindex[sampleX] + loadYindex[sampleY + 1]];
                        bottomRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY + 1]];
                        tileY = nextY;
                    }
                    else
                    {
                        tile = ResampleRegion(sourceImage, tileX, nextY, 10);
                        bottomLeft = tile[loadXindex[sampleX] + loadYindex[sampleY + 1]];
                        tile = ResampleRegion(sourceImage, nextX, nextY, 10);
                        bottomRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY + 1]];
                        tile = ResampleRegion(sourceImage, nextX, tileY, 10);
                        topRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY]];
                        tileX = nextX;
                    }
                }

                // The low 15 bits of each offset are the weight toward the right and lower
                // neighbours, from 0 to 32767.
                int fracX = shiftX & 0x7FFF;
                int fracY = shiftY & 0x7FFF;
                // (p >> 16) & 0xFF00 takes the alpha byte scaled by 256; the later blocks use >>
                // 8, no shift and << 8 for red, green and blue. Each horizontal step adds ((high -
                // low) * fracX + 16384) >> 15, which stays below 2^31 since at most 65280 * 32767
                // + 16384. Example: alpha 100 and 200 at fracX 16384 give 25600 + 12800 = 38400,
                // that is 150 * 256.
                int low = (topLeft >> 16) & 0xFF00;
                int high = (topRight >> 16) & 0xFF00;
                int upper = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                low = (bottomLeft >> 16) & 0xFF00;
                high = (bottomRight >> 16) & 0xFF00;
                int lower = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                // upper << 15 puts the 8.8 value at bit 23. The vertical step adds (lower - upper)
                // * fracY, 4194304 (half of bit 23) rounds, and mask 0x7F800000 keeps the 8-bit
                // result at bits 23-30. Shifting left by 1 places it in the alpha byte; the later
                // right shifts by 7, 15 and 23 place red, green and blue.
                int pixel = ((upper << 15) + (lower - upper) * fracY + 4194304 & 0x7F800000) << 1;
                low = (topLeft >> 8) & 0xFF00;
                high = (topRight >> 8) & 0xFF00;
                upper = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                low = (bottomLeft >> 8) & 0xFF00;
                high = (bottomRight >> 8) & 0xFF00;
                lower = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                pixel |= ((upper << 15) + (lower - upper) * fracY + 4194304 & 0x7F800000) >> 7;
                low = topLeft & 0xFF00;
                high = topRight & 0xFF00;
                upper = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                low = bottomLeft & 0xFF00;
                high = bottomRight & 0xFF00;
                lower = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                pixel |= ((upper << 15) + (lower - upper) * fracY + 4194304 & 0x7F800000) >> 15;
                low = (topLeft << 8) & 0xFF00;
                high = (topRight << 8) & 0xFF00;
                upper = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                low = (bottomLeft << 8) & 0xFF00;
                high = (bottomRight << 8) & 0xFF00;
                lower = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                pixel |= ((upper << 15) + (lower - upper) * fracY + 4194304 & 0x7F800000) >> 23;
                // destIndex and srcIndex advance together, keeping the map pixel aligned with the
                // output pixel.
                PixelGridHelper.SetPixel(ref dest, destIndex, Color2.FromArgb(pixel));
                column++;
                destIndex++;
                srcIndex++;
            }

            destIndex += destSkip;
            srcIndex += srcSkip;
        }
    }

    /// <summary>
    /// Same walk, offsets and tile fetching as RenderBilinear, but each sample's colour channels
    /// are premultiplied by that sample's own alpha before interpolation, so a fully transparent
    /// neighbour adds no colour. The alpha byte itself is interpolated as in RenderBilinear.
    /// </summary>
    public void RenderAlphaBlend(RasterImage3 src, RasterImage3 dest, int[] xmapInt, int[] loadXindex, int[] ymapInt, int[] loadYindex)
    {
        int width = dest.GetWidth();
        int height = dest.GetHeight();
        int startX = marginX;
        int startY = marginY;
        int endX = startX + width;
        int endY = startY + height;
        int destSkip = dest.GetWidth() - width;
        int srcSkip = src.GetWidth() - width;
        int xShift = xChannel.GetCode() * 8;
        int yShift = yChannel.GetCode() * 8;
        int destIndex = 0;
        int srcIndex = 0;
        int factorX = (int)(scaleX / 255d * 32768d + 0.5);
        int biasX = (int)(-127.5 * factorX - 0.5);
        int factorY = (int)(scaleY / 255d * 32768d + 0.5);
        int biasY = (int)(-127.5 * factorY - 0.5);
        int topLeft = 0;
        int bottomLeft = 0;
        int topRight = 0;
        int bottomRight = 0;
        // 65793 is 0x10101, and (a * 65793 + 128) >> 8 maps alpha 0..255 to 0..65536, with 255
        // giving exactly 65536.
        int alphaScale = 65793;
        int tileX = xmapInt[0] - 1;
        int tileY = ymapInt[0] - 1;
        int[] tile = null;
        for (int row = startY; row < endY; row++)
        {
            int column = startX;
            while (column < endX)
            {
                int srcContent = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex));
                int shiftX = factorX * ((srcContent >> xShift) & 0xFF) + biasX;
                int shiftY = factorY * ((srcContent >> yShift) & 0xFF) + biasY;
                int sampleX = column + (shiftX >> 15);
                int sampleY = row + (shiftY >> 15);
                if (tileX != xmapInt[sampleX] || tileY != ymapInt[sampleY])
                {
                    tileX = xmapInt[sampleX];
                    tileY = ymapInt[sampleY];
                    tile = ResampleRegion(sourceImage, tileX, tileY, 10);
                }

                if (tile != null)
                {
                    topLeft = tile[loadXindex[sampleX] + loadYindex[sampleY]];
                }

                if (xmapInt.Length > sampleX + 1 && ymapInt.Length > sampleY + 1)
                {
                    int nextX = xmapInt[sampleX + 1];
                    int nextY = ymapInt[sampleY + 1];
                    if (tileY == nextY)
                    {
                        if (tileX == nextX)
                        {
                            if (tile != null)
                            {
                                topRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY]];
                                bottomLeft = tile[loadXindex[sampleX] + loadYindex[sampleY + 1]];
                                bottomRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY + 1]];
                            }
                        }
                        else
                        {
                            if (tile != null)
                            {
                                bottomLeft = tile[loadXindex[sampleX] + loadYindex[sampleY + 1]];
                            }

                            tile = ResampleRegion(sourceImage, nextX, tileY, 10);
                            topRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY]];
                            bottomRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY + 1]];
                            tileX = nextX;
                        }
                    }
                    else if (tileX == nextX)
                    {
                        if (tile != null)
                        {
                            topRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY]];
                        }

                        tile = ResampleRegion(sourceImage, tileX, nextY, 10);
                        bottomLeft = tile[loadXindex[sampleX] + loadYindex[sampleY + 1]];
                        bottomRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY + 1]];
                        tileY = nextY;
                    }
                    else
                    {
                        tile = ResampleRegion(sourceImage, tileX, nextY, 10);
                        bottomLeft = tile[loadXindex[sampleX] + loadYindex[sampleY + 1]];
                        tile = ResampleRegion(sourceImage, nextX, nextY, 10);
                        bottomRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY + 1]];
                        tile = ResampleRegion(sourceImage, nextX, tileY, 10);
                        topRight = tile[loadXindex[sampleX + 1] + loadYindex[sampleY]];
                        tileX = nextX;
                    }
                }

                int fracX = shiftX & 0x7FFF;
                int fracY = shiftY & 0x7FFF;
                int low = (topLeft >> 16) & 0xFF00;
                int high = (topRight >> 16) & 0xFF00;
                int upper = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                int alphaTopLeft = ((low >> 8) * alphaScale + 128) >> 8;
                int alphaTopRight = ((high >> 8) * alphaScale + 128) >> 8;
                low = (bottomLeft >> 16) & 0xFF00;
                high = (bottomRight >> 16) & 0xFF00;
                int lower = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                int alphaBottomLeft = ((low >> 8) * alphaScale + 128) >> 8;
                int alphaBottomRight = ((high >> 8) * alphaScale + 128) >> 8;
                int pixel = ((upper << 15) + (lower - upper) * fracY + 4194304 & 0x7F800000) << 1;
                // Premultiplied channel in 8.8 form, computed as (c * scaledAlpha + 128) >> 8.
                // Example: red 200 with alpha 128 gives scaledAlpha 32897 and result 25701, about
                // 100.4 * 256; red 255 at alpha 255 gives 65280, that is 255 * 256.
                low = ((topLeft >> 16) & 0xFF) * alphaTopLeft + 128 >> 8;
                high = ((topRight >> 16) & 0xFF) * alphaTopRight + 128 >> 8;
                upper = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                low = ((bottomLeft >> 16) & 0xFF) * alphaBottomLeft + 128 >> 8;
                high = ((bottomRight >> 16) & 0xFF) * alphaBottomRight + 128 >> 8;
                lower = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                pixel |= ((upper << 15) + (lower - upper) * fracY + 4194304 & 0x7F800000) >> 7;
                low = ((topLeft >> 8) & 0xFF) * alphaTopLeft + 128 >> 8;
                high = ((topRight >> 8) & 0xFF) * alphaTopRight + 128 >> 8;
                upper = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                low = ((bottomLeft >> 8) & 0xFF) * alphaBottomLeft + 128 >> 8;
                high = ((bottomRight >> 8) & 0xFF) * alphaBottomRight + 128 >> 8;
                lower = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                pixel |= ((upper << 15) + (lower - upper) * fracY + 4194304 & 0x7F800000) >> 15;
                low = (topLeft & 0xFF) * alphaTopLeft + 128 >> 8;
                high = (topRight & 0xFF) * alphaTopRight + 128 >> 8;
                upper = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                low = (bottomLeft & 0xFF) * alphaBottomLeft + 128 >> 8;
                high = (bottomRight & 0xFF) * alphaBottomRight + 128 >> 8;
                lower = low + ((high - low) * fracX + 16384 >> 15) & 0xFFFF;
                pixel |= ((upper << 15) + (lower - upper) * fracY + 4194304 & 0x7F800000) >> 23;
                PixelGridHelper.SetPixel(ref dest, destIndex, Color2.FromArgb(pixel));
                column++;
                destIndex++;
                srcIndex++;
            }

            destIndex += destSkip;
            srcIndex += srcSkip;
        }
    }

    /// <summary>
    /// Nearest-sample variant: the map offset selects one source element, which is copied
    /// unchanged, with no neighbour reads or interpolation.
    /// </summary>
    public void RenderIndexed(RasterImage3 src, RasterImage3 dest, int[] xmapInt, int[] loadXindex, int[] ymapInt, int[] loadYindex)
    {
        int width = dest.GetWidth();
        int height = dest.GetHeight();
        int startX = marginX;
        int startY = marginY;
        int endX = startX + width;
        int endY = startY + height;
        int destWidth = dest.GetWidth();
        // Here srcSkip is derived from destinationImage's width rather than from src.
        int targetWidth = destinationImage.GetWidth();
        int destSkip = destWidth - width;
        int srcSkip = targetWidth - width;
        int xShift = xChannel.GetCode() * 8;
        int yShift = yChannel.GetCode() * 8;
        int factorX = (int)(scaleX / 255d * 32768d + 0.5);
        int factorY = (int)(scaleY / 255d * 32768d + 0.5);
        // Adding 16384 (0.5 in Q15) before the floor shift rounds each offset to the nearest whole
        // pixel. Example with scale 10: byte 255 gives 163837 + 16384 = 180221, which shifts to 5.
        int biasX = (int)(-127.5 * factorX - 0.5) + 16384;
        int biasY = (int)(-127.5 * factorY - 0.5) + 16384;
        int destIndex = 0;
        int srcIndex = 0;
        int row = startY;
        int tileX = xmapInt[0] - 1;
        int tileY = ymapInt[0] - 1;
        int[] tile = null;
        while (row < endY)
        {
            for (int column = startX; column < endX; column++)
            {
                int srcContent = PixelGridHelper.ToHexValue(PixelGridHelper.GetPixel(src, srcIndex));
                int shiftX = factorX * ((srcContent >> xShift) & 0xFF) + biasX;
                int shiftY = factorY * ((srcContent >> yShift) & 0xFF) + biasY;
                int sampleX = column + (shiftX >> 15);
                int sampleY = row + (shiftY >> 15);
                if (tileX != xmapInt[sampleX] || tileY != ymapInt[sampleY])
                {
                    tileX = xmapInt[sampleX];
                    tileY = ymapInt[sampleY];
                    tile = ResampleRegion(sourceImage, tileX, tileY, 10);
                }

                // When no tile has been fetched, the output pixel is left as it was.
                if (tile != null)
                {
                    PixelGridHelper.SetPixel(ref dest, destIndex, Color2.FromArgb(tile[loadXindex[sampleX] + loadYindex[sampleY]]));
                }

                destIndex++;
                srcIndex++;
            }

            destIndex += destSkip;
            srcIndex += srcSkip;
            row++;
        }
    }
}

/// <summary>
/// Canvas handlers are created once and held in a static array; each subclass reports a format id
/// and builds a canvas.
/// </summary>
internal abstract class HandlerFactory5
{
    private static HandlerFactory5[] handlers = new HandlerFactory5[]
    {
        new UnsupportedHandler(),
        new PlanarImageReader(),
        new TextureColorMapper(),
        new RgbImageFactory(),
        new DefaultCanvasHandler()
    };

    internal abstract int GetFormatId();

    protected abstract Canvas2 CreateCanvas(PltPlotSettings settings, SegmentBuffer data);

    internal static bool TryCreate(PltPlotSettings region, SegmentBuffer gdiGraphicsData, out Canvas2 g)
    {
        g = null;
        if (region == null)
        {
            return false;
        }

        // Every handler is checked in array order without stopping at a match, so when several
        // share an id the last one's result is kept, even a null one. Returns false for a null
        // region, no matching id or a null canvas.
        foreach (HandlerFactory5 handler in handlers)
        {
            if (handler.GetFormatId() == region.GetFormatId())
            {
                g = handler.CreateCanvas(region, gdiGraphicsData);
            }
        }

        return g != null;
    }
}
