/*
 * Decodes a palette-indexed GIF raster on demand and pushes it into a region filler as ARGB
 * colours. Draw seeks the shared stream to the raster data and builds a BlockProcessor.
 * GifPixelSource pulls index bytes tile by tile and clips them to the requested bounds.
 * PaletteBitmapSink zeroes the frame's transparent palette entry and wraps the indices in an
 * IndexedPixelSource, which looks up colours and hands them to the filler. ColorIndexMapper works
 * the other way, turning ARGB colours back into palette indices.
 */
using System;
using ZenviNor;

internal sealed partial class PaletteRasterReader : IBoundsHandler, IRegionRenderer
{
    private readonly ZenviNor.StreamContainer stream;
    private readonly ZenviNor.IColorPalette colorPalette;
    private readonly ushort width;
    private readonly ushort height;
    private readonly bool isTransparencyUsed;
    private readonly long dataOffset;
    private int adjustedPaletteCount;
    private IContentSource cacheDataHost;
    private bool transparencyFlag;

    public PaletteRasterReader(ZenviNor.StreamContainer stream, long dataOffset, bool isTransparencyUsed, ZenviNor.IColorPalette colorPalette, ushort width, ushort height, int paletteCount, IContentSource cacheDataHost)
    {
        if (stream == null)
            throw new System.ArgumentNullException("stream");
        if (colorPalette == null)
            throw new System.ArgumentNullException("colorPalette");

        this.dataOffset = dataOffset;
        this.stream = stream;
        this.colorPalette = colorPalette;
        this.width = width;
        this.height = height;
        this.isTransparencyUsed = isTransparencyUsed;
        this.cacheDataHost = cacheDataHost;
        this.InitializePaletteCount(paletteCount);
    }

    /// <summary>
    /// Always reports non-empty, whatever the width and height.
    /// </summary>
    public bool GetIsEmpty() => false;

    public ZenviNor.IColorPalette GetPalette() => this.colorPalette;

    /// <summary>
    /// Gets the output image.
    /// </summary>
    /// <value>A <see cref="T:GifImage" />.</value>
    public GifImage GetOutputTarget() => this.cnqh;

    /// <summary>
    /// Gets the transparency flag.
    /// </summary>
    /// <returns>System.Boolean.</returns>
    public bool GetTransparencyFlag() => this.transparencyFlag;

    public void SetTransparencyFlag(bool value) => this.transparencyFlag = value;

    /// <summary>
    /// Gets a cache item data host
    /// </summary>
    /// <value>A <see cref="T:IContentSource" />.</value>
    internal IContentSource GetRenderContext() => this.cacheDataHost;

    /// <summary>
    /// PaletteBitmapSink reads this target's descriptor for the transparent index, and both pixel
    /// sources take their memory strategy from it, so it must be set before Draw.
    /// </summary>
    public void SetOutputTarget(GifImage effect) => this.cnqh = effect;

    /// <summary>
    /// Loads the specified bounds rectangle.
    /// </summary>
    /// <param name="boundsRectangle">The bounds rectangle.</param>
    /// <param name="loadBlock">The load block.</param>
    public void Draw(ZenviNor.Rectangle boundsRectangle, IRegionFiller loadBlock) => this.LoadBlocks(boundsRectangle, loadBlock);

    /// <summary>
    /// The constructor calls this with its paletteCount argument: 256 stays 256, or becomes 257
    /// when RasterCheck.IsInvalidPattern() returns true; the result goes to BitReader3.
    /// </summary>
    private void InitializePaletteCount(int paletteCount)
    {
        if (RasterCheck.IsInvalidPattern())
        {
            this.adjustedPaletteCount = paletteCount + 1;
        }
        else
        {
            this.adjustedPaletteCount = paletteCount;
        }
    }

