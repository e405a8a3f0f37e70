/// <summary>
/// Draws text with a brush in a layout rectangle, using a font and a string format. DrawTo renders
/// through GDI+ DrawString, or through a custom-indent path. The unnamed method instead adds a
/// TextShape2 to a.cwdd(). MeasureBounds and DrawTo share a cache of GDI+ bounds and format, so a
/// measurement can be reused by the next draw. Equality and hash cover the base state, layout,
/// font, format and text, but not the cache.
/// </summary>
internal class TextDrawing : BrushPainter, IGraphicsPainter
{
  /// <summary>
  /// An empty RenderBounds or a null RenderFormat makes MeasureBounds or DrawTo rebuild both from
  /// layoutRect and stringFormat.
  /// </summary>
  protected System.Drawing.Font RenderFont;
  protected System.Drawing.RectangleF RenderBounds;
  protected System.Drawing.StringFormat RenderFormat;
  private SelneNo.RectangleF layoutRect;
  private SelneNo.Font font;
  private SelneNo.StringFormat stringFormat;
  private string text;

  public SelneNo.RectangleF GetLayoutRect() => this.layoutRect;

  public void SetLayoutRect(SelneNo.RectangleF a) => this.layoutRect = a;

  public SelneNo.Font GetFont() => this.font;

  public void SetFont(SelneNo.Font a) => this.font = a;

  public SelneNo.StringFormat GetStringFormat() => this.stringFormat;

  public void SetStringFormat(SelneNo.StringFormat a) => this.stringFormat = a;

  public string GetText() => this.text;

  public void SetText(string a) => this.text = a;

  /// <summary>
  /// True only when RuntimePlatform.IsNeverEnabled() returns false and a non-null format has the
  /// ExactAlignment flag.
  /// </summary>
  private bool UseExactAlignment()
  {
    SelneNo.StringFormat format = this.stringFormat;
    if (!RuntimePlatform.IsNeverEnabled())
    {
      if (format is not null)
        return (format.FormatFlags & SelneNo.StringFormatFlags.ExactAlignment) != 0;
    }
    return false;
  }

  public void SetRenderFont(System.Drawing.Font a)
  {
    // When the styles differ by numeric value, the passed font is replaced by a copy in the stored
    // font's style; this.font must be set first.
    if ((int)this.font.Style != (int)a.Style)
      a = new System.Drawing.Font(a, (System.Drawing.FontStyle)this.font.Style);
    this.RenderFont = a;
  }

  public override SelneNo.Rectangle MeasureBounds(System.Drawing.Graphics a)
  {
    System.Drawing.RectangleF bounds;
    SelneNo.StringFormat format;
    System.Drawing.StringFormat gdiFormat;
    SelneNo.RectangleF layout = this.layoutRect;
    format = this.stringFormat;
    // An empty layout with a custom character indent is measured by the base class, and the cache
    // is left untouched.
    if (layout.IsEmpty && format != null && !format.CustomCharIdent.IsEmpty)
      return base.MeasureBounds(a);
    bounds = this.RenderBounds;
    gdiFormat = this.RenderFormat;
    if (bounds.IsEmpty || gdiFormat == null)
    {
      bounds = SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(layout);
      gdiFormat = SelneNo.Extensions.StringFormatExtensions.ToGdiStringFormat(format);
      // measured stays empty on the exact-alignment branch, so the growth checks below leave the
      // adjusted box as it is.
      SelneNo.RectangleF measured = SelneNo.RectangleF.Empty;
      if (this.UseExactAlignment())
        bounds = AdjustForExactAlignment(this.text, this.RenderFont, bounds, gdiFormat, a);
      else
        measured.Size = GeometryConverter2.FromDrawing(a.MeasureString(this.text, this.RenderFont, bounds.Size));
      // The box only grows, to whole units: a measured size of 37.2 by 14.6 in a 30 by 10 box
      // makes it 38 by 15.
      if (bounds.Width < measured.Width)
        bounds.Width = (float) System.Math.Ceiling((double) measured.Width);
      if (bounds.Height < measured.Height)
        bounds.Height = (float) System.Math.Ceiling((double) measured.Height);
    }
    this.RenderBounds = bounds;
    this.RenderFormat = gdiFormat;
    SelneNo.RectangleF aligned = AlignBounds(layout, bounds, format);
    return RenderSurfaceBase.ToDeviceRectangle(a, this.PageUnit, aligned);
  }

  public override bool Equals(object obj)
  {
    if (obj is null)
      return false;
    if ((object)this == obj)
      return true;
    return obj is TextDrawing other && this.EqualsCore(other);
  }

  public override int GetHashCode()
  {
    // Null references count as zero. The render cache is left out, so measuring or drawing never
    // changes the hash.
    return ((((base.GetHashCode() * 397 ^ this.layoutRect.GetHashCode()) * 397 ^ (this.font != null ? this.font.GetHashCode() : 0)) * 397 ^ (this.stringFormat != null ? this.stringFormat.GetHashCode() : 0)) * 397 ^ (this.text != null ? this.text.GetHashCode() : 0));
  }

