/*
 * Turns drawing requests for polylines, cubic curves, embedded images, text and filled regions
 * into calls on one StrokeRecorder. The constructor connects a BrushConverter, a ShapeStyleApplier
 * and a PageRenderer to that same recorder and to the builder's string table, so brush conversion,
 * pen styling and page preparation all write to one shared output. Before each fill, the brush is
 * converted into a recorder tag, and text is filled before it is stroked.
 */
using System;
using System.Collections.Generic;
internal sealed class CadEntityPainter
{
    private readonly StringTable4 stringTable;
    private readonly StrokeRecorder recorder;
    private readonly BrushConverter brushConverter;
    private readonly ShapeStyleApplier styleApplier;
    private readonly PageRenderer pageRenderer;
    /// <summary>
    /// A null argument raises ArgumentNullException before any field is set. The helpers are built
    /// in dependency order: the style applier needs the brush converter, and the page renderer
    /// needs the style applier and this instance.
    /// </summary>
    public CadEntityPainter(ReportBuilder2 builder, FloatPropertyWriter propertyWriter, StrokeRecorder strokeRecorder)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678486));
        }
        if (propertyWriter == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678465));
        }
        if (strokeRecorder == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678524));
        }
        stringTable = builder.GetCache();
        recorder = strokeRecorder;
        brushConverter = new BrushConverter(stringTable, strokeRecorder);
        styleApplier = new ShapeStyleApplier(brushConverter, strokeRecorder);
        pageRenderer = new PageRenderer(propertyWriter, strokeRecorder, this, styleApplier);
    }

    /// <summary>
    /// An empty list draws nothing. Mode 0 reaches the first point with LineTo, and any other mode
    /// starts there with MoveTo. Every later point is passed to MoveTo.
    /// </summary>
    public void DrawPolyline(List<Offset2D> points, nir mode)
    {
        if (points.Count == 0)
        {
            return;
        }
        Offset2D first = points[0];
        if ((int)mode == 0)
        {
            recorder.LineTo(first.GetX(), first.GetY());
        }
        else
        {
            recorder.MoveTo(first.GetX(), first.GetY());
        }
        for (int index = 1; index < points.Count; index++)
        {
            Offset2D point = points[index];
            recorder.MoveTo(point.GetX(), point.GetY());
        }
    }

    /// <summary>
    /// The start point is sent, through LineTo, only in mode 0. SetMatrix then receives six values
    /// cast to float: the start handle, the end handle and the end point.
    /// </summary>
    public void DrawStroke(CubicCurve curve, nir mode)
    {
        if ((int)mode == 0)
        {
            recorder.LineTo((float)curve.GetStartPoint().eqit(), (float)curve.GetStartPoint().eqiv());
        }
        recorder.SetMatrix((float)curve.GetStartHandle().eqit(), (float)curve.GetStartHandle().eqiv(), (float)curve.GetEndHandle().eqit(), (float)curve.GetEndHandle().eqiv(), (float)curve.GetEndPoint().eqit(), (float)curve.GetEndPoint().eqiv());
    }

    /// <summary>
    /// The bytes are decoded only to learn the image's own size, which becomes the source
    /// rectangle. Whether to flip depends on the recorder's brush transform and the requested size.
    /// </summary>
    public void DrawBlock(Offset2D offset, FloatPoint size, byte[] data)
    {
        Canvas2 canvas = StreamUtils.djxc(data);
        bool flip = IsVerticallyFlipped(size);
        DrawBlock(data, offset, (FloatPoint)canvas.GetSize(), size, flip);
    }

    public void DrawText(TextShape shape)
    {
        string text = TextHelper.GetText(shape);
        if (text != string.Empty)
        {
            ApplyTextStyle(shape.GetFont());
            FillText(text, shape);
            StrokeText(text, shape);
        }
    }

    public void Refresh()
    {
        pageRenderer.Prepare();
    }

    /// <summary>
    /// The shape is drawn inside WithBrush using the transform from CreateBrushTransform, which may
    /// be null.
    /// </summary>
    public void DrawRegion(Brush3 brush, PolygonFillMode fillMode)
    {
        trn shape = UnitConverter5.djws(fillMode);
        Transform2 transform = CreateBrushTransform(brush);
        ApplyBrush(brush);
        recorder.WithBrush(transform, delegate
        {
            recorder.DrawShape(shape);
        });
    }

    public void ApplyClip(PenSettings pen)
    {
        styleApplier.Apply(pen);
        recorder.Flush();
    }

    public void SetBackground(Transform2 transform)
    {
        recorder.SetBrush(transform);
    }

    public void Flush()
    {
        recorder.ClosePath();
    }

    public void Placeholder()
    {
    }

    public void BeginGroup()
    {
        recorder.Save();
    }

    public void EndGroup()
    {
        recorder.Close();
    }

    private void ApplyTextStyle(TextFont2 font)
    {
        recorder.SetTextStyle(ColorStringFormatter.FormatTextStyle(font));
    }

    private void ApplyBrush(Brush3 brush)
    {
        recorder.SetTag(brushConverter.ConvertBrush(brush));
    }

    /// <summary>
    /// Hatch brushes always get a new default Transform2. For any other brush, the result is null
    /// unless the recorder already holds a brush transform and the brush is a TransformedElement
    /// carrying its own transform. In that case the value from ayos on the recorder's transform is
    /// combined with the element's transform through ayoh.
    /// </summary>
    private Transform2 CreateBrushTransform(Brush3 brush)
    {
        if (brush.GetKind() == BrushType3.Hatch)
        {
            return new Transform2();
        }
        TransformedElement element = brush as TransformedElement;
        if (recorder.GetBrush() == null)
        {
            return null;
        }
        if (element == null || element.GetTransform() == null)
        {
            return null;
        }
        Transform2 result = recorder.GetBrush().ayos();
        result.ayoh(element.GetTransform());
        return result;
    }

    private void FillText(string text, TextShape shape)
    {
        if (TextHelper.HasPrimaryEntry(shape))
        {
            ApplyBrush(shape.GetLocation());
            recorder.DrawText(text, (float)shape.GetPosition().eqit(), (float)shape.GetPosition().eqiv());
        }
    }

    private void StrokeText(string text, TextShape shape)
    {
        if (TextHelper.HasSecondaryEntry(shape))
        {
            styleApplier.Apply(shape.GetBounds());
            recorder.DrawTextAt(text, (float)shape.GetPosition().eqit(), (float)shape.GetPosition().eqiv());
        }
    }

    /// <summary>
    /// This returns true only when the recorder has a brush transform whose ayox value is negative
    /// and the requested height is also negative.
    /// </summary>
    private bool IsVerticallyFlipped(FloatPoint size)
    {
        if (recorder.GetBrush() != null && recorder.GetBrush().ayox() < 0.0)
        {
            return size.GetY() < 0f;
        }
        return false;
    }

    /// <summary>
    /// When flipping, the target height is negated in place, so -50 becomes 50, and Translate(1,
    /// -1) is applied both before and after DrawImage. The image is taken from source origin (0, 0)
    /// over its full size and referenced through the string table.
    /// </summary>
    private void DrawBlock(byte[] data, Offset2D offset, FloatPoint sourceSize, FloatPoint targetSize, bool flip)
    {
        if (flip)
        {
            targetSize.SetY(targetSize.GetY() * -1f);
            recorder.Translate(1f, -1f);
        }
        recorder.DrawImage(stringTable.ToReference(data), 0f, 0f, sourceSize.GetX(), sourceSize.GetY(), offset.GetX(), offset.GetY(), targetSize.GetX(), targetSize.GetY());
        if (flip)
        {
            recorder.Translate(1f, -1f);
        }
    }
}