    /// <summary>
    /// Draw calls this for each requested rectangle, and every call seeks back to dataOffset and
    /// builds a new reader, so decoding always restarts at the raster's start.
    /// </summary>
    private void LoadBlocks(ZenviNor.Rectangle bounds_rect, IRegionFiller loadBlock)
    {
        BlockProcessor rleEnumerator;
        // Only positioning the stream and creating the reader happen under the lock, so other code
        // that locks the same SyncRoot cannot move the position between Seek and OnReset.
        lock (this.stream.SyncRoot)
        {
            this.stream.Seek(this.dataOffset, ZenviNor.SeekOrigin.Begin);
            BitReader3 reader = new BitReader3(this.stream, this.adjustedPaletteCount);
            reader.OnReset();
            ushort num1 = this.width;
            ushort num2 = this.height;
            // Transparency reaches the decoder only when the image uses it and the transparency
            // flag is clear.
            bool hasTransparency = this.isTransparencyUsed && !this.GetTransparencyFlag();
            rleEnumerator = new BlockProcessor(reader, num1, num2, hasTransparency);
        }
        PaletteBitmapSink sink = new PaletteBitmapSink(bounds_rect, this, loadBlock);
        GifPixelSource source = new GifPixelSource(rleEnumerator, sink, bounds_rect, this.GetOutputTarget().GetMemoryStrategy());
        // The processor is given no tile position and only yields the next indices in sequence, so
        // the tiled area starts at row 0, spans the full image width and stops at the requested
        // bottom; rows below it are not decoded.
        ZenviNor.Rectangle bounds = ZenviNor.Rectangle.FromLeftTopRightBottom(0, 0, this.width, bounds_rect.Bottom);
        TileWriter2.WriteTiles(bounds, source, this.cacheDataHost);
    }

    private sealed class PaletteBitmapSink : IRenderOptions2
    {
        private readonly IRegionFiller filler;
        private readonly PaletteRasterReader owner;
        private readonly ZenviNor.Rectangle bounds;

        public PaletteBitmapSink(ZenviNor.Rectangle bounds, PaletteRasterReader owner, IRegionFiller filler)
        {
            this.bounds = bounds;
            this.owner = owner;
            this.filler = filler;
        }

        public void WritePixels(ZenviNor.Rectangle rect, byte[] data, ZenviNor.Point start, ZenviNor.Point end)
        {
            // Zeroing the entry in the array from Argb32Entries makes ARGB 0, fully transparent
            // black, the colour for the frame's transparent index; an index outside 0 to Length-1
            // is ignored.
            int[] palette = this.owner.colorPalette.Argb32Entries;
            if (this.owner.cnqh != null)
            {
                GifGraphicControlExtension extension = this.owner.cnqh.GetDescriptor();
                if (extension != null && extension.GetTransparencyFlag())
                {
                    int transparentIndex = extension.GetTransparentIndex();
                    if (transparentIndex >= 0 && transparentIndex < palette.Length)
                    {
                        palette[transparentIndex] = 0;
                    }
                }
            }
            // Tiles are cut within the bounds of the whole draw, and IndexedPixelSource clips each
            // one again to the rect of this chunk.
            IndexedPixelSource source = new IndexedPixelSource(data, rect, palette, this.filler, this.owner.GetOutputTarget().GetMemoryStrategy());
            TileWriter2.WriteTiles(this.bounds, source, this.owner.GetRenderContext());
        }
    }

    private sealed class ColorIndexMapper : IRegionFiller
    {
        private readonly IRenderOptions2 target;
        private readonly ZenviNor.IColorPalette palette;
        private readonly ColorPaletteAdapter adapter;
        private readonly int[] indexMap;
        private readonly byte transparentIndex;
        private readonly int transparentColor;
        private readonly bool useIndexMap = true;

        public ColorIndexMapper(IRenderOptions2 target, ZenviNor.IColorPalette palette, int[] indexMap, byte transparentIndex, int transparentColor)
        {
            this.target = target;
            this.palette = palette;
            this.adapter = new ColorPaletteAdapter(palette);
            this.indexMap = indexMap;
            this.transparentIndex = transparentIndex;
            this.transparentColor = transparentColor;
            if (this.indexMap == null)
            {
                this.useIndexMap = false;
            }
        }