  public void __n8030d65253cafe937d3586e6(SelneNo.Graphics a)
  {
    FontSpec fontSpec = GdiConverter.ToGdiFont(this.font);
    BrushDescriptor brushDescriptor = BrushConverter3.ToBrushDefinition(this.GetBrush());
    // This shifts a copy of the stored layout rectangle down by the font ascent.
    SelneNo.RectangleF layout = this.GetLayoutRect();
    layout.Y += fontSpec.AscentPoints;
    // The origin comes from the shifted copy and the size from the stored rectangle; only Y moved,
    // so the sizes agree.
    TextShape2 shape = new TextShape2(fontSpec, brushDescriptor, (StrokeStyle) null, GeometryConverter2.ToDrawing(layout.Location), this.GetText(), GeometryConverter2.ToDrawing(this.layoutRect.Size), 0f);
    a.cwdd().AddChild(shape);
  }

  protected override void DrawTo(SelneNo.RasterImage rasterImage, System.Drawing.Bitmap gdi, System.Drawing.Graphics gfx, System.Drawing.Brush brush)
  {
    System.Drawing.Font gdiFont = this.RenderFont;
    if (gdiFont == null)
    {
      gdiFont = FontCacheManager.GetGdiFont(this.font, new CurveFactory(rasterImage.cwer));
      this.RenderFont = gdiFont;
    }
    // The font is disposed when this block ends, including one passed to SetRenderFont.
    using (gdiFont)
    {
      System.Drawing.RectangleF rectangleF = this.RenderBounds;
      System.Drawing.StringFormat gdiFormat = this.RenderFormat;
      if (rectangleF.IsEmpty || gdiFormat == null)
      {
        rectangleF = SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(this.layoutRect);
        gdiFormat = SelneNo.Extensions.StringFormatExtensions.ToGdiStringFormat(this.stringFormat);
        // Only the location is taken here, so the box keeps the layout size. MeasureBounds, by
        // contrast, also keeps the widened size.
        if (this.UseExactAlignment())
          rectangleF.Location = AdjustForExactAlignment(this.text, gdiFont, rectangleF, gdiFormat, gfx).Location;
      }
      this.RenderBounds = rectangleF;
      this.RenderFormat = gdiFormat;
      if (this.stringFormat == null || this.stringFormat.CustomCharIdent.IsEmpty)
      {
        // An empty layout rectangle draws from its X and Y point with no box, so the computed
        // rectangle goes unused then.
        if (this.layoutRect.IsEmpty)
          gfx.DrawString(this.text, gdiFont, brush, this.layoutRect.X, this.layoutRect.Y, gdiFormat);
        else
          gfx.DrawString(this.text, gdiFont, brush, rectangleF, gdiFormat);
      }
      else
        this.DrawCustomIndent(this.text, gdiFont, brush, this.layoutRect, gfx);
    }
    // Cleared because the font was disposed above, so the next DrawTo fetches one from
    // FontCacheManager.
    this.RenderFont = null;
  }

