/// <summary>
/// Handles a LevelRecord. A flipped secondary image is disposed first. A new unflipped raster sized
/// like the primary replaces it, and the record's raster operation is stored.
/// </summary>
internal sealed class SourceResolver : EntityReaderBase
{
  internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
  {
    if (context.GetSecondaryFont() != null && context.GetFlipped())
      RasterOperationRenderer.DisposeSource(context);
    RasterImage3 image = new RasterImage3(context.GetPrimaryFont().GetWidth(), context.GetPrimaryFont().GetHeight());
    context.SetSecondaryFont(image);
    context.SetFlipped(false);
    LevelRecord level = (LevelRecord) record;
    context.SetRasterOperation(level.GetData());
  }
}
