/*
 * Renders a drawing group into a raster, either onto a bitmap visitor's own bitmap or into a new
 * image that is encoded and returned as a texture. A layer can be given another layer whose
 * canvas, image and bounds it reuses. That link serves only the next Visit or RenderToImage call,
 * since both clear it first. RenderToImage then draws the group, updates the stored bounds, and
 * sizes the texture to those bounds stretched to the image's aspect ratio.
 */
using System;
using System.IO;

internal sealed class RenderLayer : DrawingGroup
{
  private RenderLayer shared;
  private bool isVisible;
  private RasterImage3 image;
  private RasterCanvas2 canvas;
  private Vector3D2 minBounds;
  private Vector3D2 maxBounds;

  internal RenderLayer(bool isVisible, RenderLayer shared = null)
  {
    this.SetIsVisible(isVisible);
    this.shared = shared;
  }

  internal bool GetIsVisible() => this.isVisible;

  private void SetIsVisible(bool value) => this.isVisible = value;

  internal RasterImage3 GetDimensions() => this.image;

  private void SetDimensions(RasterImage3 value) => this.image = value;

  internal RasterCanvas2 GetTransform2() => this.canvas;

  private void SetTransform2(RasterCanvas2 value) => this.canvas = value;

  internal Vector3D2 GetMinBounds() => this.minBounds;

  private void SetMinBounds(Vector3D2 value) => this.minBounds = value;

  internal Vector3D2 GetMaxBounds() => this.maxBounds;

  private void SetMaxBounds(Vector3D2 value) => this.maxBounds = value;

  internal override void Visit(VisualNode node)
  {
    if (node is BitmapRenderVisitor visitor)
    {
      RenderLayer sharedLayer = this.shared;
      this.shared = null;
      if (sharedLayer == null)
      {
        Matrix42 matrix = Matrix42.Identity();
        AffineMatrix8 affine = visitor.GetCanvas().GetAffineTransform();
        // Entries 0, 2 and 4 of the affine array fill the first row and entries 1, 3 and 5 the
        // second, while the third and fourth rows stay identity; with no affine transform the
        // identity matrix is used.
        if (affine != null)
          matrix = new Matrix42(affine.ToArray()[0], affine.ToArray()[2], 0.0f, affine.ToArray()[4], affine.ToArray()[1], affine.ToArray()[3], 0.0f, affine.ToArray()[5], 0.0f, 0.0f, 1f, 0.0f, 0.0f, 0.0f, 0.0f, 1f);
        this.SetTransform2(new RasterCanvas2(matrix, (IColorSource) new PixelGridAdapter(visitor.GetContextBitmap())));
        this.GetTransform2().Allocate();
      }
      else
        this.SetTransform2(sharedLayer.GetTransform2());
      NodeDispatcher.WriteRoot(this.GetTransform2(), (DrawingGroup) this);
      return;
    }
    base.Visit(node);
  }

  internal override BitmapTexture RenderToImage(Transform2 transform, ImageFormatId format = null)
  {
    RenderLayer sharedLayer = this.shared;
    this.shared = null;
    if (sharedLayer == null)
    {
      float m11 = (float) transform.GetM11();
      float m21 = (float) transform.GetM21();
      float offsetX = (float) transform.GetOffsetX();
      float m12 = (float) transform.GetM12();
      float m22 = (float) transform.GetM22();
      float offsetY = (float) transform.GetOffsetY();
      Matrix42 matrix = new Matrix42(m11, m21, 0.0f, offsetX, m12, m22, 0.0f, offsetY, 0.0f, 0.0f, 1f, 0.0f, 0.0f, 0.0f, 0.0f, 1f);
      float width = ViewportMath.MeasureWidth(matrix);
      float height = ViewportMath.MeasureHeight(matrix);
      float halfWidth = width * 0.5f;
      float halfHeight = height * 0.5f;
      // Maps -1..1 onto 0..size on each axis: with width 200 the half is 100, so x = -1 lands at 0
      // and x = 1 lands at 200.
      Matrix42 viewMatrix = new Matrix42(halfWidth, 0.0f, 0.0f, halfWidth, 0.0f, halfHeight, 0.0f, halfHeight, 0.0f, 0.0f, 1f, 0.0f, 0.0f, 0.0f, 0.0f, 1f);
      // The int cast truncates, so a measured width of 199.7 gives a 199-pixel image.
      this.SetDimensions(new RasterImage3((int) width, (int) height));
      this.SetTransform2(new RasterCanvas2(viewMatrix, (IColorSource) new PixelGridAdapter(this.GetDimensions())));
      this.GetTransform2().Present(this.GetPaint());
      this.GetTransform2().Allocate();
      // The bounds start inverted so that they hold no extent until Recalculate widens them.
      this.SetMinBounds(new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue));
      this.SetMaxBounds(new Vector3D2(double.MinValue, double.MinValue, double.MinValue));
    }
    else
    {
      this.SetDimensions(sharedLayer.GetDimensions());
      this.SetTransform2(sharedLayer.GetTransform2());
      this.SetMinBounds(sharedLayer.GetMinBounds());
      this.SetMaxBounds(sharedLayer.GetMaxBounds());
    }
    NodeDispatcher.WriteRoot(this.GetTransform2(), (DrawingGroup) this);
    Vector3D2 min = this.GetMinBounds();
    Vector3D2 max = this.GetMaxBounds();
    // The bounds are updated even for a hidden layer, because the visibility check comes after
    // this call.
    this.Recalculate(ref min, ref max, new Transform2(), false);
    this.SetMinBounds(min);
    this.SetMaxBounds(max);
    if (!this.GetIsVisible())
      return null;
    if (format == null)
      format = ImageFormatId.GetPng();
    // The initial capacity allows four bytes per pixel of the raster, and the stream grows if the
    // encoding needs more.
    using (MemoryStream stream = new MemoryStream(this.GetDimensions().GetWidth() * this.GetDimensions().GetHeight() * 4))
    {
      this.GetDimensions().Write6((Stream) stream, format);
      float extentX = (float) Math.Abs(max.GetX() - min.GetX());
      float extentY = (float) Math.Abs(max.GetY() - min.GetY());
      float ratio = (float) this.GetDimensions().GetWidth() / (float) this.GetDimensions().GetHeight();
      // One extent is widened so the extents match the image's aspect: a 200x100 image (ratio 2)
      // with extents 10x10 gives 20x10, while extents of 40x10 give 40x20.
      if ((double) (extentX / extentY) > (double) ratio)
        extentY = extentX / ratio;
      else
        extentX = extentY * ratio;
      this.GetDimensions().Dispose();
      // The texture is centered on the origin, with its corner at half the extents negated.
      BitmapTexture texture = new BitmapTexture(new Vector3D2((double) (-extentX / 2f), (double) (-extentY / 2f)), new FloatPoint(extentX, extentY), stream.ToArray());
      texture.SetParent(this.GetParent());
      return texture;
    }
  }
}
