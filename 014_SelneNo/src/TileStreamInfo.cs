/// <summary>
/// Holds per-tile bookkeeping as settable properties: counts of tile parts, markers and packets,
/// next to the arrays that index them, with no logic or validation.
/// </summary>
internal sealed class TileStreamInfo
{
    public uint TileNumber { get; set; }

    public uint NumberTileParts { get; set; }

    public uint CurrentNumberTileParts { get; set; }

    public uint CurrentTilePartIndex { get; set; }

    public TilePart[] TilePartIndex { get; set; }

    public int MarkersNumber { get; set; }

    public ChunkDescriptor[] Markers { get; set; }

    public uint MaxMarkerNumbers { get; set; }

    public uint NumberPacket { get; set; }

    public SegmentBounds[] PacketIndex { get; set; }
}
