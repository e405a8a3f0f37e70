/*
 * Warps tile imagery through a displacement map, where two chosen bytes of each map pixel move
 * every output pixel's sample point sideways and up or down by up to about half of scaleX/scaleY
 * pixels. RenderSpan clones a region of a tile bitmap and the whole map, then runs WarpNearest
 * (rounded offsets) or WarpBlended (bilinear, alpha-weighted); WarpBilinear is the unweighted
 * bilinear form. Each warp method finds source pixels through per-column and per-row WarpSpan
 * tables, which give a tile index and an offset into that tile's pixel array. The warp methods
 * fetch those tiles by calling back into RenderSpan with size 10. The channel codes, scales and
 * margins set in the constructor are shared by all three warp methods.
 */
using System;
using System.Drawing;

[Configuration(FormatKind.Binary)]
internal sealed class BitmapWarper
{
    /// <summary>
    /// GetCode() times 8 is the bit shift that picks the map byte driving horizontal displacement;
    /// a code of 2 gives shift 16, so bits 16–23 of the map pixel value are read.
    /// </summary>
    [Serialized]
    private StateCode xChannel;

    /// <summary>
    /// Same role as xChannel, but the chosen byte drives vertical displacement.
    /// </summary>
    [Serialized]
    private StateCode yChannel;

    /// <summary>
    /// Source passed to every RenderSpan call the warp loops make when a sample lands in a tile
    /// they do not yet hold.
    /// </summary>
    [Serialized]
    private Bitmap tileBitmap;

    /// <summary>
    /// RenderSpan clones this whole bitmap and passes the clone to the warp methods as the
    /// displacement map.
    /// </summary>
    [Serialized]
    private Bitmap mapBitmap;

    /// <summary>
    /// Static and not serialized, so one setting applies to every instance; at its default of
    /// false, RenderSpan takes the blended path.
    /// </summary>
    private static bool useNearest;

    /// <summary>
    /// Displacement range in pixels: map byte 0 moves a sample about scaleX/2 to the left and 255
    /// about scaleX/2 to the right, once each warp method turns it into 15-bit fixed point.
    /// </summary>
    [Serialized]
    private float scaleX;

    [Serialized]
    private float scaleY;

    /// <summary>
    /// Starting column of the warp loops, so that column plus the most negative displacement stays
    /// at or above zero when it indexes the span tables.
    /// </summary>
    [Serialized]
    private int marginX;

    [Serialized]
    private int marginY;

    [Serialized]
    private BitmapWarper.WarpSpan[] columnSpans;

    [Serialized]
    private BitmapWarper.WarpSpan[] rowSpans;

    [DefaultConstructor]
    private BitmapWarper()
    {
    }

    public BitmapWarper(Bitmap source, Bitmap map, StateCode xChannel, StateCode yChannel, float scaleX, float scaleY)
    {
        tileBitmap = source;
        mapBitmap = map;
        this.scaleX = scaleX;
        this.scaleY = scaleY;
        this.xChannel = xChannel;
        this.yChannel = yChannel;
        // Ceiling of half the scale: scaleX 10 gives 5 and scaleX 7 gives 4, which match the most
        // negative integer offsets the warp formula yields for those scales (-5 and -4).
        marginX = (int)Math.Ceiling((double)(scaleX / 2f));
        marginY = (int)Math.Ceiling((double)(scaleY / 2f));
        columnSpans = new BitmapWarper.WarpSpan[0];
        rowSpans = new BitmapWarper.WarpSpan[0];
    }

