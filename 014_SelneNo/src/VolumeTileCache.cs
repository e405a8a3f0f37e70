using System;

/// <summary>
/// Caches four-dimensional data as padded tiles.
/// </summary>
/// <typeparam name="T0">The element type.</typeparam>
internal sealed class VolumeTileCache<T0>
{
    private readonly int offsetX;

    private readonly int paddedSizeX;

    private int offsetY;

    private int paddedSizeY;

    private int offsetZ;

    private int paddedSizeZ;

    private int offsetW;

    private int paddedSizeW;

    private T0[][,,] tiles;

    private readonly int sizeX;

    private readonly int sizeY;

    private readonly int sizeZ;

    private readonly int sizeW;

    /// <summary>
    /// Initializes a new instance of the <see cref="VolumeTileCache{T0}"/> class.
    /// </summary>
    /// <param name="rows">The rows.</param>
    /// <param name="columns">The columns.</param>
    /// <param name="pageHeight">The page height.</param>
    /// <param name="tileDepth">The tile depth.</param>
    /// <param name="subsampling">The subsampling.</param>
    /// <param name="autoExpanded">if set to <c>true</c> [automatic expanded].</param>
    /// <param name="incrementLength">if set to <c>true</c> [increment length].</param>
    /// <param name="deferAllocation">if set to <c>true</c> [defer allocation].</param>
    public VolumeTileCache(
        int rows, int columns, int pageHeight, int tileDepth, int subsampling = 3, bool autoExpanded = false,
        bool incrementLength = true, bool deferAllocation = false)
    {
        sizeX = rows;
        sizeY = columns;
        sizeZ = pageHeight;
        sizeW = tileDepth;

        // Padded size is size * subsampling + 6, e.g. 10 rows with subsampling 3 give 36. The
        // checked arithmetic throws OverflowException instead of wrapping. When incrementLength is
        // false, X and Y stay unpadded, but Z and W are always padded.
        this.paddedSizeX = incrementLength ? checked (rows * subsampling + 6) : rows;
        this.paddedSizeY = incrementLength ? checked (columns * subsampling + 6) : columns;
        this.paddedSizeZ = checked (pageHeight * subsampling + 6);
        this.paddedSizeW = checked (tileDepth * subsampling + 6);

        // With autoExpanded, logical index 0 sits mid-extent (36 gives offset 18), allowing
        // negative indices down to -18. Otherwise index 0 sits 3 cells in, leaving a 3-cell
        // margin.
        if (autoExpanded)
        {
            this.offsetX = incrementLength ? this.paddedSizeX / 2 : 0;
            this.offsetY = incrementLength ? this.paddedSizeY / 2 : 0;
            this.offsetZ = this.paddedSizeZ / 2;
            this.offsetW = this.paddedSizeW / 2;
        }
        else
        {
            this.offsetX = this.offsetY = incrementLength ? 3 : 0;
            this.offsetZ = this.offsetW = 3;
        }

        // One slot per padded X position; each tile is indexed [Y, Z, W].
        this.tiles = new T0[this.paddedSizeX][,,];

        // Deferred slots stay null until GetTile allocates them on first access.
        if (deferAllocation)
        {
            return;
        }

        for (var i = 0; i < this.paddedSizeX; i = checked (i + 1))
        {
            this.tiles[i] = this.CreateTile ();
        }
    }

    /// <summary>
    /// Gets the rows.
    /// </summary>
    /// <value>The rows.</value>
    public int GetSizeX()
    {
        return this.sizeX;
    }

    /// <summary>
    /// Gets the columns.
    /// </summary>
    /// <value>The columns.</value>
    public int GetSizeY()
    {
        return this.sizeY;
    }

    /// <summary>
    /// Gets the height of the page.
    /// </summary>
    /// <value>The height of the page.</value>
    public int GetSizeZ()
    {
        return this.sizeZ;
    }

    /// <summary>
    /// Gets the length of the tile.
    /// </summary>
    /// <value>The length of the tile.</value>
    public int GetSizeW()
    {
        return this.sizeW;
    }

    /// <summary>
    /// Gets the cache.
    /// </summary>
    /// <value>The cache.</value>
    public T0[][,,] GetTiles()
    {
        return this.tiles;
    }

    /// <summary>
    /// Sets the cache.
    /// </summary>
    /// <param name="cache">The cache.</param>
    /// <exception cref="System.NotSupportedException"></exception>
    public void SetTiles(T0[][,,] cache)
    {
        // Only the slot count must match; the sizes of the inner tiles are not checked.
        if (this.tiles.Length != cache.Length)
        {
            throw new NotSupportedException();
        }

        this.tiles = cache;
    }

