/// <summary>
/// Marks the formatting record (font, cell, table entry, watermark style) that a compared item
/// targets.
/// </summary>
internal interface IShapeStyle
{
}
