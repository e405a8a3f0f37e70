/// <summary>
/// Renders a text frame shape by passing its figures, shading, bounds, font factory and log to
/// elz.bbon. ShapePathBuilder.CreatePath then turns that result into a ShapeGroup.
/// </summary>
internal sealed class ShadedShapeRenderer
{
	public ShadedShapeRenderer()
	{
	}

	internal static ShapeGroup Render(TextFrameShape shape, PathFigure[] figures, ZenbeMex.Shading shading, System.Drawing.RectangleF bounds, IFontFactory fontFactory, ILogSink log)
	{
		return ShapePathBuilder.CreatePath(elz.bbon(shape, figures, shading, bounds, fontFactory, log));
	}
}
