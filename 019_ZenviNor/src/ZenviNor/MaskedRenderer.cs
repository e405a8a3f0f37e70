/*
 * Wraps another bounds handler and puts itself in the middle of its drawing calls: Draw and Render
 * store the caller's filler or options and pass this object to the wrapped handler instead, so its
 * callbacks arrive at FillRegion and ApplyMaskPixels here. Those methods adjust each data entry
 * with its own index before and after handing the data to the stored target. Draw must run before
 * FillRegion and Render before ApplyMaskPixels, since the targets are only set there.
 */
#nullable disable
namespace ZenviNor;

internal sealed class MaskedRenderer : IBoundsHandler, IRegionRenderer, IRegionFiller, IRenderOptions2
{
  private readonly IBoundsHandler adapted;
  private IRegionFiller filler;
  private IRenderOptions2 options;
  private RenderOptions6 renderOptions;

  public MaskedRenderer(IBoundsHandler adapted) => this.adapted = adapted;

  public void FillRegion(
    Rectangle sourceRect,
    int[] data,
    Point trimLeftTop,
    Point trimRightDown)
  {
    for (int index1 = sourceRect.Left; index1 < sourceRect.Right; ++index1)
    {
      for (int index2 = sourceRect.Top; index2 < sourceRect.Bottom; ++index2)
      {
        // The index is row-major using sourceRect.Width, relative to Left and Top, so data
        // must hold Width * Height entries.
        int index3 = (index1 - sourceRect.Left) + (index2 - sourceRect.Top) * sourceRect.Width;
        // Each entry keeps only the bits it shares with its own index before the stored filler
        // runs; afterwards the index bits are set again. Example: value 13 at index 6 becomes 4,
        // and after the fill the result gets the bits of 6 ORed in.
        data[index3] &= index3;
      }
    }
    this.filler.FillRegion(sourceRect, data, trimLeftTop, trimRightDown);
    for (int index4 = sourceRect.Left; index4 < sourceRect.Right; ++index4)
    {
      for (int index5 = sourceRect.Top; index5 < sourceRect.Bottom; ++index5)
      {
        int index6 = (index4 - sourceRect.Left) + (index5 - sourceRect.Top) * sourceRect.Width;
        data[index6] |= index6;
      }
    }
  }

  public void Draw(Rectangle rect, IRegionFiller regionFiller)
  {
    this.filler = regionFiller;
    this.adapted.Draw(rect, (IRegionFiller) this);
  }

  public bool GetIsEmpty() => this.adapted.GetIsEmpty();

  public RenderOptions6 GetRegion() => this.adapted.GetRegion();

  public void Render(Rectangle srcRect, RenderOptions6 m, IRenderOptions2 u)
  {
    this.options = u;
    this.renderOptions = m;
    this.adapted.Render(srcRect, m, (IRenderOptions2) this);
  }

  public void ApplyMaskPixels(
    Rectangle r,
    byte[] data,
    Point p1,
    Point p2)
  {
    this.ApplyMaskPixels(r, data, p1, p2, (EntityAppearance) null);
  }

  public void ApplyMaskPixels(
    Rectangle r,
    byte[] data,
    Point p1,
    Point p2,
    EntityAppearance restFigures)
  {
    // Same adjustment on bytes; the index is cut to a byte, so the pattern repeats every 256
    // entries.
    for (int index = 0; index < data.Length; ++index)
      data[index] &= (byte) index;
    // A null restFigures selects the four-argument overload of the stored options.
    if (restFigures != null)
      this.options.ApplyMaskPixels(r, data, p1, p2, restFigures);
    else
      this.options.ApplyMaskPixels(r, data, p1, p2);
    for (int index = 0; index < data.Length; ++index)
      data[index] |= (byte) index;
  }
}
