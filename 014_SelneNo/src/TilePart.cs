/// <summary>
/// Three stream positions for one tile part: its start, the end of its header and its end.
/// </summary>
internal sealed class TilePart
{
    public long StartPosition { get; set; }

    public long EndHeader { get; set; }

    public long EndPosition { get; set; }
}
