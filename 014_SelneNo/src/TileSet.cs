/// <summary>
/// Holds a tile array. The property stores the given reference without copying it.
/// </summary>
internal sealed class TileSet
{
    private ImageTileState[] tiles;

    /// <summary>
    /// Gets or sets the tiles.
    /// </summary>
    /// <value>The tiles.</value>
    public ImageTileState[] Tiles
    {
        get
        {
            return tiles;
        }
        set
        {
            tiles = value;
        }
    }
}