        public void FillRegion(ZenviNor.Rectangle rect, int[] colors, ZenviNor.Point start, ZenviNor.Point end)
        {
            byte[] indices = new byte[colors.Length];
            // With an index map, the transparent colour skips nearest-colour matching and goes
            // straight to transparentIndex; without one, every colour, the transparent one
            // included, is matched to its nearest palette entry.
            if (this.useIndexMap)
            {
                for (int i = 0; i < colors.Length; i++)
                {
                    if (colors[i] == this.transparentColor)
                    {
                        indices[i] = this.transparentIndex;
                    }
                    else
                    {
                        // The nearest palette index selects an entry in indexMap, and the byte
                        // cast keeps only the low eight bits of that entry, so map values must lie
                        // in 0 to 255.
                        indices[i] = (byte)this.indexMap[this.adapter.GetNearestColorIndex(colors[i])];
                    }
                }
            }
            else
            {
                for (int i = 0; i < colors.Length; i++)
                {
                    indices[i] = (byte)this.adapter.GetNearestColorIndex(colors[i]);
                }
            }
            this.target.WritePixels(rect, indices, start, end);
        }
    }

    /// <summary>
    /// Tile source that decodes the next rect.Width*rect.Height index bytes for each tile and
    /// passes only the part inside bounds to the sink.
    /// </summary>
    private sealed class GifPixelSource : IBoundsMeasurable, IBoundsAware, IDataHolder
    {
        private readonly BlockProcessor processor;
        private readonly IRenderOptions2 sink;
        private readonly ZenviNor.Rectangle bounds;
        private readonly CacheNode data;

        public GifPixelSource(BlockProcessor processor, IRenderOptions2 sink, ZenviNor.Rectangle bounds, CacheNode data)
        {
            this.bounds = bounds;
            this.processor = processor;
            this.sink = sink;
            this.data = data;
        }

        public CacheNode GetData() => this.data;

        public void SetData(CacheNode value)
        {
            // The cache node is fixed at construction and cannot be replaced.
            throw new NotSupportedException();
        }

        public void SetBounds(ZenviNor.Rectangle rect)
        {
            int rectWidth = rect.Width;
            int rectHeight = rect.Height;
            int size = rectWidth * rectHeight;
            // A limit of zero or less turns the check off; otherwise a tile whose pixel count
            // exceeds the limit fails before any buffer is allocated.
            if (MemoryUtility.GetMemoryLimit() > 0 && size > MemoryUtility.GetMemoryLimit())
            {
                throw new OutOfMemoryException();
            }

            ZenviNor.Rectangle intersection = ZenviNor.Rectangle.Intersect(rect, this.bounds);
            byte[] buffer = new byte[size];
            byte[] target = null;
            // A separate clip buffer is needed only for partial overlap; when the tile lies wholly
            // inside bounds, target stays null and is passed as null to CopyRectangleBytes.
            if (intersection.Width > 0 && intersection.Height > 0 && !intersection.Equals(rect))
            {
                target = new byte[intersection.Width * intersection.Height];
            }

            // Decoding runs even when the tile misses bounds entirely, so the processor still
            // advances past this tile's indices; a short read or a result that is not enabled ends
            // in GifImageException.
            LayerEntry4 result = this.processor.Process(buffer, buffer.Length);
            int read = result.Index;
            if (buffer.Length != read || !result.Enabled)
            {
                throw new ZenviNor.CadExceptions.ImageFormats.GifImageException(ResourceStrings2.GetString(-923687209));
            }

            if (intersection.Width > 0 && intersection.Height > 0)
            {
                // For tile rect (0,10,100,10) and bounds (20,5,50,20) the intersection is
                // (20,10,50,10), local becomes (20,0,50,10) inside the tile buffer, and Offset
                // moves it back to (20,10,50,10) for the sink.
                ZenviNor.Rectangle local = new ZenviNor.Rectangle(intersection.Left - rect.Left, intersection.Top - rect.Top, intersection.Width, intersection.Height);
                byte[] pixels = MemoryUtility.CopyRectangleBytes(buffer, rectWidth, rectHeight, target, local, false);
                local.Offset(rect.Location);
                this.sink.WritePixels(local, pixels, local.Location, new ZenviNor.Point(local.Right, local.Bottom));
            }
        }

