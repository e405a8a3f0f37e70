/*
 * Samples the gradient at every pixel of the given bounds and passes the resulting int array to
 * the layout writer; the gradient keeps the constructor's size.
 */
using ZenviNor;

[StringValue]
internal sealed class PixelRenderer : IBoundsAware
{
	private readonly ILayoutWriter layoutWriter;

	private GradientRenderer gradient;

	internal PixelRenderer(ILayoutWriter writer, Rectangle bounds, IGraphicStyle style)
	{
		layoutWriter = writer;
		gradient = new GradientRenderer(style, bounds.Width, bounds.Height);
	}

	public void SetBounds(Rectangle
		bounds)
	{
		int[] array = new int[bounds.Height * bounds.Width];
		for (int i = 0; i < bounds.Height; i++)
		{
			for (int j = 0; j < bounds.Width; j++)
			{
				// Row-major order: with a width of 10, pixel j=3, i=2 lands at index 23.
				array[i * bounds.Width + j] = gradient.Sample(j, i);
			}
		}
		layoutWriter.Layout(bounds, array);
	}
}
