/*
 * Rasterizes a shape group into PNG bytes. The convenience overloads work on the ShapeGroup that
 * aaec returns when given a fresh dictionary. They optionally rescale it and take bounds from
 * BoundsCalculator when the bounds are empty, then pass it to the core overload. The core overload
 * sizes a bitmap from the bounds and the resolution, shifts the group's transform so the bounds'
 * corner lands at the origin, draws the group and encodes the bitmap as PNG.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal static class ImageRenderer
{
  public static byte[] RenderToBytes(
    ShapeGroup group,
    float resolution,
    ColorValue2 background,
    ContextOptions2 ratio,
    GraphicsRenderer renderer,
    RectangleF bounds)
  {
    ShapeGroup copy = (ShapeGroup) group.aaec(new Dictionary<object, object>());
    // Scaling happens before any bounds are measured, so computed bounds reflect the scaled
    // drawing.
    new ScalingVisitor().ScaleByRatio((Drawable) copy, ratio, (ContextOptions2) 1);
    if (bounds.IsEmpty)
      bounds = new BoundsCalculator().dtwu((Drawable) copy);
    return ImageRenderer.RenderToBytes(copy, bounds, resolution, background, renderer);
  }

  public static byte[] RenderToBytes(
    ShapeGroup group,
    float resolution,
    ColorValue2 background,
    ContextOptions2 ratio,
    IChainable chain,
    RectangleF bounds)
  {
    return ImageRenderer.RenderToBytes(group, resolution, background, ratio, new GraphicsRenderer(chain), bounds);
  }

  public static byte[] RenderToBytes(Drawable node, RectangleF bounds, float resolution, IChainable chain)
  {
    ShapeGroup copy = (ShapeGroup) node.aaec(new Dictionary<object, object>());
    GraphicsRenderer renderer = new GraphicsRenderer(chain);
    return ImageRenderer.RenderToBytes(copy, bounds, resolution, (ColorValue2) null, renderer);
  }

  public static byte[] RenderToBytes(ShapeGroup group, RectangleF bounds, float resolution, ColorValue2 background, GraphicsRenderer renderer)
  {
    // The pixel sizes come from dpqu of each bound and the resolution; if either is 0, no bitmap
    // is made and null is returned.
    int width = UnitConverter.dpqu((double) bounds.Width, (double) resolution);
    int height = UnitConverter.dpqu((double) bounds.Height, (double) resolution);
    if (width == 0 || height == 0)
      return (byte[]) null;
    // The translation is appended to the group's own transform, and a transform is created first
    // if the group has none; the group passed in keeps this change after the call.
    if (group.bcgj() == null)
      group.bcgj(new TransformMatrix());
    group.bcgj().elfp(-bounds.X, -bounds.Y, MatrixOrder.Append);
    MemoryStream memoryStream;
    using (Bitmap2 bitmap = new Bitmap2(width, height, resolution, resolution))
    {
      using (GraphicsCanvas canvas = new GraphicsCanvas((IGraphicsSurface) bitmap))
      {
        // The background is optional; with null, the bitmap gets no fill before drawing.
        if (background != null)
          canvas.afct(background, 0.0f, 0.0f, (float) bitmap.cbow(), (float) bitmap.cbox());
        canvas.afcx();
        renderer.RenderNodeInContext((Drawable) group, canvas);
      }
      // PNG encoding runs after the canvas has been disposed but while the bitmap is still alive.
      memoryStream = new MemoryStream();
      bitmap.cvfz((Stream) memoryStream, ImageFormat3.Png);
    }
    using (MemoryStream memoryStream1 = memoryStream)
      return StreamUtil.ReadAllBytes((Stream) memoryStream1);
  }
}
