partial struct TileHeader
{
    public uint Width;

    public uint Height;

    public TileHeader.FaceUpdateKind Mode;

    /// <summary>
    /// The offsets are unsigned, so a tile position cannot be negative.
    /// </summary>
    public uint OffsetX;

    public uint OffsetY;
}
