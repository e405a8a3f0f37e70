/// <summary>
/// Whether a flood fill stops at a border colour or fills a surface colour.
/// </summary>
internal enum FillMode3
{
    Border,
    Surface,
}
