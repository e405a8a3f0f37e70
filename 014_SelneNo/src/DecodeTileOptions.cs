/// <summary>
/// Holds decoding settings only. Nothing here checks ranges or ordering, so the area corners,
/// Reduce, Layer and tile number are kept exactly as set.
/// </summary>
internal sealed class DecodeTileOptions
{
    /// <summary>
    ///     Gets or sets the  resolution-level of the tile layer
    /// </summary>
    public int Reduce { get; set; }

    /// <summary>
    ///     Gets or sets the  quality-level of the tile layer
    /// </summary>
    public int Layer { get; set; }
    /// <summary>
    ///     Gets or sets the X0 position of the decoding area (tile id map area) in the region of interest (image)
    /// </summary>
    public int DecodingAreaX0 { get; set; }
    /// <summary>
    ///     Gets or sets the y0 position of the decoding area (tile id map area) in the region of interest (image)
    /// </summary>
    public int DecodingAreaY0 { get; set; }

    /// <summary>
    ///     Gets or sets the x1 position of the decoding area (tile id map area) in the region of interest (image)
    /// </summary>
    public int DecodingAreaX1 { get; set; }

    /// <summary>
    ///     Gets or sets the y1 position of the decoding area (tile id map area) in the region of interest (image)
    /// </summary>
    public int DecodingAreaY1 { get; set; }

    /// <summary>
    ///     Gets or sets the number of tile to decode inside the decoding area of the tuile id map.
    /// The number corresponds to the sequence number of the packet start marker (required)
    /// </summary>
    public int NumberTileToDecode { get; set; }
}
