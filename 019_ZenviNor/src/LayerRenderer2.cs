/// <summary>
/// Builds glyph outlines and bitmaps for cache entries from a shape document. The constructor reads
/// an element from the map and derives several values from it: the pixel size, the horizontal
/// scale, a render transform, an extra rotation or slant matrix, and an embolden strength for
/// emulated bold. Attach fills an entry's size and offsets from GetMetrics. Detach then rasterizes
/// the path from Resolve into the entry's payload, so Attach must come first. Resolve and
/// GetMetrics share a one-slot cache of the rendered model, keyed by the entry's flags value and
/// the document. A glyph that uses the default document is therefore rendered once for both calls.
/// </summary>
internal sealed class LayerRenderer2 : GeometryBuilderBase
{
    private readonly IShapeDocument _document;

    /// <summary>
    /// Rotation taken from the element's transform with its shear terms negated, optionally slanted
    /// afterwards. When it is identity, Attach and Resolve skip every transform step.
    /// </summary>
    private AffineMatrix3 _matrix = new AffineMatrix3();

    /// <summary>
    /// Absolute y scale of the combined matrix, rounded to a whole number unless the source uses
    /// fractional sizes. For example 11.6 becomes 12.
    /// </summary>
    private readonly float _pixelSize;

    private readonly float _size;

    /// <summary>
    /// Ratio of the real x scale to the rounded x scale. It is applied only to label X on the
    /// identity path of Attach. Example: 12.4 / 12 gives about 1.033. It is 1 when fractional sizes
    /// are used.
    /// </summary>
    private readonly float _horizontalScale;

    /// <summary>
    /// Carries the rounded x scale and the pixel size, each with the sign of the combined scale,
    /// plus the combined shears and zero translation. It is passed to the document through
    /// CreateSettings.
    /// </summary>
    private readonly AffineMatrix _transform;

    private readonly bool _antialias;

    /// <summary>
    /// Stays zero unless the source is emulated and bold.
    /// </summary>
    private readonly int _emboldenStrength;

    private Element4 _element;

    private DrawingModel _model;

    /// <summary>
    /// Key and document of the one model held in _model. A new render happens whenever either
    /// differs from the request.
    /// </summary>
    private IntegerKey _cachedKey;

    private IShapeDocument _cachedDocument;

