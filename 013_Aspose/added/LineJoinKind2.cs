/// <summary>
/// How two line segments are joined.
/// </summary>
internal enum LineJoinKind2
{
    Miter,
    Bevel,
    Round,
    Auto,
}
