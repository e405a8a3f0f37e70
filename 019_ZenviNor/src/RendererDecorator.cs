/*
 * Wraps another region filler, running IndexMaskUtils.MaskInts on the pixel array before passing
 * it and the other arguments unchanged to the wrapped filler.
 */
using ZenviNor;

internal sealed class RendererDecorator : IRegionFiller
{
  private readonly IRegionFiller inner;

  public RendererDecorator(IRegionFiller inner) => this.inner = inner;

  public void FillRegion(
    Rectangle bounds,
    int[] pixels,
    Point start,
    Point end)
  {
    IndexMaskUtils.MaskInts(pixels);
    this.inner.FillRegion(bounds, pixels, start, end);
  }
}
