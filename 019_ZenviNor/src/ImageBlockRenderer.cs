/// <summary>
/// Renders an element that must be an ITiffRasterData, or throws ArgumentException. In measure-only
/// mode it only sets the state's clip bounds to the raster's position and size. Otherwise it wraps
/// the pixel bytes in a StreamBundle and passes them, with position, size, color index and source
/// offset, to the state's canvas.
/// </summary>
internal sealed class ImageBlockRenderer : ProcessorBase2
{
	public override void Process(Element5 element, bool measureOnly, IRenderState state)
	{
		ITiffRasterData raster = element as ITiffRasterData;
		if (raster == null)
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		if (measureOnly)
		{
			state.SetClipBounds(new ZenviNor.Rectangle(raster.GetPosition(), new ZenviNor.Size((int)raster.GetWidth(), (int)raster.GetHeight())));
			return;
		}
		StreamBundle bundle = new StreamBundle();
		bundle.SetHeaderBytes(raster.GetPixelData().GetBytes());
		DrawingCanvas canvas = state.GetBrush();
		ZenviNor.Point position = raster.GetPosition();
		ZenviNor.Point sourceOffset = raster.GetSourceOffset();
		canvas.ExecuteDrawCommand(bundle, position.X, position.Y, raster.GetWidth(), raster.GetHeight(), raster.GetColorIndex(), sourceOffset.X, sourceOffset.Y, null, 0, (Brush2)2);
	}
}
