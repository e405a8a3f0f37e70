/*
 * Abstract renderer that keeps an overlay color. Subclasses implement DrawOverlay to paint onto a
 * System.Drawing bitmap through its Graphics, given a background color.
 */
using System.Drawing;
using Aspose.PSD.FileFormats.Core;

namespace Aspose.PSD
{
  internal abstract class OverlayRenderer : ObjectBase
  {
    private Aspose.PSD.Color overlayColor;

    protected abstract void DrawOverlay(
      RasterImage RasterImage,
      System.Drawing.Bitmap bitmap,
      System.Drawing.Graphics graphics,
      System.Drawing.Color backgroundColor);

    protected OverlayRenderer()
    {
    }
  }
}
