/// <summary>
/// Maps a SelneNo rectangle to a BrushDescriptor through a single CreateShape call.
/// </summary>
internal interface IBoundsMapper
{
    BrushDescriptor CreateShape(SelneNo.RectangleF bounds);
}
