/*
 * Resizes the renderer to the size MeasureShape returns for the current index within the given
 * glyph-run bounds.
 */
using SelneNo;

internal abstract class CanvasResizer : ShapeLayoutBase
{
	private readonly ObjectArrayList targetRenderer;

	protected virtual ObjectArrayList GetTargetRenderer()
	{
		return targetRenderer;
	}

	protected override void ResizeCanvas(GlyphRunBounds bounds)
	{
		SizeF sizeF = MeasureShape(GetCurrentIndex(), bounds);
		GetRenderer().SetSize(sizeF.Width, sizeF.Height);
	}
}
