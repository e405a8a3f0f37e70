/// <summary>
/// Polygon fill rule: Alternate is 1 and Winding is 2, so the default value 0 matches neither
/// member.
/// </summary>
internal enum PolygonFillMode
{
    Alternate = 1,
    Winding = 2
}
