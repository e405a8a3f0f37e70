/// <summary>
/// Gives the mask alpha for a pixel in bits 24–31. Inside the mask rectangle, it reads alto at the
/// row-major offset (y − top) × maskWidth + (x − left), so with left 10, top 5 and width 20, pixel
/// (12, 7) reads byte 42. Outside the rectangle, it returns DefaultColor shifted left by 24.
/// </summary>
internal sealed class LayerMaskAlphaSource2 : LayerMaskAlphaBase
{
  private int left;

  private int top;

  private int maskWidth;

  private int maskHeight;

  private int defaultAlpha;

  public LayerMaskAlphaSource2(ChunkedByteArray maskData, Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData mask, byte opacity)
    : base(opacity)
  {
    alto = maskData;
    left = mask.Left;
    maskWidth = mask.Right - left;
    top = mask.Top;
    maskHeight = mask.Bottom - top;
    defaultAlpha = mask.DefaultColor << 24;
  }

  public override int GetMaskAlpha(int x, int y, int width)
  {
    int num = x - left;
    int num2 = y - top;
    if (num < 0 || num2 < 0 || num >= maskWidth || num2 >= maskHeight)
      return defaultAlpha;
    return alto[(long)(num2 * maskWidth + num)] << 24;
  }
}