    /// <summary>
    /// Clones the part of tileSource that starts at (tileX, tileY) and reaches the size boundary,
    /// warps the map into it, and returns its pixels as an int array; the warp loops index that
    /// array with span offsets.
    /// </summary>
    public int[] RenderSpan(Bitmap tileSource, int tileX, int tileY, int size)
    {
        if(tileSource == null)
        {
            // A null source becomes a blank size-by-size bitmap, so the clone below still has
            // something to copy.
            tileSource = new Bitmap(size, size);
        }
        // Width and height are size minus the start, so the region ends at size: tileX 3 with size
        // 10 clones columns 3–9, 7 pixels wide.
        Bitmap tile = tileSource.Clone(new Rectangle(tileX, tileY, size - tileX, size - tileY), tileSource.PixelFormat);
        // Full copy of the map, so the warp reads from a bitmap separate from mapBitmap itself.
        Bitmap source = mapBitmap.Clone(new Rectangle(0, 0, mapBitmap.Width, mapBitmap.Height), mapBitmap.PixelFormat);
        BitmapWarper.WarpSpan spanX = GetSpanX(tileX);
        BitmapWarper.WarpSpan spanY = GetSpanY(tileY);
        if(useNearest)
        {
            WarpNearest(source, tile, spanX.tileIndices, spanX.sourceOffsets, spanY.tileIndices, spanY.sourceOffsets);
        }
        else
        {
            // The blended warp runs only when both spans exist; otherwise the cloned tile is
            // converted unchanged.
            if(spanX != null)
            {
                if(spanY != null)
                {
                    WarpBlended(source, tile, spanX.tileIndices, spanX.sourceOffsets, spanY.tileIndices, spanY.sourceOffsets);
                }
            }
        }
        return BitmapPixelHelper.ToHexArray(tile);
    }

    public BitmapWarper.WarpSpan GetSpanX(int index)
    {
        return null;
    }

    public BitmapWarper.WarpSpan GetSpanY(int index)
    {
        return null;
    }

