namespace Aspose.Drawing.Drawing2D
{
    /// <summary>
    /// How a brush repeats its texture or gradient past its bounds (metafile brush records carry these values).
    /// </summary>
    public enum WrapMode
    {
        Tile = 0,
        TileFlipX = 1,
        TileFlipY = 2,
        TileFlipXY = 3,
        Clamp = 4,
    }
}
