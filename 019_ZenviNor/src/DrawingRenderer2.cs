/*
 * Replays a node tree onto a CommandRecorder as drawing commands. Draw switches the recorder to
 * pixels at scale 1, opens a recording and lets the root node visit this renderer. The visit
 * callbacks then emit strings, paths and images. BeginNode and EndNode bracket each node by
 * pushing the world transform and clip onto stacks and popping them back, so a node's transform
 * and clip apply to its children but not to its siblings. Brushes and images are kept in a list
 * and disposed once Draw finishes. MeasureSize and MeasureScale wrap Draw in an offset-and-scale
 * world transform built from unit-to-point conversions.
 */
using System;
using System.Collections.Generic;
using System.IO;

#nullable disable
internal sealed class DrawingRenderer2 : VisualNode
{
  /// <summary>
  /// Created once in the static constructor and shared by every DrawString and LabeledShape call.
  /// </summary>
  private static readonly TextFormat3 defaultFormat;
  private readonly CommandRecorder recorder;
  private readonly Stack<AffineMatrix7> transformStack;
  private readonly Stack<ShapeBuilder> clipStack;
  private readonly PathRecordHandler pathHandler;
  /// <summary>
  /// Brushes and images passed to the recorder; they are disposed only after EndRecording in Draw,
  /// and then the list is cleared.
  /// </summary>
  private readonly List<IDisposable> disposables;

  static DrawingRenderer2() => DrawingRenderer2.defaultFormat = new TextFormat3();