    /// <summary>
    /// For every target pixel, reads the map pixel at the same linear index and turns two of its
    /// bytes into 17.15 fixed-point offsets. It then fetches the four surrounding source pixels
    /// through the span tables and interpolates each ARGB byte with the fractional parts.
    /// </summary>
    public void WarpBilinear(Bitmap map, Bitmap target, int[] tileX, int[] offsetX, int[] tileY, int[] offsetY)
    {
        int[] tile;
        int low;
        int x;
        int y;
        int high;
        int top;
        int fracX;
        int currentTileX;
        int bottomLeft;
        int topRight;
        int bottomRight;
        int color;
        int bottom;
        int currentTileY;
        int nextTileX;
        int targetIndex;
        int mapIndex;
        int topLeft;
        int fracY;
        int nextTileY;
        int row;
        int column;
        int width = target.Width;
        int pixel;
        int startX;
        int startY;
        int factorX;
        int factorY;
        int dispX;
        int dispY;
        int height = target.Height;
        startX = marginX;
        startY = marginY;
        int endX = startX + width;
        int endY = startY + height;
        int mapWidth = map.Width;
        int targetWidth = target.Width;
        // Zero, because width is the target's own width; mapSkip holds the extra map pixels per
        // row, so a 120-wide map with a 100-wide target skips 20 at each row end.
        int targetSkip = targetWidth - width;
        int mapSkip = mapWidth - width;
        int shiftX = xChannel.GetCode()*8;
        int shiftY = yChannel.GetCode()*8;
        targetIndex = 0;
        mapIndex = 0;
        // Fixed-point scale and centring bias: scaleX 10 gives factorX 1285 and biasX -163838. Map
        // byte 0 then gives dispX -163838 (integer part -5), byte 255 gives 163837 (integer part
        // 4), and byte 128 gives 642 (integer part 0 plus a small fraction).
        factorX = (int)(scaleX / 255d * 32768d + 0.5);
        int biasX = (int)(-127.5 * factorX - 0.5);
        factorY = (int)(scaleY / 255d * 32768d + 0.5);
        int biasY = (int)(-127.5 * factorY - 0.5);
        topLeft = 0;
        bottomLeft = 0;
        topRight = 0;
        bottomRight = 0;
        fracX = 0;
        fracY = 0;
        color = 0;
        bottom = 0;
        pixel = 0;
        // WarpSpan tables never decrease, so one less than the first entry cannot match and the
        // first pixel fetches a tile; each later branch keeps currentTileX/currentTileY naming the
        // tile held in tile.
        currentTileX = tileX[0] - 1;
        currentTileY = tileY[0] - 1;
        tile = null;
        for(row = startY; row < endY; row++)
        {
            column = startX;
            while(column < endX)
            {
                // The map is read by a running linear index that advances with the target and
                // jumps by mapSkip at each row end.
                pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(map, mapIndex));
                dispX = factorX*(pixel >> shiftX & 255) + biasX;
                dispY = factorY*(pixel >> shiftY & 255) + biasY;
                // Integer part of the displacement; the arithmetic shift floors, so negative
                // offsets round down.
                x = column + (dispX >> 15);
                y = row + (dispY >> 15);
                // A new tile is fetched only when the sample's tile differs from the one held. The
                // index arrays are read without bounds checks, so the span tables must cover every
                // column and row the displacement can reach.
                if(currentTileX != tileX[x] || currentTileY != tileY[y])
                {
                    currentTileX = tileX[x];
                    currentTileY = tileY[y];
                    tile = RenderSpan(tileBitmap, currentTileX, currentTileY, 10);
                }
                if(tile != null)
                {
                    topLeft = tile[offsetX[x] + offsetY[y]];
                }
                // Right and lower neighbours are refreshed only when x+1 and y+1 fall inside the
                // tables; WarpSpan's repeated final entry keeps this true at the last real column
                // and row.
                if(tileX.Length > x + 1 && tileY.Length > y + 1)
                {
                    nextTileX = tileX[x + 1];
                    nextTileY = tileY[y + 1];
                    // When both neighbours are in the held tile, all three come from it with no
                    // fetch.
                    if(currentTileY == nextTileY)
                    {
                        if(currentTileX == nextTileX)
                        {
                            if(tile != null)
                            {
                                topRight = tile[offsetX[x + 1] + offsetY[y]];
                                bottomLeft = tile[offsetX[x] + offsetY[y + 1]];
                                bottomRight = tile[offsetX[x + 1] + offsetY[y + 1]];
                            }
                        }
                        else
                        {
                            // The right neighbour is in the next tile column, so bottomLeft is
                            // read before tile is replaced, and the right-hand pixels then come
                            // from the newly fetched tile.
                            if(tile != null)
                            {
                                bottomLeft = tile[offsetX[x] + offsetY[y + 1]];
                            }
                            tile = RenderSpan(tileBitmap, nextTileX, currentTileY, 10);
                            topRight = tile[offsetX[x + 1] + offsetY[y]];
                            bottomRight = tile[offsetX[x + 1] + offsetY[y + 1]];
                            currentTileX = nextTileX;
                        }
                    }
                    else
                    {
                        if(currentTileX == nextTileX)
                        {
                            // The lower neighbour is in the next tile row, so topRight is taken
                            // from the held tile first and the lower pixels from the fetched one.
                            if(tile != null)
                            {
                                topRight = tile[offsetX[x + 1] + offsetY[y]];
                            }
                            tile = RenderSpan(tileBitmap, currentTileX, nextTileY, 10);
                            bottomLeft = tile[offsetX[x] + offsetY[y + 1]];
                            bottomRight = tile[offsetX[x + 1] + offsetY[y + 1]];
                            currentTileY = nextTileY;
                        }
                        else
                        {
                            // The sample sits on a tile corner: three fetches, ending on the
                            // right-hand tile of the current row, which is the tile
                            // currentTileX/currentTileY then name.
                            tile = RenderSpan(tileBitmap, currentTileX, nextTileY, 10);
                            bottomLeft = tile[offsetX[x] + offsetY[y + 1]];
                            tile = RenderSpan(tileBitmap, nextTileX, nextTileY, 10);
                            bottomRight = tile[offsetX[x + 1] + offsetY[y + 1]];
                            tile = RenderSpan(tileBitmap, nextTileX, currentTileY, 10);
                            topRight = tile[offsetX[x + 1] + offsetY[y]];
                            currentTileX = nextTileX;
                        }
                    }
                }
                // Fractions are in units of 1/32768; with dispX 642 the sample lies about 2% of
                // the way toward the right neighbour.
                fracX = dispX & 32767;
                fracY = dispY & 32767;
                // Each channel is moved into bits 8–15 (value × 256) before interpolating; the
                // unsigned shift stops the sign bit of a high alpha from spreading.
                low = (int)((uint)topLeft >> 16 & 65280u);
                high = (int)((uint)topRight >> 16 & 65280u);
                // Horizontal interpolation with rounding: low 0, high 65280 (byte 255) and fracX
                // 16384 give 32640, which is 127.5 × 256.
                top = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                low = (int)((uint)bottomLeft >> 16 & 65280u);
                high = (int)((uint)bottomRight >> 16 & 65280u);
                bottom = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                // Vertical interpolation in units of 2^23, where adding 4194304 (half a unit)
                // rounds and the mask 0x7F800000 keeps bits 23–30, the 8-bit result. With 32640 in
                // both rows the sum is 2^30, which is byte 128, and the shift moves it to bits
                // 24–31. The largest sum, 65280 << 15 plus 4194304, still fits in an int.
                color = ((top << 15) + (bottom - top)*fracY + 4194304 & 2139095040) << 1;
                // Red, green and blue repeat the same steps, and shifts of 7, 15 and 23 place each
                // result at bits 16–23, 8–15 and 0–7.
                low = topLeft >> 8 & 65280;
                high = topRight >> 8 & 65280;
                top = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                low = bottomLeft >> 8 & 65280;
                high = bottomRight >> 8 & 65280;
                bottom = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                color |= ((top << 15) + (bottom - top)*fracY + 4194304 & 2139095040) >> 7;
                low = topLeft & 65280;
                high = topRight & 65280;
                top = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                low = bottomLeft & 65280;
                high = bottomRight & 65280;
                bottom = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                color |= ((top << 15) + (bottom - top)*fracY + 4194304 & 2139095040) >> 15;
                low = topLeft << 8 & 65280;
                high = topRight << 8 & 65280;
                top = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                low = bottomLeft << 8 & 65280;
                high = bottomRight << 8 & 65280;
                bottom = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                color |= ((top << 15) + (bottom - top)*fracY + 4194304 & 2139095040) >> 23;
                // Written by linear index into the target, which advances by one per pixel.
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb(color));
                column++;
                targetIndex++;
                mapIndex++;
            }
            targetIndex += targetSkip;
            mapIndex += mapSkip;
        }
    }

    /// <summary>
    /// Same sampling and tile fetching as WarpBilinear, but each colour byte is multiplied by its
    /// own pixel's alpha before interpolating, so fully transparent neighbours add no colour. The
    /// colour bytes written out are these alpha-multiplied values.
    /// </summary>
    public void WarpBlended(Bitmap map, Bitmap target, int[] tileX, int[] offsetX, int[] tileY, int[] offsetY)
    {
        int low;
        int[] tile;
        int x;
        int y;
        int high;
        int top;
        int fracX;
        int currentTileX;
        int bottomLeft;
        int topRight;
        int bottomRight;
        int color;
        int currentTileY;
        int nextTileX;
        int bottom;
        int targetIndex;
        int mapIndex;
        int topLeft;
        int fracY;
        int nextTileY;
        int alphaScale;
        int row;
        int column;
        int width = target.Width;
        int alphaTopLeft;
        int alphaTopRight;
        int alphaBottomLeft;
        int alphaBottomRight;
        int startX;
        int startY;
        int factorX;
        int factorY;
        int pixel;
        int dispX;
        int dispY;
        int height = target.Height;
        startX = marginX;
        startY = marginY;
        int endX = startX + width;
        int endY = startY + height;
        int targetStep;
        int mapStep;
        int shiftX;
        int shiftY;
        targetStep = target.Width - width;
        mapStep = map.Width - width;
        shiftX = xChannel.GetCode()*8;
        shiftY = yChannel.GetCode()*8;
        targetIndex = 0;
        mapIndex = 0;
        factorX = (int)(scaleX / 255d * 32768d + 0.5);
        int biasX = (int)(-127.5 * factorX - 0.5);
        factorY = (int)(scaleY / 255d * 32768d + 0.5);
        int biasY = (int)(-127.5 * factorY - 0.5);
        topLeft = 0;
        bottomLeft = 0;
        topRight = 0;
        bottomRight = 0;
        fracX = 0;
        fracY = 0;
        color = 0;
        // 65793 is 0x10101, and alpha × 65793 + 128 >> 8 maps 0–255 onto 0–65536: 255 gives 65536,
        // 128 gives 32897 and 0 gives 0.
        alphaScale = 65793;
        currentTileX = tileX[0] - 1;
        currentTileY = tileY[0] - 1;
        tile = null;
        for(row = startY; row < endY; row++)
        {
            column = startX;
            while(column < endX)
            {
                pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(map, mapIndex));
                dispX = factorX * (pixel >> shiftX & 255) + biasX;
                dispY = factorY * (pixel >> shiftY & 255) + biasY;
                x = column + (dispX >> 15);
                y = row + (dispY >> 15);
                if(currentTileX != tileX[x] || currentTileY != tileY[y])
                {
                    currentTileX = tileX[x];
                    currentTileY = tileY[y];
                    tile = RenderSpan(tileBitmap, currentTileX, currentTileY, 10);
                }
                if(tile != null)
                {
                    topLeft = tile[offsetX[x] + offsetY[y]];
                }
                if(tileX.Length > x + 1 && tileY.Length > y + 1)
                {
                    nextTileX = tileX[x + 1];
                    nextTileY = tileY[y + 1];
                    if(currentTileY == nextTileY)
                    {
                        if(currentTileX == nextTileX)
                        {
                            if(tile != null)
                            {
                                topRight = tile[offsetX[x + 1] + offsetY[y]];
                                bottomLeft = tile[offsetX[x] + offsetY[y + 1]];
                                bottomRight = tile[offsetX[x + 1] + offsetY[y + 1]];
                            }
                        }
                        else
                        {
                            if(tile != null)
                            {
                                bottomLeft = tile[offsetX[x] + offsetY[y + 1]];
                            }
                            tile = RenderSpan(tileBitmap, nextTileX, currentTileY, 10);
                            topRight = tile[offsetX[x + 1] + offsetY[y]];
                            bottomRight = tile[offsetX[x + 1] + offsetY[y + 1]];
                            currentTileX = nextTileX;
                        }
                    }
                    else
                    {
                        if(currentTileX == nextTileX)
                        {
                            if(tile != null)
                            {
                                topRight = tile[offsetX[x + 1] + offsetY[y]];
                            }
                            tile = RenderSpan(tileBitmap, currentTileX, nextTileY, 10);
                            bottomLeft = tile[offsetX[x] + offsetY[y + 1]];
                            bottomRight = tile[offsetX[x + 1] + offsetY[y + 1]];
                            currentTileY = nextTileY;
                        }
                        else
                        {
                            tile = RenderSpan(tileBitmap, currentTileX, nextTileY, 10);
                            bottomLeft = tile[offsetX[x] + offsetY[y + 1]];
                            tile = RenderSpan(tileBitmap, nextTileX, nextTileY, 10);
                            bottomRight = tile[offsetX[x + 1] + offsetY[y + 1]];
                            tile = RenderSpan(tileBitmap, nextTileX, currentTileY, 10);
                            topRight = tile[offsetX[x + 1] + offsetY[y]];
                            currentTileX = nextTileX;
                        }
                    }
                }
                fracX = dispX & 32767;
                fracY = dispY & 32767;
                low = (int)((uint)topLeft >> 16 & 65280u);
                high = (int)((uint)topRight >> 16 & 65280u);
                top = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                alphaTopLeft = (low >> 8) * alphaScale + 128 >> 8;
                alphaTopRight = (high >> 8) * alphaScale + 128 >> 8;
                low = (int)((uint)bottomLeft >> 16 & 65280u);
                high = (int)((uint)bottomRight >> 16 & 65280u);
                bottom = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                alphaBottomLeft = (low >> 8) * alphaScale + 128 >> 8;
                alphaBottomRight = (high >> 8) * alphaScale + 128 >> 8;
                // Alpha itself is interpolated unweighted, exactly as in WarpBilinear.
                color = ((top << 15) + (bottom - top)*fracY + 4194304 & 2139095040) << 1;
                // Colour byte times weight, shifted right by 8, gives the alpha-multiplied value
                // on the same × 256 scale: red 255 with alpha 255 gives 65280, and with alpha 0
                // gives 0.
                low = (topLeft >> 16 & 255)*alphaTopLeft + 128 >> 8;
                high = (topRight >> 16 & 255)*alphaTopRight + 128 >> 8;
                top = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                low = (bottomLeft >> 16 & 255)*alphaBottomLeft + 128 >> 8;
                high = (bottomRight >> 16 & 255)*alphaBottomRight + 128 >> 8;
                bottom = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                color |= ((top << 15) + (bottom - top)*fracY + 4194304 & 2139095040) >> 7;
                low = (int)((uint)topLeft >> 8 & 255u)*alphaTopLeft + 128 >> 8;
                high = (int)((uint)topRight >> 8 & 255u)*alphaTopRight + 128 >> 8;
                top = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                low = (int)((uint)bottomLeft >> 8 & 255u)*alphaBottomLeft + 128 >> 8;
                high = (int)((uint)bottomRight >> 8 & 255u)*alphaBottomRight + 128 >> 8;
                bottom = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                color |= ((top << 15) + (bottom - top)*fracY + 4194304 & 2139095040) >> 15;
                low = (topLeft & 255)*alphaTopLeft + 128 >> 8;
                high = (topRight & 255)*alphaTopRight + 128 >> 8;
                top = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                low = (bottomLeft & 255)*alphaBottomLeft + 128 >> 8;
                high = (bottomRight & 255)*alphaBottomRight + 128 >> 8;
                bottom = (ushort)(low + ((high - low)*fracX + 16384 >> 15));
                color |= ((top << 15) + (bottom - top)*fracY + 4194304 & 2139095040) >> 23;
                BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb(color));
                column++;
                targetIndex++;
                mapIndex++;
            }
            targetIndex += targetStep;
            mapIndex += mapStep;
        }
    }

    /// <summary>
    /// Same displacement and tile lookup as WarpBilinear, but each target pixel copies the single
    /// source pixel nearest the displaced position instead of blending four.
    /// </summary>
    public void WarpNearest(Bitmap map, Bitmap target, int[] tileX, int[] offsetX, int[] tileY, int[] offsetY)
    {
        int targetIndex;
        int mapIndex;
        int row;
        int column;
        int width = target.Width;
        int currentTileX;
        int currentTileY;
        int[] tile;
        int sampleX;
        int sampleY;
        int startX;
        int startY;
        int factorX;
        int factorY;
        int pixel;
        int height = target.Height;
        startX = marginX;
        startY = marginY;
        int endX = startX + width;
        int endY = startY + height;
        int targetWidth = target.Width;
        // Reads the width of mapBitmap rather than of the map argument; RenderSpan passes a full
        // clone, so the two widths match there.
        int mapWidth = mapBitmap.Width;
        int targetSkip = targetWidth - width;
        int mapSkip = mapWidth - width;
        int shiftX = xChannel.GetCode()*8;
        int shiftY = yChannel.GetCode()*8;
        factorX = (int)(scaleX / 255d * 32768d + 0.5);
        factorY = (int)(scaleY / 255d * 32768d + 0.5);
        // Adding 16384 (half of 32768) makes the later >> 15 round to nearest instead of flooring:
        // with scaleX 10, byte 255 gives 180221 >> 15 = 5, where WarpBilinear's floor gives 4.
        int biasX = (int)(-127.5 * factorX - 0.5) + 16384;
        int biasY = (int)(-127.5 * factorY - 0.5) + 16384;
        targetIndex = 0;
        mapIndex = 0;
        row = startY;
        currentTileX = tileX[0] - 1;
        currentTileY = tileY[0] - 1;
        tile = null;
        for(; row < endY; row++)
        {
            for(column = startX; column < endX; column++)
            {
                pixel = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(map, mapIndex));
                int dispX = factorX * (pixel >> shiftX & 255) + biasX;
                int dispY = factorY * (pixel >> shiftY & 255) + biasY;
                sampleX = column + (dispX >> 15);
                sampleY = row + (dispY >> 15);
                if(currentTileX != tileX[sampleX] || currentTileY != tileY[sampleY])
                {
                    currentTileX = tileX[sampleX];
                    currentTileY = tileY[sampleY];
                    tile = RenderSpan(tileBitmap, currentTileX, currentTileY, 10);
                }
                // If no tile is held, the target pixel is left as it was.
                if(tile != null)
                {
                    BitmapPixelHelper.SetPixelAt(ref target, targetIndex, Color.FromArgb(tile[offsetX[sampleX] + offsetY[sampleY]]));
                }
                targetIndex++;
                mapIndex++;
            }
            targetIndex += targetSkip;
            mapIndex += mapSkip;
        }
    }

    /// <summary>
    /// Lookup table for one axis: entry i gives the tile holding coordinate i and that coordinate's
    /// offset into the tile's pixel array. The warp methods add an X entry's offset to a Y entry's
    /// offset to index one pixel.
    /// </summary>
    [Configuration(FormatKind.Binary)]
    internal sealed class WarpSpan
    {
        [Serialized]
        internal int[] tileIndices;

        [Serialized]
        internal int[] sourceOffsets;

        [DefaultConstructor]
        private WarpSpan()
        {
        }

        /// <summary>
        /// Walks count coordinates, wrapping position back to 0 and moving to the next tile when
        /// position reaches limit; from lastTile on, limit is lowered by reduction. For example,
        /// count 5, baseOffset 0, stride 4, position 0, limit 3, reduction 1, tile 0 and lastTile 1
        /// give tileIndices 0,0,0,1,1,1 and sourceOffsets 0,4,8,0,4,4.
        /// </summary>
        public WarpSpan(int count, int baseOffset, int stride, int position, int limit, int reduction, int tile, int lastTile)
        {
            tileIndices = new int[count + 1];
            sourceOffsets = new int[count + 1];
            // If the walk already starts in the last tile, that tile's shorter limit applies from
            // the first entry.
            if(tile == lastTile)
            {
                limit -= reduction;
            }
            for(int i = 0; i < count; i++)
            {
                tileIndices[i] = tile;
                sourceOffsets[i] = baseOffset + position*stride;
                position++;
                if(position == limit)
                {
                    position = 0;
                    tile++;
                    if(tile == lastTile)
                    {
                        limit -= reduction;
                    }
                }
            }
            // The extra entry repeats the last real one, so reading x+1 at the final coordinate
            // stays in bounds; count must be at least 1, or index count-1 is -1 and throws.
            tileIndices[count] = tileIndices[count - 1];
            sourceOffsets[count] = sourceOffsets[count - 1];
        }
    }
}
