/*
 * Walks a shape tree through paired Visit and Visit2 callbacks and writes most elements as records
 * to the stream. Each record is converted with the IEntityConverter and written with WriteMarker,
 * and a failed write throws. Node and group transforms go on a stack that is folded into
 * currentTransform, which emitted coordinates pass through. A path spans several calls:
 * Visit(PathGeometry3) sets pathPending, the first segment writes the colour and starts
 * pathPoints, and Visit2(PathGeometry3) writes the collected points as one sample record. Pushes
 * and pops must pair up.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class MetafileWriter : DwfOutput
{
    /// <summary>
    /// Number of sample points per Bézier segment, endpoints included; see SampleBezier for the 0
    /// and 1 cases.
    /// </summary>
    private readonly byte curveSegments;

    /// <summary>
    /// Transformed points of the path being collected. It stays null until a segment arrives after
    /// Visit(PathGeometry3), which lets Visit2 skip paths with no geometry.
    /// </summary>
    private List<Vector3D2> pathPoints;
    /// <summary>
    /// Transforms of the open nodes, oldest first. currentTransform is recomputed from the whole
    /// list on each push or pop.
    /// </summary>
    private List<Transform2> transformStack;

    private Transform2 currentTransform;
    private IEntityConverter converter;
    private Stream stream;
    /// <summary>
    /// Set by Visit(PathGeometry3) and cleared by the first segment, so the path colour is written
    /// once, ahead of the first point.
    /// </summary>
    private bool pathPending;

    public Stream OpenStream()
    {
        return stream;
    }

    private void SetStream(Stream value)
    {
        stream = value;
    }

    private bool IsPathPending()
    {
        return pathPending;
    }

    private void SetPathPending(bool value)
    {
        pathPending = value;
    }

    /// <summary>
    /// Opens a node. Its transform is pushed before anything inside is written, then a TextToken2
    /// carrying a fresh GUID is written as the opening marker, then the children are visited.
    /// Visit2 closes the node.
    /// </summary>
    public void Visit(VisitableNode2 a)
    {
        if (a.GetCurrent() != null)
            this.PushTransform(a.GetCurrent());
        TextToken2 token = new TextToken2();
        token.SetText(Guid.NewGuid().ToString());
        if (!this.converter.Convert(token).WriteMarker(this.OpenStream(), token))
            throw new Exception(ResourceStrings2.GetString(-923399573));
        a.VisitChildren();
    }

    /// <summary>
    /// Pops only when the node had a transform, mirroring the conditional push in Visit, then
    /// writes the closing token.
    /// </summary>
    public void Visit2(VisitableNode2 a)
    {
        if (a.GetCurrent() != null)
            this.PopTransform();
        CloseParenToken token = new CloseParenToken();
        if (!this.converter.Convert(token).WriteMarker(this.OpenStream(), token))
            throw new Exception(ResourceStrings2.GetString(-923399605));
    }

    public void Visit(TextShape a)
    {
        if (a == null)
            return;
        if (string.IsNullOrEmpty(a.GetText()))
            return;
        if (a.GetCurrent() != null)
            this.PushTransform(a.GetCurrent());
        this.WriteColor(DrawableKind.Text, a.GetOrigin());
        this.WriteFont(a.GetFont());
        WrapperEntryHandler label = new WrapperEntryHandler();
        label.SetOwner(SampleMode.Text);
        // Flags carry the text length, for example 5 for "Hello".
        label.SetFlags(a.GetText().Length);
        label.SetLabel(a.GetText());
        label.SetTransform(LabelOptions.None);
        // The anchor is moved into output space, and its Z is kept as the third coordinate.
        Vector3D2 origin = this.currentTransform.TransformPoint(a.GetOriginPoint());
        label.SetCoordinates(new float[3]
        {
            (float) origin.GetX(),
            (float) origin.GetY(),
            (float) origin.GetZ()
        });
        FloatRect bounds = a.GetBoundingBox();
        // When HasPositiveArea returns false, the label also gets the four box corners,
        // transformed and ordered upper-left (x, y+h), upper-right, lower-right, lower-left. That
        // gives 12 floats as x, y, z triples.
        if (!bounds.HasPositiveArea())
        {
            Vector3D2 upperLeft = this.currentTransform.TransformPoint(new Vector3D2(bounds.GetX(), bounds.GetY() + bounds.GetHeight()));
            Vector3D2 upperRight = this.currentTransform.TransformPoint(new Vector3D2(bounds.GetX() + bounds.GetWidth(), bounds.GetY() + bounds.GetHeight()));
            Vector3D2 lowerRight = this.currentTransform.TransformPoint(new Vector3D2(bounds.GetX() + bounds.GetWidth(), bounds.GetY()));
            Vector3D2 lowerLeft = this.currentTransform.TransformPoint(new Vector3D2(bounds.GetX(), bounds.GetY()));
            label.SetTransform(label.GetTransform() | LabelOptions.Bounded);
            label.SetAlpha(0);
            label.SetMode(4);
            label.SetWeights(new float[12]
            {
                (float) upperLeft.GetX(),
                (float) upperLeft.GetY(),
                (float) upperLeft.GetZ(),
                (float) upperRight.GetX(),
                (float) upperRight.GetY(),
                (float) upperRight.GetZ(),
                (float) lowerRight.GetX(),
                (float) lowerRight.GetY(),
                (float) lowerRight.GetZ(),
                (float) lowerLeft.GetX(),
                (float) lowerLeft.GetY(),
                (float) lowerLeft.GetZ()
            });
        }
        if (!this.converter.Convert(label).WriteMarker(this.OpenStream(), label))
            throw new Exception(ResourceStrings2.GetString(-923399638));
        // Pop only when a transform was pushed above, keeping the stack balanced.
        if (a.GetCurrent() == null)
            return;
        this.PopTransform();
    }

    /// <summary>
    /// Entry callback for a group. The push happens before the paint and visibility check, so the
    /// pop in Visit(ShapeGroup) stays balanced even when no fill is written.
    /// </summary>
    public void Visit2(ShapeGroup a)
    {
        if (a.GetCurrent() != null)
            this.PushTransform(a.GetCurrent());
        if (a.GetPaint() == null || !a.IsVisibleFromAncestors())
            return;
        this.WriteFill(a);
    }

    public void Visit(ShapeGroup a)
    {
        if (a.GetCurrent() == null)
            return;
        this.PopTransform();
    }

    /// <summary>
    /// Starts a path: drops the previous path's points and sets pathPending, so the first segment
    /// writes the colour and creates the list.
    /// </summary>
    public void Visit(PathGeometry3 a)
    {
        this.pathPoints = null;
        this.SetPathPending(true);
    }

    public void Visit2(PathGeometry3 a)
    {
        // No segment arrived after Visit(PathGeometry3), so no sample record is written.
        if (this.pathPoints == null)
            return;
        // A closed path repeats its first point at the end. Points A, B become A, B, A and are
        // written as 9 floats.
        if (a.IsClosed() && this.pathPoints.Count > 1)
            this.pathPoints.Add(this.pathPoints[0]);
        List<float> floatList = new List<float>();
        foreach (Vector3D2 path in this.pathPoints)
            floatList.AddRange(new float[3]
            {
                (float) path.GetX(),
                (float) path.GetY(),
                (float) path.GetZ()
            });
        SampleBuffer6 samples = new SampleBuffer6();
        samples.SetSamples(floatList.ToArray());
        if (!this.converter.Convert(samples).WriteMarker(this.OpenStream(), samples))
            throw new Exception(ResourceStrings2.GetString(-923399671));
    }

    public void Visit(PointSequence3 a)
    {
        if (a == null)
            return;
        if (a.GetPoints().Count <= 0)
            return;
        // The pending check is inside the loop but fires only on the first point, since it clears
        // pathPending.
        for (int index = 0; index < a.GetPoints().Count; ++index)
        {
            if (this.IsPathPending())
            {
                this.WriteColor(DrawableKind.Path, a.GetKind());
                this.pathPoints = new List<Vector3D2>();
                this.SetPathPending(false);
            }
            // Points are transformed as they are collected, so a later push or pop does not alter
            // them.
            Vector3D2 path = this.currentTransform.TransformPoint(a.GetPoints()[index]);
            this.pathPoints.Add(path);
        }
    }

    public void Visit(BezierSegment a)
    {
        if (a == null)
            return;
        // Control points are transformed before sampling, so the curve is flattened in output
        // space. SampleBezier keeps only X and Y of each point.
        Vector3D2[] points = this.SampleBezier(this.curveSegments, this.currentTransform.TransformPoint(a.GetCurve().GetStartPoint()), this.currentTransform.TransformPoint(a.GetCurve().GetStartHandle()), this.currentTransform.TransformPoint(a.GetCurve().GetEndHandle()), this.currentTransform.TransformPoint(a.GetCurve().GetEndPoint()));
        for (int index = 0; index < points.Length; ++index)
        {
            if (this.IsPathPending())
            {
                this.WriteColor(DrawableKind.Path, a.GetStyle());
                this.pathPoints = new List<Vector3D2>();
                this.SetPathPending(false);
            }
            this.pathPoints.Add(points[index]);
        }
    }

    public void Visit(BitmapTexture a)
    {
        // Textures for which no handler is created are skipped without writing anything.
        if (new HandlerFactory3().CreateHandler(a) == null)
            return;
        GeometryRecord3 record = new GeometryRecord3();
        Vector3D2 origin = a.GetOrigin();
        // Unlike the other visitors, this one checks currentTransform for null and falls back to
        // the untransformed origin.
        if (this.currentTransform != null)
            origin = this.currentTransform.TransformPoint(origin);
        record.SetCoordinates(new float[3]
        {
            (float) origin.GetX(),
            (float) origin.GetY(),
            (float) origin.GetZ()
        });
        switch (a.GetLayer())
        {
            case CompressionMode5.None:
                record.SetFlags3(0);
                break;
            case CompressionMode5.Rle:
                record.SetFlags3(1);
                break;
            case CompressionMode5.Jpeg:
                record.SetFlags3(2);
                break;
            default:
                record.SetFlags3(99);
                break;
        }
        // The pixel data is decoded only to read its format and dimensions. The raw bytes are
        // stored unchanged afterwards.
        using (MemoryStream memoryStream = new MemoryStream(a.GetPixelData()))
        {
            using (RasterImage3 image = (RasterImage3)Canvas2.OpenStream(memoryStream))
            {
                // Formats map to 0 for 8-bit indexed, 1 for the 16-bit formats, 2 for 24-bit RGB,
                // and 3 for the 32-bit formats and anything unlisted.
                switch (image.GetHandle())
                {
                    case PixelFormat3.Format8bppIndexed:
                        record.SetFlags1(0);
                        break;
                    case PixelFormat3.Format16bppRgb555:
                    case PixelFormat3.Format16bppRgb565:
                    case PixelFormat3.Format16bppArgb1555:
                    case PixelFormat3.Format16bppGrayScale:
                        record.SetFlags1(1);
                        break;
                    case PixelFormat3.Format24bppRgb:
                        record.SetFlags1(2);
                        break;
                    case PixelFormat3.Format32bppRgb:
                    case PixelFormat3.Format32bppPArgb:
                    case PixelFormat3.Format32bppArgb:
                        record.SetFlags1(3);
                        break;
                    default:
                        record.SetFlags1(3);
                        break;
                }
                // Width comes first, then height, for example 640, 480.
                record.SetIndices(new int[2]
                {
                    image.GetWidth(),
                    image.GetHeight()
                });
            }
        }
        record.SetBytes(a.GetPixelData());
        if (!this.converter.Convert(record).WriteMarker(this.OpenStream(), record))
            throw new Exception(ResourceStrings2.GetString(-923399187));
    }

    public void Visit(DrawingGroup a)
    {
        // Starts from identity and appends currentTransform, so the render uses the current
        // transform without currentTransform itself being the matrix that is multiplied.
        Transform2 transform = new Transform2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
        transform.Multiply(this.currentTransform, MatrixOrder.Append);
        // The group is rendered to PNG, and the result is passed to the matching Visit overload.
        this.Visit(a.RenderToImage(transform, ImageFormatId.GetPng()));
    }

    public void Visit(LayerReference a)
    {
    }

    public void Visit(ModedLabel a)
    {
    }

    private void WriteFont(TextFont2 font)
    {
        if (font == null)
            return;
        FormatRecord record = new FormatRecord();
        record.SetFirstIndex(859);
        // SecondIndex is a bit mask of present fields: 1 for a font name and 2 for a size, so a
        // font with both gives 3.
        record.SetSecondIndex(0);
        if (!string.IsNullOrEmpty(font.GetFontName()))
        {
            record.SetLabel(font.GetFontName());
            record.SetSecondIndex(record.GetSecondIndex() | 1);
        }
        // A zero size leaves the size fields and bit 2 unset.
        if ((double) font.GetSize() != 0.0)
        {
            record.SetWeightX(font.GetSize());
            record.SetFlagA(3);
            record.SetSecondIndex(record.GetSecondIndex() | 2);
        }
        if (!this.converter.Convert(record).WriteMarker(this.OpenStream(), record))
            throw new Exception(ResourceStrings2.GetString(-923399228));
    }

    private void WriteColor(DrawableKind type, ArgbColor3 data)
    {
        // A null colour writes nothing. Only red, green and blue are copied into the record, not
        // alpha.
        if (data == null)
            return;
        ArgbColorSource source = new ArgbColorSource();
        source.SetFillBrush(type);
        source.SetRed(data.Red2());
        source.SetGreen(data.Green2());
        source.SetBlue(data.Blue2());
        if (!this.converter.Convert(source).WriteMarker(this.OpenStream(), source))
            throw new Exception(ResourceStrings2.GetString(-923399257));
    }

    private void WriteFill(ShapeGroup a)
    {
        if (a == null)
            return;
        // The group's own paint is used when it is a SolidFill; otherwise the inherited paint is
        // resolved. Any result that is not a SolidFill writes no colour.
        SolidFill fill = a.GetPaint() as SolidFill ?? (a.GetInheritedPaint() == null ? null : a.GetInheritedPaint().Resolve() as SolidFill);
        if (fill == null)
            return;
        this.WriteColor(DrawableKind.Fill, fill.GetShape());
    }

    private void PushTransform(Transform2 transformMatrix)
    {
        this.transformStack.Add(transformMatrix);
        // Rebuilds the combined matrix from a fresh Transform2 each time, appending from the
        // newest entry back to the oldest. For stack [A, B] that is B appended, then A.
        this.currentTransform = new Transform2();
        for (int index = this.transformStack.Count - 1; index >= 0; --index)
            this.currentTransform.Multiply(this.transformStack[index], MatrixOrder.Append);
    }

    private void PopTransform()
    {
        // On an empty stack RemoveAt throws ArgumentOutOfRangeException. When the last entry is
        // removed, currentTransform becomes a fresh default Transform2.
        this.transformStack.RemoveAt(this.transformStack.Count - 1);
        Transform2 combined = new Transform2();
        for (int index = this.transformStack.Count - 1; index >= 0; --index)
            combined.Multiply(this.transformStack[index], MatrixOrder.Append);
        this.currentTransform = combined;
    }

    private double CubicBezier(
      double t,
      double p0,
      double p1,
      double p2,
      double p3)
    {
        // Bernstein form of a cubic: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3. At t =
        // 0.5 the weights are 0.125, 0.375, 0.375, 0.125.
        double num1 = 1.0 - t;
        double num2 = t * t;
        double num3 = num1 * num1;
        double num4 = num3 * num1;
        double num5 = num2 * t;
        return p0 * num4 + p1 * (3.0 * num3 * t) + p2 * (3.0 * num1 * num2) + p3 * num5;
    }

    private Vector3D2[] SampleBezier(
      byte iterationsPerBlock,
      Vector3D2 p0,
      Vector3D2 p1,
      Vector3D2 p2,
      Vector3D2 p3)
    {
        // The array length is the sample count. A count of 0 makes points[0] throw
        // IndexOutOfRangeException; with 1, the single slot ends up holding the end point.
        Vector3D2[] points = new Vector3D2[(int)iterationsPerBlock];
        points[0] = new Vector3D2(p0.GetX(), p0.GetY());
        points[points.Length - 1] = new Vector3D2(p3.GetX(), p3.GetY());
        for (int index = 1; index < (int)iterationsPerBlock - 1; ++index)
        {
            // Samples are evenly spaced in t, and the endpoints are already set above. With 5
            // samples, indices 1 to 3 get t = 0.25, 0.5, 0.75.
            double t = (double)index / ((double)(int)iterationsPerBlock - 1.0);
            points[index] = new Vector3D2(this.CubicBezier(t, p0.GetX(), p1.GetX(), p2.GetX(), p3.GetX()), this.CubicBezier(t, p0.GetY(), p1.GetY(), p2.GetY(), p3.GetY()));
        }
        return points;
    }
}
