using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using SelneNo;

internal abstract class TiledRasterImage : DisposableObject
{
    internal readonly RasterImage Image;

    /// <summary>The total bounds.</summary>
    protected readonly Rectangle bounds;

    private readonly Size tileSize;
    private readonly int tilePixelCount;
    private readonly int tileRowCount;
    private readonly int tileColumnCount;
    private readonly RasterTile[][] tiles;
    private readonly IList<int> pixels;

    /// <summary>Gets the bounds size.</summary>
    /// <value>The bounds size.</value>
    protected Size GetBoundsSize() => bounds.Size;

    /// <summary>
    /// Gets the size of the pixel buffer.
    /// </summary>
    protected int GetBufferSize()
    {
        return tileColumnCount * tileSize.Width * tileRowCount * tileSize.Height;
    }

    /// <summary>Loads this instance data into the cache.</summary>
    public virtual void LoadAll()
    {
        for (int i = 0; i < tileColumnCount; i++)
        {
            for (int j = 0; j < tileRowCount; j++)
            {
                LoadTile(i, j);
            }
        }
    }

    public virtual void WriteTypeName(BinaryWriter writer)
    {
        writer.Write(GetType().Name);
    }

    protected override void ReleaseManagedResources()
    {
        ArrayUtils.DisposeIfDisposable(pixels);
    }

    /// <summary>
    /// Calculates the position in the cache of the specified point.
    /// </summary>
    /// <returns>The specified point position in the cache.</returns>
    protected int GetTileIndex(int x, int y)
    {
        RasterTile tile = tiles[x / tileSize.Width][y / tileSize.Height];
        return tile.GetStartIndex() + MaskingHelper2.GetPixelIndex(
            x % tileSize.Width, y % tileSize.Height, tile.GetBounds().Size);
    }

    /// <summary>
    /// Gets the point from the cache with the specified coordinates.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The y.</param>
    /// <returns> point from the cache.</returns>
    protected int GetPixel(int x, int y)
    {
        return pixels[GetTileIndex(x, y)];
    }

    /// <summary>Gets the point from the cache with the specified position.</summary>
    /// <returns>point from the cache</returns>
    protected int GetPixel(int position)
    {
        return pixels[position];
    }

    /// <summary>
    /// Determines whether the cache holds a pixel at the specified position.
    /// </summary>
    /// <param name="position">Position of the pixel in the cache.</param>
    /// <returns>
    /// <c>true</c> if the position lies within its tile; otherwise, <c>false</c>.
    /// </returns>
    protected bool HasPixel(int position)
    {
        if (position < 0 || position >= pixels.Count)
        {
            return false;
        }

        int tileNumber = position / tilePixelCount;
        RasterTile tile = tiles[tileNumber / tileRowCount][tileNumber % tileRowCount];
        int offset = position % tilePixelCount;
        Rectangle tileBounds = tile.GetBounds();
        return offset < tileBounds.Width * tileBounds.Height;
    }

    protected Rectangle ClipRect(Rectangle rectangle)
    {
        return Rectangle.Intersect(
            new Rectangle(rectangle.X - bounds.X, rectangle.Y - bounds.Y, rectangle.Width, rectangle.Height),
            new Rectangle(0, 0, bounds.Width, bounds.Height));
    }

    private QueueSettings CreateQueueSettings<T>()
    {
        QueueSettings settings = QueueSettings.CreateDefault();
        Type type = typeof(T);
        Size blockSize = MaskingHelper2.GetSafeBlockSize(tileSize, Marshal.SizeOf(type.IsValueType ? type : typeof(IntPtr)));
        settings.SetBufferSize(blockSize.Width * blockSize.Height);
        return settings;
    }

    private void LoadTile(int column, int row)
    {
        RasterTile tile = tiles[column][row];
        if (tile.IsLoaded())
        {
            return;
        }

        int[] data = Image.LoadArgb32Pixels(tile.GetBounds());
        ArrayUtils.CopyElements(data, 0L, pixels, tile.GetStartIndex(), data.Length);
        tile.SetLoaded(true);
    }

    private sealed class RasterTile
    {
        private int startIndex;
        private Rectangle bounds;
        private bool loaded;

        public int GetStartIndex()
        {
            return startIndex;
        }

        public void SetStartIndex(int value)
        {
            startIndex = value;
        }

        public Rectangle GetBounds()
        {
            return bounds;
        }

        public void SetBounds(Rectangle value)
        {
            bounds = value;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void SetLoaded(bool value)
        {
            loaded = value;
        }
    }
}
