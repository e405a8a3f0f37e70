/// <summary>
/// Supplies a gradient color for each pixel. With AlignWithLayer, the gradient spans the layer
/// bounds and the offsets stay 0; otherwise it spans the canvas, and Combine first subtracts startX
/// and startY, so pixel (50, 40) with start (10, 10) is mapped at (40, 30). A GradientRenderer is
/// built only for a SolidGradient; for any other gradient, Combine returns 0.
/// </summary>
internal sealed class GradientFillRenderer : ICombiner
{
  private GradientRenderer renderer;

  private int offsetX;

  private int offsetY;

  public GradientFillRenderer(Aspose.PSD.Rectangle bounds, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IGradientFillSettings settings, int startX, int startY, Aspose.PSD.Size canvasSize)
  {
    int width;
    int height;
    if (settings.AlignWithLayer)
    {
      width = bounds.Width;
      height = bounds.Height;
    }
    else
    {
      width = canvasSize.Width;
      height = canvasSize.Height;
      offsetX = startX;
      offsetY = startY;
    }
    if (!(settings.Gradient is Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient))
      return;
    renderer = new GradientRenderer(settings, width, height);
  }

  public int Combine(int x, int y)
  {
    if (renderer != null)
      return renderer.MapPixel((double) (x - offsetX), (double) (y - offsetY));
    return 0;
  }
}
