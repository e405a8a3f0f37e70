/*
 * Keeps a RasterImage region's pixels in one flat list split into tiles. Each TileInfo records its
 * bounds, its offset in the list and whether it is loaded. LoadTile fetches a tile's ARGB32 pixels
 * from sourceImage once and copies them to that offset; LoadAllTiles does this for every tile.
 * GetPixelIndex maps a region coordinate to a tile and a spot inside it. HasPixelData tells
 * whether a flat index falls in the used part of its tile's slot.
 */
using SelneNo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

internal abstract class TiledRasterBase : DisposableObject
{
    internal readonly RasterImage sourceImage;
    protected readonly Rectangle bounds;
    private readonly Size tileSize;
    private readonly int tileCapacity;
    private readonly int rowCount;
    private readonly int columnCount;
    /// <summary>
    /// Indexed [column][row]. Slots in pixels run column by column, each tileCapacity long, and
    /// HasPixelData relies on that order.
    /// </summary>
    private readonly TileInfo[][] tiles;
    private readonly IList<int> pixels;

    protected Size GetBoundsSize()
    {
        return this.bounds.Size;
    }

    protected int GetTotalPixelCount()
    {
        // Counts full tile slots. For example, 3 columns by 4 rows of 64×64 tiles give 49,152 even
        // when edge tiles are smaller.
        return this.columnCount * this.tileSize.Width * this.rowCount * this.tileSize.Height;
    }

    public virtual void LoadAllTiles()
    {
        for (var j = 0; j < this.columnCount; j++)
        {
            for (var i = 0; i < this.rowCount; i++)
            {
                this.LoadTile(j, i);
            }
        }
    }

    public virtual void WriteTypeName(BinaryWriter writer)
    {
        writer.Write(this.GetType().Name);
    }

    protected override void ReleaseManagedResources()
    {
        ArrayCopier.DisposeIfPossible(this.pixels);
    }

    protected int GetPixelIndex(int x, int y)
    {
        // Coordinates are relative to the region. For example, with tile width 64, x 130 falls in
        // column 2 at local x 2. The local offset uses the tile's own size, so smaller edge tiles
        // keep their own row length.
        var index = this.tiles[x / this.tileSize.Width][y / this.tileSize.Height];
        return index.GetPixelOffset() +
               MaskingHelper.ComputeIndex(x % this.tileSize.Width, y % this.tileSize.Height, index.GetTileBounds().Size);
    }

    protected int GetPixelValue(int x, int y)
    {
        return this.pixels[this.GetPixelIndex(x, y)];
    }

    protected int GetPixelValue(int index)
    {
        return this.pixels[index];
    }

    protected bool HasPixelData(int index)
    {
        // Out-of-range indexes give false. Otherwise the position inside the slot must be below
        // the tile's pixel count; for example, capacity 4096 with a 64×10 edge tile accepts
        // offsets 0..639 only.
        if (index < 0 || index >= this.pixels.Count)
        {
            return false;
        }

        var tileIndex = index / this.tileCapacity;
        var tile = this.tiles[tileIndex / this.rowCount][tileIndex % this.rowCount];
        return index % this.tileCapacity < (tile.GetTileBounds().Width * tile.GetTileBounds().Height);
    }

    /// <summary>
    /// Moves the rectangle into region coordinates and clips it to the region. For example, bounds
    /// at (100,50) turn (110,60,20,20) into (10,10,20,20); no overlap gives an empty rectangle.
    /// </summary>
    protected Rectangle IntersectBounds(Rectangle rectangle)
    {
        return Rectangle.Intersect(
            new Rectangle(
                rectangle.X - this.bounds.X,
                rectangle.Y - this.bounds.Y,
                rectangle.Width,
                rectangle.Height),
            new Rectangle(0, 0, this.bounds.Width, this.bounds.Height));
    }

    /// <summary>
    /// Sizes the queue buffer to the tile area from MaskingHelper.FitTileSize for T's element size.
    /// For reference types it uses IntPtr's size.
    /// </summary>
    private QueueOptions CreateQueueOptions<T>()
    {
        var les = QueueOptions.CreateDefault();
        var type = typeof(T);
        var fittedSize = MaskingHelper.FitTileSize(this.tileSize, Marshal.SizeOf(type.IsValueType ? type : typeof(IntPtr)));
        les.SetBufferSize(fittedSize.Width * fittedSize.Height);
        return les;
    }

    private void LoadTile(int x, int y)
    {
        var tile = this.tiles[x][y];
        // Already loaded tiles return at once, so repeated loads do not reread the source image.
        if (tile.IsLoaded())
        {
            return;
        }

        var loadedPixels = this.sourceImage.LoadArgb32Pixels(tile.GetTileBounds());
        ArrayCopier.CopyList(loadedPixels, 0, this.pixels, tile.GetPixelOffset(), loadedPixels.Length);
        // The flag is set only after the copy completes, so a load that throws is attempted again
        // on the next call.
        tile.SetLoaded(true);
    }

    private sealed class TileInfo
    {
        private int pixelOffset;
        private Rectangle tileBounds;
        private bool loaded;

        public TileInfo()
        {
        }

        public int GetPixelOffset()
        {
            return this.pixelOffset;
        }

        public void SetPixelOffset(int value)
        {
            this.pixelOffset = value;
        }

        public Rectangle GetTileBounds()
        {
            return this.tileBounds;
        }

        public void SetTileBounds(Rectangle value)
        {
            this.tileBounds = value;
        }

        public bool IsLoaded()
        {
            return this.loaded;
        }

        public void SetLoaded(bool value)
        {
            this.loaded = value;
        }
    }
}