  public DrawingRenderer2(CommandRecorder surface)
  {
    if (surface == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923558065));
    this.recorder = surface;
    // A null world transform is replaced with a new matrix, so CreateOffsetMatrix and BeginNode
    // always have a matrix to read.
    if (this.recorder.GetWorldTransform() == null)
      this.recorder.SetWorldTransform(new AffineMatrix7());
    this.transformStack = new Stack<AffineMatrix7>();
    this.clipStack = new Stack<ShapeBuilder>();
    this.pathHandler = new PathRecordHandler();
    this.disposables = new List<IDisposable>();
  }

  public void Draw(NodeBase5 obj)
  {
    if (obj == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923558139));
    // The caller's units and scale are saved because drawing runs in pixels at scale 1; the outer
    // finally restores them.
    GraphicsUnit unitType = this.recorder.GetUnits();
    float unitScale = this.recorder.GetScale();
    this.recorder.SetUnits(GraphicsUnit.Pixel);
    this.recorder.SetScale(1f);
    this.recorder.BeginRecording();
    TempFileManager tempFiles = new TempFileManager();
    try
    {
      // The font cache is reset before and after the visit, so each Draw starts and ends with a
      // fresh instance.
      FontCache3.ResetInstance();
      try
      {
        FontCache3.GetInstance().Initialize(true);
        // A disabled root draws nothing, but recording is still opened and closed.
        if (obj.IsEnabled())
          obj.Visit(this);
      }
      finally
      {
        // If recording is still active, it is ended and a new one is opened; the outer finally's
        // EndRecording then closes that second recording.
        if (this.recorder.IsRecording())
        {
          this.recorder.EndRecording();
          this.recorder.BeginRecording();
        }
        FontCache3.ResetInstance();
      }
    }
    finally
    {
      ((IDisposable) tempFiles).Dispose();
      this.recorder.EndRecording();
      foreach (IDisposable disposable in this.disposables)
        disposable.Dispose();
      this.disposables.Clear();
      // Scale and units are put back in reverse order of how they were set, also when an
      // exception escapes.
      this.recorder.SetScale(unitScale);
      this.recorder.SetUnits(unitType);
    }
  }

    public ZenviNor.SizeF MeasureSize(NodeBase5 obj, ZenviNor.SizeF size, float x, float y, float scale)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923558139));
        }
        else
        {
            if (scale <= 0f)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923561753));
            }
            // The scale is prepended, so it acts in the drawing's own space before the
            // translation. At scale 2, a local point (10,0) becomes (20,0) and is then offset by
            // (x,y).
            AffineMatrix7 matrix = DrawingRenderer2.CreateOffsetMatrix(this.recorder, x, y);
            matrix.Scale(scale, scale, InsertMode.Prepend);
            // The world transform is restored on return, also when Draw throws.
            AffineMatrix7 saved = this.recorder.GetWorldTransform();
            this.recorder.SetWorldTransform(matrix);
            try
            {
                this.Draw(obj);
            }
            finally
            {
                this.recorder.SetWorldTransform(saved);
            }
            // The size is converted from points back into recorder units and then multiplied by
            // the scale. With Point units and recorder scale 1, ToPoints(1,1) is (1,1), so a 50x20
            // size at scale 2 gives 100x40.
            ZenviNor.PointF pointF = DrawingRenderer2.FromPoints(size.ToPointF(), this.recorder);
            return new ZenviNor.SizeF(pointF.X * scale, pointF.Y * scale);
        }
    }

    public float MeasureScale(
        NodeBase5 obj,
        ZenviNor.SizeF size,
        float x,
        float y,
        float width,
        float height)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923558139));
        }
        else
        {
            if (width <= 0f)
            {
                throw new ArgumentOutOfRangeException(string.Format(ResourceStrings2.GetString(-923561792), width));
            }

            if (height <= 0f)
            {
                throw new ArgumentOutOfRangeException(string.Format(ResourceStrings2.GetString(-923561805), height));
            }

            AffineMatrix7 matrix = DrawingRenderer2.CreateOffsetMatrix(this.recorder, x, y);
            // Taking the smaller ratio fits the drawing inside the box with its aspect ratio kept.
            // A 100x100 size in a 200x100 box gives ratios 2 and 1, so the scale is 1.
            float num1 = width / size.Width;
            float num2 = height / size.Height;
            float scaleX = Math.Min(num1, num2);
            matrix.Scale(scaleX, scaleX, InsertMode.Prepend);
            AffineMatrix7 saved = this.recorder.GetWorldTransform();
            this.recorder.SetWorldTransform(matrix);
            this.Draw(obj);
            this.recorder.SetWorldTransform(saved);
            return scaleX;
        }
    }

  public override void VisitText(TextShape text)
  {
    // Text below 0.1 in size is skipped before BeginNode, so no transform or clip is pushed for
    // it.
    if (text.GetFont().GetSize() < 0.1f)
      return;
    this.BeginNode(text);
    // X comes from GetPositionX and Y from GetLeftOffset.
    ZenviNor.PointF location = new ZenviNor.PointF(text.GetPositionX(), text.GetLeftOffset());
    // The text is moved left by 0.168 times the font size; a size of 10 moves it 1.68 units.
    location.X -= text.GetFont().GetSize() * 0.168f;
    if ((text.GetMode() & Brush4.Fill) == Brush4.Fill)
    {
      if (text.GetLocation() != null)
      {
        // A brush whose kind is not 0 is always drawn. Kind 0 is treated as SolidFill and skipped
        // only when its shape is Transparent.
        if (text.GetLocation().GetKind() != 0 || ((SolidFill) text.GetLocation()).GetShape() != ArgbColor3.Transparent)
        {
          ScalarBase drawHandler = this.CreateBrush(text.GetLocation());
          FontSpec font = new FontSpec(text.GetFont().GetFamilyName(), text.GetFont().GetSize(), GeometryConverter3.ToFontStyle(text.GetFont().GetStyle()), GraphicsUnit.Pixel);
          this.recorder.DrawString(text.GetText(), font, drawHandler, location, DrawingRenderer2.defaultFormat);
          // The brush stays alive until Draw disposes the list.
          this.disposables.Add((IDisposable) drawHandler);
        }
      }
    }
    // The outline is drawn only when the opacity is above 0.0001.
    float minOpacity = 0.0001f;
    if ((text.GetMode() & Brush4.Stroke) == Brush4.Stroke)
    {
      if (text.GetText() != null && text.GetBounds() != null && text.GetBounds().GetBrush() != null)
      {
        if (text.GetBounds().GetBrush().GetKind() != 0 || ((SolidFill) text.GetBounds().GetBrush()).GetShape() != ArgbColor3.Transparent)
        {
          if (text.GetOpacity() > minOpacity)
          {
            // The text is wrapped as a LabeledShape at the same shifted location, sized by
            // MeasureText, placed in a composite inside a group, and filled with the style
            // converted from the bounds.
            GraphicGroup drawingData = new GraphicGroup();
            FontSpec font = new FontSpec(text.GetFont().GetFamilyName(), text.GetFont().GetSize(), GeometryConverter3.ToFontStyle(text.GetFont().GetStyle()), GraphicsUnit.Pixel);
            CompositeShape composite = new CompositeShape();
            FloatPoint extent = text.GetFont().MeasureText(text.GetText());
            ZenviNor.SizeF size = new ZenviNor.SizeF(extent.GetX(), extent.GetY());
            LabeledShape shape = new LabeledShape(text.GetText(), new ZenviNor.RectangleF(location, size), font, DrawingRenderer2.defaultFormat);
            composite.AddItem(shape);
            drawingData.Add(composite);
            StrokeStyle3 stroke = GeometryConverters.ConvertTextStyle(text.GetBounds());
            this.recorder.FillPath(stroke, drawingData);
          }
        }
      }
    }
    // Pops what BeginNode pushed for this text, so the two calls must stay paired.
    this.EndNode(text);
  }

  public override void Add4(VisitableNode2 entity) => this.BeginNode(entity);

  public override void Remove4(VisitableNode2 entity) => this.EndNode(entity);

  /// <summary>
  /// Opens the node's transform and clip state, then starts collecting path pieces; Remove2 closes
  /// both.
  /// </summary>
  public override void Add2(ShapeGroup entity)
  {
    this.BeginNode(entity);
    this.pathHandler.Add2(entity);
  }

  public override void Remove2(ShapeGroup entity)
  {
    // Path collection is finished before drawing. The paint is drawn with DrawPath first, the fill
    // is applied with FillPath second, and EndNode runs last.
    this.pathHandler.Remove2(entity);
    if (entity.GetPaint() != null)
    {
      ScalarBase drawHandler = this.CreateBrush(entity.GetPaint());
      this.recorder.DrawPath(drawHandler, this.pathHandler.GetTarget());
      this.disposables.Add((IDisposable) drawHandler);
    }
    if (entity.GetFill() != null)
    {
      StrokeStyle3 stroke = GeometryConverters.ConvertTextStyle(entity.GetFill());
      this.recorder.FillPath(stroke, this.pathHandler.GetTarget());
    }
    this.EndNode(entity);
  }

  public override void Add3(PathGeometry3 entity) => this.pathHandler.Add3(entity);

  public override void Remove3(PathGeometry3 entity) => this.pathHandler.Remove3(entity);

  public override void SetTarget(PointSequence3 entity) => this.pathHandler.SetTarget(entity);

  public override void SetSource(BezierSegment entity) => this.pathHandler.SetSource(entity);

  /// <summary>
  /// If loading fails, it retries once with a clone that has no palette. A second failure
  /// propagates to the caller.
  /// </summary>
  public override void SetParent(BitmapTexture entity)
  {
    try
    {
      this.LoadImage(entity);
    }
    catch
    {
      BitmapTexture withoutPalette = BitmapTexture.CloneWithoutPalette(entity);
      this.LoadImage(withoutPalette);
    }
  }

  /// <summary>
  /// Keeps the linear part of the current transform, converts its offset into points, and prepends
  /// a translation of (x,y) that is also converted into points.
  /// </summary>
  private static AffineMatrix7 CreateOffsetMatrix(CommandRecorder surface, float x, float y)
  {
    AffineMatrix7 current = surface.GetWorldTransform();
    ZenviNor.PointF point = DrawingRenderer2.ToPoints(new ZenviNor.PointF(current.GetOffsetX(), current.GetOffsetY()), surface);
    float[] elements = current.GetElements();
    AffineMatrix7 matrix = new AffineMatrix7(elements[0], elements[1], elements[2], elements[3], point.X, point.Y);
    ZenviNor.PointF translation = DrawingRenderer2.ToPoints(new ZenviNor.PointF(x, y), surface);
    matrix.Translate(translation.X, translation.Y, InsertMode.Prepend);
    return matrix;
  }

  /// <summary>
  /// Converts a value from the surface's units into points and then multiplies by the surface
  /// scale. Inch, Millimeter, Pixel, Display and Document values are converted first and fall
  /// through to the World case. World and Point values are only scaled: (10,5) at scale 2 gives
  /// (20,10). Any other unit throws InvalidOperationException.
  /// </summary>
  private static ZenviNor.PointF ToPoints(ZenviNor.PointF value, CommandRecorder surface)
  {
    switch (surface.GetUnits())
    {
      case GraphicsUnit.Inch:
        value.X = (float) UnitConverter3.InchesToPoints(value.X);
        value.Y = (float) UnitConverter3.InchesToPoints(value.Y);
        goto case GraphicsUnit.World;
      case GraphicsUnit.Millimeter:
        value.X = (float) UnitConverter3.MillimetersToPoints(value.X);
        value.Y = (float) UnitConverter3.MillimetersToPoints(value.Y);
        goto case GraphicsUnit.World;
      case GraphicsUnit.Pixel:
        // The Pixel case uses MeasureFontHeight as the horizontal dpi and MeasureFontSpacing as
        // the vertical dpi.
        value.X = (float) UnitConverter3.PixelsToPointsAtDpi((double) value.X, (double) surface.MeasureFontHeight());
        value.Y = (float) UnitConverter3.PixelsToPointsAtDpi((double) value.Y, (double) surface.MeasureFontSpacing());
        goto case GraphicsUnit.World;
      case GraphicsUnit.Display:
        // Display uses a fixed 100 dpi only when both measured values are at least 300; otherwise
        // it uses them as the pixel case does.
        if (surface.MeasureFontHeight() >= 300f && surface.MeasureFontSpacing() >= 300f)
        {
          value.X = (float) UnitConverter3.PixelsToPointsAtDpi((double) value.X, 100.0);
          value.Y = (float) UnitConverter3.PixelsToPointsAtDpi((double) value.Y, 100.0);
          goto case GraphicsUnit.World;
        }
        else
        {
          value.X = (float) UnitConverter3.PixelsToPointsAtDpi((double) value.X, (double) surface.MeasureFontHeight());
          value.Y = (float) UnitConverter3.PixelsToPointsAtDpi((double) value.Y, (double) surface.MeasureFontSpacing());
          goto case GraphicsUnit.World;
        }
      case GraphicsUnit.Document:
        // Document units always convert at a fixed 300 dpi.
        value.X = (float) UnitConverter3.PixelsToPointsAtDpi((double) value.X, 300.0);
        value.Y = (float) UnitConverter3.PixelsToPointsAtDpi((double) value.Y, 300.0);
        goto case GraphicsUnit.World;
      case GraphicsUnit.World:
      case GraphicsUnit.Point:
        return new ZenviNor.PointF(value.X * surface.GetScale(), value.Y * surface.GetScale());
      default:
        throw new InvalidOperationException(ResourceStrings2.GetString(-923561883));
    }
  }

  /// <summary>
  /// Divides by the point size of one unit, which reverses the scaling done by ToPoints. If one
  /// unit maps to (2,2) points, then (50,20) becomes (25,10).
  /// </summary>
  private static ZenviNor.PointF FromPoints(ZenviNor.PointF value, CommandRecorder surface)
  {
    ZenviNor.PointF one = DrawingRenderer2.ToPoints(new ZenviNor.PointF(1f, 1f), surface);
    return new ZenviNor.PointF(value.X / one.X, value.Y / one.Y);
  }

  /// <summary>
  /// When HasUnfinishedChild is true, a copy of the world transform is pushed and the node's
  /// transform is prepended. When HasNonZeroCount is true, the current clip, if there is one, is
  /// cloned onto the clip stack, and the node's clip path is either set as the clip or appended to
  /// it.
  /// </summary>
  private void BeginNode(IHistoryEntry entity)
  {
    if (NodeTests.HasUnfinishedChild(entity))
    {
      AffineMatrix7 matrix = new AffineMatrix7(this.recorder.GetWorldTransform());
      this.transformStack.Push(matrix);
      AffineMatrix7 objectTransform = GeometryConverters.ToTransform(entity.GetCurrent());
      this.recorder.MultiplyTransform(objectTransform, InsertMode.Prepend);
    }
    if (NodeTests.HasNonZeroCount(entity))
    {
      if (this.recorder.GetClip() != null)
        this.clipStack.Push(this.recorder.GetClip().Clone());
      NestedStateTracker tracker = new NestedStateTracker();
      entity.GetClipPath().Visit(tracker);
      if (this.recorder.GetClip() == null)
      {
        this.recorder.SetClip(tracker.GetResult());
      }
      else
      {
        this.recorder.GetClip().AppendShape(tracker.GetResult());
      }
    }
  }

  /// <summary>
  /// Undoes BeginNode in reverse order, clip first and then transform. It relies on both tests
  /// giving the same answers as at BeginNode to keep the stacks balanced. If the clip stack is
  /// empty, the clip is cleared.
  /// </summary>
  private void EndNode(IHistoryEntry entity)
  {
    if (NodeTests.HasNonZeroCount(entity))
    {
      if (this.clipStack.Count > 0)
      {
        this.recorder.SetClip(this.clipStack.Pop());
      }
      else
        this.recorder.SetClip(null);
    }
    if (!NodeTests.HasUnfinishedChild(entity))
      return;
    this.recorder.SetWorldTransform(this.transformStack.Pop());
  }

  /// <summary>
  /// Decodes the pixel data into a raster image and draws it into the parallelogram given by the
  /// placement's top-left, top-right and bottom-left corners. The source rectangle is the full
  /// image bounds unless the margins are non-zero, in which case it is cropped. A mask adds a
  /// start-to-end colour gradient to the attributes.
  /// </summary>
  private void LoadImage(BitmapTexture wrapper)
  {
    MemoryStream stream = new MemoryStream(wrapper.GetPixelData());
    EntityAppearance appearance = new EntityAppearance();
    appearance.SetSelected(true);
    appearance.SetOrder(this.recorder.GetTarget().GetMemoryLimit());
    CadRasterImage2 image = CadRasterImage2.Load(stream, appearance);
    ZenviNor.RectangleF rectangle;
    Margins4 margins = wrapper.GetPalette();
    GraphicsRecorder attributes = new GraphicsRecorder();
    if (wrapper.GetMask() != null)
      attributes.SetGradient(GeometryConverters.ToColor(wrapper.GetMask().GetStartColor()), GeometryConverters.ToColor(wrapper.GetMask().GetEndColor()));
    GraphicsUnit unitType = GraphicsUnit.Pixel;
    rectangle = (ZenviNor.RectangleF) image.GetBounds();
    ZenviNor.PointF[] points;
    ZenviNor.RectangleF placement = GeometryConverters.ToRectangleF(wrapper.BuildPlacement());
    points = new ZenviNor.PointF[3]
    {
      placement.Location,
      new ZenviNor.PointF(placement.X + placement.Width, placement.Y),
      new ZenviNor.PointF(placement.X, placement.Y + placement.Height)
    };
    if (!Margins4.IsNullOrZero(margins))
      rectangle = GeometryConverters.ToRectangleF(margins.CropRectangle(RectangleConverter2.ConvertRectangleF(rectangle)));
    this.recorder.DrawImage(image, points, rectangle, unitType, attributes);
    this.disposables.Add((IDisposable) image);
  }

  /// <summary>
  /// Converts the brush. For a TransformedElement, it also applies the element's transform; that
  /// path casts the result to PathEntity, which throws InvalidCastException if the converter
  /// returned another type.
  /// </summary>
  private ScalarBase CreateBrush(Brush3 drawing)
  {
    ScalarBase drawHandler = BrushConverter3.ConvertBrush(drawing);
    if (drawing is TransformedElement)
      ((PathEntity) drawHandler).SetPath(GeometryConverters.ToTransform(((TransformedElement) drawing).GetTransform()));
    return drawHandler;
  }
}
