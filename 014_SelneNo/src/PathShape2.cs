/*
 * Fills a path with the operation's brush, either through the rendering engine in Render or
 * through GDI+ on the raster path, where GetClipBounds builds a GDI+ path that RenderRaster then
 * uses and disposes.
 */
using System;
using Aspose.Rendering;
using SelneNo;
using SelneNo.Extensions;

internal sealed class PathShape2 : BrushedDrawOperation, IGraphicsRenderer
{
  private GraphicsPath path;
  private System.Drawing.Drawing2D.GraphicsPath gdiPath;

  public PathShape2()
  {
  }

  public GraphicsPath GetPath()
  {
    return this.path;
  }

  public void SetPath(GraphicsPath value)
  {
    this.path = value;
  }

  public override bool Equals(object obj)
  {
    bool flag;
    if (obj == null)
      flag = false;
    else if (object.ReferenceEquals((object) this, obj))
    {
      flag = true;
    }
    else
    {
      if (obj.GetType() != this.GetType())
        flag = false;
      else
        flag = this.EqualsCore((PathShape2) obj);
    }
    return flag;
  }

  public override int GetHashCode()
  {
    // A null path adds 0 to the hash, which matches Equals treating two null paths as equal.
    return base.GetHashCode() * 397 ^ (this.path != null ? this.path.GetHashCode() : 0);
  }

  public void Render(Graphics graphics)
  {
    BrushBase color = BrushConverter2.FromImagingBrush(this.GetBrush());
    GarmenixPath garmenixPath = GdiConversions.ToGarmenixPath(this.GetPath());
    garmenixPath.ayjh(color);
    graphics.dnzw().qoz(garmenixPath);
  }

  public override Rectangle GetClipBounds(System.Drawing.Graphics graphics)
  {
    // Any earlier cached path is disposed before it is replaced, and the new one is kept for
    // RenderRaster to reuse.
    if (this.gdiPath != null)
      this.gdiPath.Dispose();
    this.gdiPath = this.path.ToGdiGraphicsPath();
    System.Drawing.RectangleF bounds = this.gdiPath.GetBounds(new System.Drawing.Drawing2D.Matrix());
    // Pads each side by 1/33 of the size: a 330 by 66 box grows by 10 and 2 per side, to 350 by
    // 70.
    bounds.Inflate(bounds.Width / 33f, bounds.Height / 33f);
    return RasterRenderer.GetBoundsInflated(graphics, (System.Drawing.GraphicsUnit) this.GetUnit(), GraphicsConversions.ToAspose(bounds));
  }

  protected override void RenderRaster(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
  {
    // Reuses the path from GetClipBounds when it exists; the finally block disposes and clears it
    // in every case, so the next render builds it again.
    if (this.gdiPath == null)
      this.gdiPath = this.path.ToGdiGraphicsPath();
    try
    {
      graphics.FillPath(brush, this.gdiPath);
    }
    finally
    {
      this.gdiPath.Dispose();
      this.gdiPath = (System.Drawing.Drawing2D.GraphicsPath) null;
    }
  }

  private bool EqualsCore(PathShape2 other)
  {
    return base.Equals((object) other) && object.Equals((object) this.path, (object) other.path);
  }
}