    /// <summary>
    /// Gets the pages x.
    /// </summary>
    /// <value>The pages x.</value>
    public int GetPaddedSizeX()
    {
        return this.paddedSizeX;
    }

    /// <summary>
    /// Gets the pages y.
    /// </summary>
    /// <value>The pages y.</value>
    public int GetPaddedSizeY()
    {
        return this.paddedSizeY;
    }

    /// <summary>
    /// Gets the pages z.
    /// </summary>
    /// <value>The pages z.</value>
    public int GetPaddedSizeZ()
    {
        return this.paddedSizeZ;
    }

    /// <summary>
    /// Gets the length of the pages.
    /// </summary>
    /// <value>The length of the pages.</value>
    public int GetPaddedSizeW()
    {
        return this.paddedSizeW;
    }

    /// <summary>
    /// Gets or sets the element at the specified position.
    /// </summary>
    /// <value>The <typeparamref name="T0"/> element.</value>
    /// <param name="pageX">The page x.</param>
    /// <param name="pageY">The page y.</param>
    /// <param name="pageZ">The page z.</param>
    /// <param name="pageI">The page i.</param>
	[System.Runtime.CompilerServices.IndexerName("cyri")]
    public T0 this[int pageX, int pageY, int pageZ, int pageI]
    {
        get
        {
            // X selects the tile and the other three coordinates index inside it, each shifted by
            // its offset. An index outside the padded range throws IndexOutOfRangeException.
            return checked (this.GetTile (pageX) [pageY + this.offsetY, pageZ + this.offsetZ, pageI + this.offsetW]);
        }

        set
        {
            checked
            {
                this.GetTile (pageX) [pageY + this.offsetY, pageZ + this.offsetZ, pageI + this.offsetW] = value;
            }
        }
    }

    /// <summary>
    /// Structures the specified page.
    /// </summary>
    /// <param name="page">The page.</param>
    public Grid3D<T0> CreateView(int page)
    {
        return new Grid3D<T0> (
            this.GetTile (page), 
            this.offsetY, this.offsetZ, this.offsetW, this.paddedSizeY, this.paddedSizeZ, this.paddedSizeW, this.GetSizeY(), this.GetSizeZ(), this.GetSizeW());
    }

    /// <summary>
    /// Replaces the page with a newly allocated one.
    /// </summary>
    /// <param name="pageX">The page x.</param>
    public void AddTile(int pageX)
    {
        // Overwrites any existing tile at that position with a fresh, default-filled one.
        this.tiles[checked (pageX + this.offsetX)] = this.CreateTile ();
    }

    /// <summary>
    /// Replaces the specified page.
    /// </summary>
    /// <param name="pageSrc">The page src.</param>
    /// <param name="pageDst">The page dst.</param>
    public void ReplaceTile(int pageSrc, int pageDst)
    {
        // Afterwards both positions refer to the same array, so writes through one appear in the
        // other.
        this.tiles[checked (pageDst + this.offsetX)] = this.GetTile(pageSrc);
    }

    /// <summary>
    /// Assigns the values.
    /// </summary>
    /// <param name="pageX">The page x.</param>
    /// <param name="page">The page.</param>
    /// <param name="tileX">The tile x.</param>
    /// <param name="tileY">The tile y.</param>
    /// <param name="tileZ">The tile z.</param>
    /// <param name="tileWidth">Width of the tile.</param>
    /// <param name="tileHeight">Height of the tile.</param>
    /// <param name="tileDepth">The tile depth.</param>
    public void SetTile(int pageX, T0[,,] page, int tileX, int tileY, int tileZ, int tileWidth, int tileHeight, int tileDepth)
    {
        // Also replaces the Y, Z and W offsets and padded sizes for the whole cache: tileX becomes
        // the Y offset, and so on. This changes indexing of every tile and the size of tiles
        // created later.
        this.tiles[checked (pageX + this.offsetX)] = page;
        this.offsetY = tileX;
        this.offsetZ = tileY;
        this.offsetW = tileZ;
        this.paddedSizeY = tileWidth;
        this.paddedSizeZ = tileHeight;
        this.paddedSizeW = tileDepth;
    }

    private T0[,,] GetTile(int pageX)
    {
        var result = this.tiles[checked (pageX + this.offsetX)];
        // Reading an absent tile allocates and stores it, so even a get can grow memory.
        if (result == null)
        {
            result = this.CreateTile();
            this.tiles[checked (pageX + this.offsetX)] = result;
        }

        return result;
    }

    private T0[,,] CreateTile()
    {
        // Elements start as default(T0).
        T0[,,] page = new T0[this.paddedSizeY, this.paddedSizeZ, this.paddedSizeW];
        return page;
    }
}