    public LayerRenderer2(HandleReference6 source, PadMap map)
    {
        if (map == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-922952119));
        }

        _document = source.GetDocument();
        _element = map.Find(1936876899u);
        if (_element == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-922952098));
        }

        // Clearing IsClosed turns off the floor-based pixel snapping that GetMetrics and Resolve
        // apply when it is set.
        if (source.IsEmulated())
        {
            _element.SetIsClosed(false);
        }

        AffineMatrix3 rotation, combined, elementMatrix;
        float scaleX, roundedScaleX;
        Vector22[] direction = new Vector22[]
        {
            new Vector22(1f, 0f)
        };

        elementMatrix = _element.ToFullMatrix();
        // The element matrix is applied to the unit x vector to find where its x axis points. The
        // rotation is then built from that direction.
        elementMatrix.TransformVectors(direction, 1);
        // Non-uniform or non-scale-only element transforms also turn the snapping off.
        if (!elementMatrix.IsScaleOnly() || elementMatrix.GetScaleX() != elementMatrix.GetScaleY())
        {
            _element.SetIsClosed(false);
        }

        rotation = new AffineMatrix3();
        AffineMatrix3.FromDirection(direction[0], rotation);
        combined = new AffineMatrix3(rotation);
        combined.Multiply(elementMatrix);
        _size = System.Math.Abs(combined.GetScaleY());
        _pixelSize = source.UsesFractionalSize() ? _size : (float)System.Math.Round((double)_size);
        scaleX = System.Math.Abs(combined.GetScaleX());
        roundedScaleX = source.UsesFractionalSize() ? scaleX : (float)System.Math.Round((double)scaleX);
        // Under fractional sizes no correction is needed, because the x scale is not rounded.
        _horizontalScale = source.UsesFractionalSize() ? 1f : scaleX / roundedScaleX;
        _antialias = _element.GetIsVisible();
        _transform = new AffineMatrix(new double[]
        {
            System.Math.Sign(combined.GetScaleX()) < 0 ? -roundedScaleX : roundedScaleX, combined.GetShearY(), combined.GetShearX(),
            System.Math
                .Sign(combined.GetScaleY()) < 0 ? -_pixelSize :
            _pixelSize, 0d, 0d
        });
        _matrix.SetElements(rotation.GetScaleX(), -rotation.GetShearX(), rotation.GetOffsetX(), -rotation.GetShearY(), rotation.GetScaleY(), rotation.GetOffsetY(), 0f, 0f, 1f);
        // Emulated italic multiplies a fixed shear into _matrix, which makes it non-identity.
        if (source.IsEmulated() && (source.GetFontFlags() & FontFlags2.Italic) == FontFlags2.Italic)
        {
            AffineMatrix3 slant = new AffineMatrix3();
            slant.SetShear(-0.34f, 0f, 0f, 0f);
            _matrix.Multiply(slant);
        }

        if (source.IsEmulated() && (source.GetFontFlags() & FontFlags2.Bold) == FontFlags2.Bold)
        {
            double extent = _document.GetBounds().IsClosed() ?
                _document.GetBounds()
                    .GetRadius() +
                System.Math.Abs(_document.GetBounds()
                    .GetStart()) :
                _document.GetBounds()
                    .GetY() +
                System.Math.Abs(_document.GetBounds()
                    .GetEnd());
            // Example: an extent of 250 gives 2.5, which rounds away from zero to 3.
            _emboldenStrength = (int)System.Math.Round(extent / 100d, System.MidpointRounding.AwayFromZero);
        }
    }

    public override WeightBlock CreateState()
    {
        WeightBlock weights = new WeightBlock();
        // Each weight comes from a bounds function evaluated at _size, and IsClosed picks which
        // pair of functions feeds the first two.
        weights.SetWeight0((float)(_document.GetBounds().IsClosed() ?
            _document.GetBounds().Atan(_size) :
            _document.GetBounds().Cos(_size)));
        weights.SetWeight1((float)
            System.Math.Abs(_document.GetBounds().IsClosed() ?
                _document.GetBounds().Acos(_size) :
                _document.GetBounds().Asin(_size)));
        // Weight2 is never less than weight0 plus weight1.
        weights.SetWeight2(System.Math.Max(weights.GetWeight0() + weights.GetWeight1(),
            _size + (float)_document.GetBounds().Cosh(_size)));
        weights.SetWeight3((float)_document.GetBounds().Tanh(_size));
        weights.SetWeight4((float)_document.GetBounds().Log(_size));
        weights.SetWeight5((float)_document.GetBounds().Abs(_size));
        weights.SetWeight6((float)_document.GetBounds().Sinh(_size));
        weights.SetWeight7(_size);
        return weights;
    }

    public override void Attach(CacheEntry2 entry)
    {
        // The metrics are taken at the entry's flags value, and this also fills the shared model
        // cache that Resolve later reuses.
        TileMetrics metrics = GetMetrics(entry.GetFlags());
        entry.SetScaleY(-metrics.Offset.Y);
        entry.SetScaleX(metrics.Offset.X);
        // Identity path: the size is the metrics width and height rounded, and label X is
        // corrected by the horizontal scale.
        if (_matrix.IsIdentity())
        {
            entry.SetKind((int)System.Math.Round((double)metrics.Width));
            entry.SetLevel((int)System.Math.Round((double)metrics.Height));
            entry.SetOffsetX(metrics.LabelX * _horizontalScale);
            entry.SetOffsetY(metrics.LabelY);
            return;
        }

        FloatRect2 bounds;
        bounds = default(FloatRect2);
        // Otherwise the size is the ceiling of the transformed glyph box. The transformed origin
        // is then shifted by the box's top-left corner.
        _matrix.TransformBounds(ref bounds, new FloatRect2(0f, 0f, (float)System.Math.Abs(metrics.Width), (float)System.Math.Abs(metrics.Height)));
        entry.SetKind((int)System.Math.Ceiling((double)bounds.Width()));
        entry.SetLevel((int)System.Math.Ceiling((double)bounds.Height()));
        Vector22 origin;
        origin = default(Vector22);
        // This reads the scale values set a few lines above, so those setters must run first.
        _matrix.GetPointTransform().Invoke(_matrix, entry.GetScaleX(), entry.GetScaleY(), ref origin);
        entry.SetScaleY(origin.Y + bounds.Top);
        entry.SetScaleX(origin.X + bounds.Left);
        Vector22 label;
        label = default(Vector22);
        _matrix.GetPointTransform().Invoke(_matrix, metrics.LabelX, metrics.LabelY, ref label);
        entry.SetOffsetX(label.X);
        entry.SetOffsetY(label.Y);
    }

    public override void Detach(CacheEntry2 entry)
    {
        // The bitmap is sized from the kind and level that Attach stored, so Attach must run on
        // the entry before this.
        entry.SetPayload(Rasterize(entry.GetKind(), entry.GetLevel(), Resolve(entry)));
    }

    public override PathGeometry2 Resolve(CacheEntry2 entry)
    {
        // The model is cached per glyph value and document, so repeated calls for one glyph render
        // it once.
        IShapeDocument document = entry.GetStyle()?.GetDocument() ?? _document;
        if (_cachedKey == null || _cachedKey.GetValue() != entry.GetFlags() || !object.ReferenceEquals(_cachedDocument, document))
        {
            _cachedKey = new IntegerKey(entry.GetFlags());
            _cachedDocument = document;
            _model = document.Render(_cachedKey, CreateSettings());
        }

        Vector42 bounds;
        PathGeometry2 path, transformed;
        AffineMatrix3 shift;
        StateHolder shapes = _model.GetShapes();
        bounds = _model.GetBounds();
        // Mirrors the y axis and shifts by the floored or exact left edge and the ceiling of W.
        // The shift depends on IsClosed and matches the offsets GetMetrics computed.
        AffineMatrix flip = new AffineMatrix(new double[]
        {
            1d, 0d, 0d, -1d,
            _element.GetIsClosed() ? -System.Math.Floor(bounds.X) : -bounds.X, System.Math.Ceiling(bounds.W)
        });
        path = BuildGeometry(shapes, flip);
        // After the matrix is applied, the glyph box is transformed too, and the path is
        // translated so the box's left and top sit at zero.
        if (!_matrix.IsIdentity())
        {
            transformed = new PathGeometry2();
            path.Transform(_matrix, transformed);
            FloatRect2 area;
            area = default(FloatRect2);
            _matrix.TransformBounds(ref area, new FloatRect2(0f, 0f,
                (float)(bounds.Z - (_element.GetIsClosed() ? System.Math.Floor(bounds.X) : bounds.X)),
                (float)(System.Math.Ceiling(bounds.W) - bounds.Y)));
            shift = new AffineMatrix3();
            shift.Translate(-area.Left, -area.Top);
            transformed.Transform(shift, path);
        }

        return path;
    }

    public override int Lookup(int index)
    {
        IEntryTable table = _document.GetPalette();
        // The palette entry is cast to IntegerKey, so an entry of any other type throws
        // InvalidCastException.
        return ((IntegerKey)table.GetEntry(index)).GetValue();
    }

    public override float Measure(int first, int second)
    {
        IGeometryMath bounds = _document.GetBounds();
        // The distance in document units is scaled by pixel size over units per em. Example: 100
        // units at 12 pixels with 1000 units per em gives 1.2.
        return (float)(bounds.Distance(new IntegerKey(first), new IntegerKey(second)) * _pixelSize / _document.GetBounds()
            .GetUnitsPerEm());
    }

    private static PathGeometry2 BuildGeometry(StateHolder shapes, AffineMatrix transform)
    {
        PathGeometry2 path = new PathGeometry2();
        // Each shape becomes a move, a line, a three-point curve or a close, after its points pass
        // through the transform. Any other shape type is skipped.
        foreach (IGeometry shape in shapes.GetStore())
        {
            double x1, y1;
            CoordinatePoint start;
            Point2D2 line;
            Triangle2D curve;
            if ((start = shape as CoordinatePoint) != null)
            {
                transform.TransformPoint(start.GetX(), start.GetY(), out x1, out y1);
                path.MoveTo((float)x1, (float)y1);
            }
            else if ((line = shape as Point2D2) != null)
            {
                transform.TransformPoint(line.GetX(), line.GetY(), out x1, out y1);
                path.LineTo((float)x1, (float)y1);
            }
            else if ((curve = shape as Triangle2D) != null)
            {
                transform.TransformPoint(curve.GetX1(), curve.GetY1(), out x1, out y1);
                double x2, y2;
                transform.TransformPoint(curve.GetX2(), curve.GetY2(), out x2, out y2);
                double x3, y3;
                transform.TransformPoint(curve.GetX3(), curve.GetY3(), out x3, out y3);
                path.CurveTo((float)x1, (float)y1, (float)x2, (float)y2, (float)x3, (float)y3);
            }
            else if (shape is Point2D5)
            {
                path.ClosePath();
            }
        }

        return path;
    }

    private byte[] Rasterize(int width, int height, PathGeometry2 geometry)
    {
        // Paints the geometry in opaque white into a width by height buffer. Antialiasing follows
        // the element's visibility flag.
        PaddedRasterBuffer buffer = new PaddedRasterBuffer(width, height);
        TextLayout3 layout = new TextLayout3();
        layout.SetFont(ClipMode.None);
        layout.SetColor(255, 255, 255, 255);
        layout.SetIsEnabled(_antialias);
        TileRenderer6 renderer = new TileRenderer6(buffer);
        renderer.SetReady(false);
        renderer.DrawGeometry(geometry, layout);
        return buffer.PixelData();
    }

    private TileMetrics GetMetrics(int glyphIndex)
    {
        // This cache check compares against the renderer's own document, never an entry style's
        // document.
        if (_cachedKey == null || _cachedKey.GetValue() != glyphIndex || !object.ReferenceEquals(_cachedDocument, _document))
        {
            _cachedKey = new IntegerKey(glyphIndex);
            _cachedDocument = _document;
            _model = _document.Render(_cachedKey, CreateSettings());
        }

        Vector42 bounds = _model.GetBounds();
        TileMetrics metrics;
        metrics = default(TileMetrics);
        // Width is the ceiling of Z minus the floor of X. Example: X 1.3 and Z 8.2 give 9 - 1 = 8.
        metrics.Offset = new Vector22((float)(_element.GetIsClosed() ? _model.GetMinX() - (bounds.X - System.Math.Floor(bounds.X)) : bounds.X),
            (float)bounds.W);
        metrics.Width = (float)(System.Math.Ceiling(bounds.Z) - System.Math.Floor(bounds.X));
        metrics.Height = (float)(System.Math.Ceiling(bounds.W) - System.Math.Floor(bounds.Y));
        metrics.LabelX = (float)_model.GetOffsetX();
        metrics.LabelY = (float)_model.GetOffsetY();
        // When snapping, the right edge is moved by X's fractional part. The advance is the model
        // scale minus the gap to the next whole pixel. Example: right 8.5 leaves a gap of 0.5, so
        // a scale of 10 gives 9.5.
        if (_element.GetIsClosed())
        {
            double right = bounds.Z + (bounds.X - System.Math.Floor(bounds.X));
            double advance = (float)(_model.GetScale() - (System.Math.Ceiling(right) - right));
            metrics.LabelX = metrics.Offset.X + metrics.Width + (float)advance;
        }

        return metrics;
    }

    private TransformSettings CreateSettings()
    {
        // Every render uses the same pixel size, snapping flag, embolden strength and transform,
        // so the cache only needs the glyph value and the document as its key.
        return new TransformSettings(_pixelSize, _element.GetIsClosed(), _emboldenStrength, _transform);
    }

    private struct TileMetrics
    {
        public float Width;

        public float Height;

        public Vector22 Offset;

        public float LabelX;

        public float LabelY;
    }
}