        /// <summary>
        /// Two bytes per pixel over the whole tile: a 100 by 10 tile gives 2000.
        /// </summary>
        public ulong MeasureWidth(ZenviNor.Rectangle rect)
        {
            long pixels = rect.Width * rect.Height;
            return (ulong)(pixels * (long)this.MeasureArea());
        }

        /// <summary>
        /// One row at two bytes per pixel: width 100 gives 200.
        /// </summary>
        public ulong MeasureHeight(ZenviNor.Rectangle rect)
        {
            long pixels = rect.Width;
            return (ulong)(pixels * (long)this.MeasureArea());
        }

        public ulong MeasureArea() => 2ul;
    }

    /// <summary>
    /// Tile source over indices that are already decoded and laid out row by row across bounds;
    /// each index becomes an ARGB value through palette.
    /// </summary>
    private sealed class IndexedPixelSource : IBoundsMeasurable, IBoundsAware, IDataHolder
    {
        private readonly byte[] indices;
        private readonly IRegionFiller filler;
        private readonly int[] palette;
        private readonly CacheNode data;
        private ZenviNor.Rectangle bounds;

        public IndexedPixelSource(byte[] indices, ZenviNor.Rectangle bounds, int[] palette, IRegionFiller filler, CacheNode data)
        {
            this.palette = palette;
            this.indices = indices;
            this.bounds = bounds;
            this.filler = filler;
            this.data = data;
        }

        public CacheNode GetData() => this.data;

        public void SetData(CacheNode value)
        {
            throw new NotSupportedException();
        }

        public void SetBounds(ZenviNor.Rectangle rect)
        {
            ZenviNor.Rectangle intersection = ZenviNor.Rectangle.Intersect(this.bounds, rect);
            if (!intersection.IsEmpty && intersection.Height > 0 && intersection.Width > 0)
            {
                // Colours are packed with the intersection's width as stride, the layout
                // FillRegion receives.
                int[] colors = new int[intersection.Width * intersection.Height];
                for (int y = intersection.Top; y < intersection.Bottom; y++)
                {
                    // Rows are addressed relative to the stored bounds with their full width as
                    // stride; columns start at the intersection's left edge within the bounds.
                    int sourceOffset = (y - this.bounds.Top) * this.bounds.Width + (intersection.Left - this.bounds.Left);
                    // With bounds (20,10,50,10) and an intersection starting at (30,12), row 12
                    // reads from offset (12-10)*50+(30-20)=110 and writes from offset 0.
                    int targetOffset = (y - intersection.Top) * intersection.Width;
                    for (int x = 0; x < intersection.Width; x++)
                    {
                        colors[x + targetOffset] = this.palette[this.indices[x + sourceOffset]];
                    }
                }
                this.filler.FillRegion(intersection, colors, intersection.Location, new ZenviNor.Point(intersection.Right, intersection.Bottom));
            }
        }

        /// <summary>
        /// Four bytes per pixel over the whole tile, computed as height times one row: a 100 by 10
        /// tile gives 10*400 = 4000.
        /// </summary>
        public ulong MeasureWidth(ZenviNor.Rectangle rect)
        {
            long rows = rect.Height;
            return (ulong)(rows * (long)this.MeasureHeight(rect));
        }

        public ulong MeasureHeight(ZenviNor.Rectangle rect)
        {
            long pixels = rect.Width;
            return (ulong)(pixels * (long)this.MeasureArea());
        }

        public ulong MeasureArea() => 4ul;
    }
}