  private static SelneNo.RectangleF MeasureCharacterBounds(
    string text,
    System.Drawing.Font gdiFont,
    float width,
    float height,
    System.Drawing.Graphics gfx)
  {
    if (string.IsNullOrEmpty(text))
      return SelneNo.RectangleF.Empty;
    using System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip);
    // Only the first and last characters are measured, and their regions are joined; for a single
    // character both ranges coincide. The box sits at the origin, so the result's X is the ink
    // offset from the left edge.
    format.SetMeasurableCharacterRanges(new System.Drawing.CharacterRange[2]
    {
      new System.Drawing.CharacterRange(0, 1),
      new System.Drawing.CharacterRange(text.Length - 1, 1)
    });
    System.Drawing.RectangleF layoutRect = new System.Drawing.RectangleF(0.0f, 0.0f, width, height);
    System.Drawing.Region[] regions = gfx.MeasureCharacterRanges(text, gdiFont, layoutRect, format);
    regions[0].Union(regions[1]);
    System.Drawing.RectangleF unionBounds = regions[0].GetBounds(gfx);
    foreach (System.Drawing.Region region in regions)
      region.Dispose();
    return GeometryConverter2.FromDrawing(unionBounds);
  }

  private static SelneNo.RectangleF AlignBounds(
    SelneNo.RectangleF knowAsLayoutRectangle,
    System.Drawing.RectangleF boundingBox,
    SelneNo.StringFormat globalFormatting)
  {
    System.Drawing.RectangleF rectangleF = boundingBox;
    // A layout with a positive width times height, or no format, leaves the box as it is;
    // otherwise the layout acts as an anchor point.
    if (knowAsLayoutRectangle.Width * knowAsLayoutRectangle.Height > 0f || globalFormatting == null)
      return GeometryConverter2.FromDrawing(rectangleF);
    switch (globalFormatting.Alignment)
    {
      case SelneNo.StringAlignment.Near:
        break;
      case SelneNo.StringAlignment.Center:
        // Example: for a box at anchor X 100 with width 40, Center gives X 80 and Far gives X 60.
        rectangleF.X -= rectangleF.Width / 2f;
        break;
      case SelneNo.StringAlignment.Far:
        rectangleF.X = knowAsLayoutRectangle.X - rectangleF.Width;
        break;
      default:
        throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312533996), StringDecoder.DecodeString(312533987));
    }
    // Vertical alignment shifts the same, horizontally aligned box, so the result is that one
    // box shifted on both axes.
    switch (globalFormatting.LineAlignment)
    {
      case SelneNo.StringAlignment.Near:
        break;
      case SelneNo.StringAlignment.Center:
        rectangleF.Y -= rectangleF.Height / 2f;
        break;
      case SelneNo.StringAlignment.Far:
        rectangleF.Y = knowAsLayoutRectangle.Y - rectangleF.Height;
        break;
      default:
        throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312534003), StringDecoder.DecodeString(312533894));
    }
    return GeometryConverter2.FromDrawing(rectangleF);
  }

  private static System.Drawing.RectangleF AdjustForExactAlignment(
    string text,
    System.Drawing.Font font,
    System.Drawing.RectangleF boundingBox,
    System.Drawing.StringFormat globalFormatting,
    System.Drawing.Graphics gfx)
  {
    if (globalFormatting is null)
      return boundingBox;
    // The caller's pixel offset mode is restored in the finally block, even if measuring with Half
    // throws.
    System.Drawing.Drawing2D.PixelOffsetMode pixelOffsetMode = gfx.PixelOffsetMode;
    try
    {
      gfx.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
      SelneNo.RectangleF measured = MeasureCharacterBounds(text, font, boundingBox.Width, boundingBox.Height, gfx);
      SelneNo.StringAlignment alignment = (SelneNo.StringAlignment) globalFormatting.Alignment;
      switch (alignment)
      {
        case SelneNo.StringAlignment.Near:
          // Near shifts the box left by the ink offset, so the first glyph's ink starts at the
          // box's left edge.
          boundingBox.X -= measured.X;
          break;
        case SelneNo.StringAlignment.Center:
          // Center and Far set the passed format to Near because the box itself is moved; callers
          // then cache that changed format in RenderFormat.
          globalFormatting.Alignment = System.Drawing.StringAlignment.Near;
          // For example, box width 100, measured width 60 and measured X 4 move the box X by
          // 20 - 2 = 18.
          boundingBox.X += (boundingBox.Width - measured.Width) / 2f;
          boundingBox.X -= measured.X / 2f;
          break;
        case SelneNo.StringAlignment.Far:
          globalFormatting.Alignment = System.Drawing.StringAlignment.Near;
          // Example: box X 0, width 100, measured X 4 and width 60 give X = 100 - 60 - 4 = 36.
          boundingBox.X = boundingBox.Right - measured.Width - measured.X;
          break;
        default:
          throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312533906), StringDecoder.DecodeString(312533987));
      }
      boundingBox.Width = (float) System.Math.Max((double) boundingBox.Width, System.Math.Ceiling((double) measured.Width));
      boundingBox.Height = (float) System.Math.Max((double) boundingBox.Height, System.Math.Ceiling((double) measured.Height));
    }
    finally
    {
      gfx.PixelOffsetMode = pixelOffsetMode;
    }
    return boundingBox;
  }

  private void DrawCustomIndent(
    string text,
    System.Drawing.Font gdiFont,
    System.Drawing.Brush brush,
    SelneNo.RectangleF knowAsLayoutRectangle,
    System.Drawing.Graphics gfx)
  {
    // The container limits the transform change below to this drawing, and EndContainer restores
    // the earlier state.
    System.Drawing.Drawing2D.GraphicsContainer state = gfx.BeginContainer();
    SelneNo.SizeF size = knowAsLayoutRectangle.Size;
    if ((this.stringFormat.FormatFlags & SelneNo.StringFormatFlags.DirectionVertical) != 0)
    {
      // Vertical text swaps width and height. From an identity transform, rotating about the
      // top-left corner and then appending a shift by the width maps line offset v to x = X + W -
      // v, so the rotated box covers the original rectangle.
      size = new SelneNo.SizeF(knowAsLayoutRectangle.Height, knowAsLayoutRectangle.Width);
      System.Drawing.Drawing2D.Matrix transform = gfx.Transform;
      System.Drawing.PointF point = new System.Drawing.PointF(knowAsLayoutRectangle.X, knowAsLayoutRectangle.Y);
      transform.RotateAt(90f, point);
      transform.Translate(knowAsLayoutRectangle.Width, 0.0f, System.Drawing.Drawing2D.MatrixOrder.Append);
      gfx.Transform = transform;
    }
    ImagingConverter.MeasureWrappedText(gfx, text, gdiFont, knowAsLayoutRectangle.Location, size, this.stringFormat, brush);
    gfx.EndContainer(state);
  }

  private bool EqualsCore(TextDrawing other)
  {
    // Font and format are compared through object.Equals, so two nulls match.
    if (!base.Equals((object) other) || !this.layoutRect.Equals((object) other.layoutRect) || !object.Equals((object) this.font, (object) other.font) || !object.Equals((object) this.stringFormat, (object) other.stringFormat))
      return false;
    return this.text == other.text;
  }
}
