/*
 * Adapts one fixed-page Path record into drawable geometry: it reads the record's transform,
 * brushes, stroke settings, data and clip, parsing each lazily on first request and caching the
 * result in a field. For each of these, a non-empty string attribute takes precedence over the
 * element form, and when the string fails to parse the element form is not tried. CreateGeometry
 * pulls the cached pieces together into a new ShapeGroup with transform, clip, fill and pen, and
 * the bounds getters build that geometry to measure it. SetTransform lets a caller compose an
 * outer transform onto the path's own.
 */
using System;
using System.Text;

internal sealed class PathElement : ElementBase2 {
    private float[] strokeDashes;
    /// <summary>
    /// Null marks each nullable enum setting as not yet read from the record.
    /// </summary>
    private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.DashCap? dashCap;
    private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap? endCap;
    private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap? startCap;
    private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineJoin? lineJoin;
    private Brush3 strokeBrush;
    private Brush3 fillBrush;
    private ShapeGroup clipGeometry;
    private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Path path;
    /// <summary>
    /// NaN marks a double setting as not yet read; if the record itself holds NaN the value stays
    /// NaN and is read again on each request.
    /// </summary>
    private double strokeDashOffset = double.NaN;
    private double strokeMiterLimit = double.NaN;
    private double strokeWidth = double.NaN;
    private Vector3D2 maxBounds;
    private Vector3D2 minBounds;
    private Transform2 transform;
    internal PathElement(ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Path elem, TreeNode8 parent) : base(parent) {
        // A null record is rejected at once, since every getter reads from path without checking
        // it.
        if (elem == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923397941));
        }
        path = elem;
    }
    public override Transform2 Transform() {
        // A failed parse leaves the field null, so the parse is repeated on the next call.
        if (transform == null) {
            if (!string.IsNullOrEmpty(path.RenderTransform)) {
                TransformStringParser transformHelper = new TransformStringParser();
                if (transformHelper.IsValidName(path.RenderTransform)) {
                    transform = transformHelper.GetTransform();
                }
            } else if (path.PathRenderTransform != null) {
                GlyphsTransformConverter pathTransHelper = new GlyphsTransformConverter(path.PathRenderTransform, this);
                transform = pathTransHelper.GetMatrix();
            }
        }
        return transform;
    }
    public override string Name() {
        return path.Name;
    }
    internal float[] GetStrokeDashes() {
        // Each parsed double is narrowed to float; when the dash string fails validation the
        // result stays null, which CreateGeometry turns into a solid line.
        if (strokeDashes == null) {
            DoubleArrayValidator helper = new DoubleArrayValidator();
            if (helper.IsValidName(path.StrokeDashArray)) {
                strokeDashes = new float[helper.GetParsedValues().Length];
                for (int i = 0; i < helper.GetParsedValues().Length; i++) {
                    strokeDashes[i] = (float)helper.GetParsedValues()[i];
                }
            }
        }
        return strokeDashes;
    }
    internal double GetStrokeDashOffset() {
        if (double.IsNaN(strokeDashOffset)) {
            strokeDashOffset = path.StrokeDashOffset;
        }
        return strokeDashOffset;
    }
    internal double GetStrokeMiterLimit() {
        if (double.IsNaN(strokeMiterLimit)) {
            strokeMiterLimit = path.StrokeMiterLimit;
        }
        return strokeMiterLimit;
    }
    internal ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.DashCap GetDashCap() {
        // The record's value is copied once, so later changes to the record are not seen here.
        if (!dashCap.HasValue) {
            dashCap = path.StrokeDashCap;
        }
        return dashCap.Value;
    }
    internal ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap GetEndCap() {
        if (!endCap.HasValue) {
            endCap = path.StrokeEndLineCap;
        }
        return endCap.Value;
    }
    internal ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap GetStartCap() {
        if (!startCap.HasValue) {
            startCap = path.StrokeStartLineCap;
        }
        return startCap.Value;
    }
    internal ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineJoin GetLineJoin() {
        if (!lineJoin.HasValue) {
            lineJoin = path.StrokeLineJoin;
        }
        return lineJoin.Value;
    }
    internal Brush3 GetStrokeBrush() {
        if (strokeBrush == null) {
            if (!string.IsNullOrEmpty(path.Stroke)) {
                HexColorValue helper = new HexColorValue();
                if (helper.IsValidName(path.Stroke)) {
                    // A valid color string becomes a solid brush; the element form is used only
                    // when the string is null or empty.
                    strokeBrush = new SolidFill(helper.GetTarget());
                }
            } else if (path.PathStroke != null) {
                BrushWrapper pathBrushHelper = new BrushWrapper(path.PathStroke, this);
                strokeBrush = pathBrushHelper.ResolveBrush();
            }
        }
        return strokeBrush;
    }
    internal Brush3 GetFillBrush() {
        if (fillBrush == null) {
            if (!string.IsNullOrEmpty(path.Fill)) {
                HexColorValue helper = new HexColorValue();
                if (helper.IsValidName(path.Fill)) {
                    fillBrush = new SolidFill(helper.GetTarget());
                }
            } else if (path.PathFill != null) {
                BrushWrapper setter = new BrushWrapper(path.PathFill, this);
                fillBrush = setter.ResolveBrush();
            }
        }
        return fillBrush;
    }
    internal double GetStrokeWidth() {
        // The record's thickness is used when it is a number, otherwise 1.0 is cached, so this
        // method never returns NaN.
        if (double.IsNaN(strokeWidth)) {
            strokeWidth = path.StrokeThickness;
        }
        if (double.IsNaN(strokeWidth)) {
            strokeWidth = 1.0;
        }
        return strokeWidth;
    }
    internal ShapeGroup CreateGeometry() {
        // Builds a new ShapeGroup on every call rather than caching it, so each call parses the
        // path data again.
        ShapeGroup data = null;
        if (!string.IsNullOrEmpty(path.Data)) {
            TextSetter dataHelper = new TextSetter();
            if (dataHelper.IsValidName(path.Data)) {
                data = dataHelper.BuildHandler();
            }
        } else if (path.PathData != null) {
            PathGeometryAdapter dataHelper = new PathGeometryAdapter(path.PathData, this);
            data = dataHelper.GetPath();
        }
        // When the data is missing or fails to parse, null is returned and no transform, clip,
        // fill or pen is applied.
        if (data != null) {
            // The transform here is this element's own, including anything composed through
            // SetTransform before this call.
            data.SetCurrent(Transform());
            data.SetNestedEntity(GetClipGeometry());
            if (GetFillBrush() != null) {
                data.SetFill(GetFillBrush());
            }
            // The stroke brush is preferred; a path with only a fill brush is outlined with the
            // fill brush, and with neither brush no pen is set.
            Brush3 pen = null;
            if (GetStrokeBrush() != null) {
                pen = GetStrokeBrush();
            } else if (GetFillBrush() != null) {
                pen = GetFillBrush();
            }
            if (pen != null) {
                PenSettings xamlPen = new PenSettings(pen);
                if (!double.IsNaN(GetStrokeWidth())) {
                    xamlPen.SetWidth((float)GetStrokeWidth());
                }
                // Round and Triangle map to their own style, while Flat, Square and any other
                // value map to ArcStyle.Flat.
                switch (GetDashCap()) {
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.DashCap.Flat:
                        xamlPen.SetPen(ArcStyle.Flat);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.DashCap.Round:
                        xamlPen.SetPen(ArcStyle.Round);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.DashCap.Square:
                        xamlPen.SetPen(ArcStyle.Flat);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.DashCap.Triangle:
                        xamlPen.SetPen(ArcStyle.Triangle);
                        break;
                    default:
                        xamlPen.SetPen(ArcStyle.Flat);
                        break;
                }
                // The dash offset is passed through SetAlignment, and only when it is a number.
                if (!double.IsNaN(GetStrokeDashOffset())) {
                    xamlPen.SetAlignment((float)GetStrokeDashOffset());
                }
                if (GetStrokeDashes() == null) {
                    xamlPen.SetDashStyle(LineDashStyle.Solid);
                } else {
                    xamlPen.SetDashPattern(GetStrokeDashes());
                }
                // Each record cap maps to the same-named LineCap3 value with Flat as the fallback;
                // the start cap below follows the same table.
                switch (GetEndCap()) {
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap.Flat:
                        xamlPen.SetEndCap(LineCap3.Flat);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap.Round:
                        xamlPen.SetEndCap(LineCap3.Round);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap.Square:
                        xamlPen.SetEndCap(LineCap3.Square);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap.Triangle:
                        xamlPen.SetEndCap(LineCap3.Triangle);
                        break;
                    default:
                        xamlPen.SetEndCap(LineCap3.Flat);
                        break;
                }
                switch (GetStartCap()) {
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap.Flat:
                        xamlPen.SetStartCap(LineCap3.Flat);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap.Round:
                        xamlPen.SetStartCap(LineCap3.Round);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap.Square:
                        xamlPen.SetStartCap(LineCap3.Square);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineCap.Triangle:
                        xamlPen.SetStartCap(LineCap3.Triangle);
                        break;
                    default:
                        xamlPen.SetStartCap(LineCap3.Flat);
                        break;
                }
                // The line join goes through SetCustomEndCap; Miter, Bevel and Round map directly,
                // and any other value becomes Miter.
                switch (GetLineJoin()) {
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineJoin.Miter:
                        xamlPen.SetCustomEndCap(LineJoinStyle.Miter);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineJoin.Bevel:
                        xamlPen.SetCustomEndCap(LineJoinStyle.Bevel);
                        break;
                    case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LineJoin.Round:
                        xamlPen.SetCustomEndCap(LineJoinStyle.Round);
                        break;
                    default:
                        xamlPen.SetCustomEndCap(LineJoinStyle.Miter);
                        break;
                }
                if (!double.IsNaN(GetStrokeMiterLimit())) {
                    xamlPen.SetMiterLimit((float)GetStrokeMiterLimit());
                }
                data.SetPen(xamlPen);
            }
        }
        return data;
    }
    protected sealed override Vector3D2 MaxBounds() {
        // If the geometry cannot be built, ComputeBounds sets nothing and this returns null,
        // retrying on each call.
        if (maxBounds == null) {
            ComputeBounds();
        }
        return maxBounds;
    }
    protected sealed override void MaxBounds(Vector3D2 fill) {
        maxBounds = fill;
    }
    protected sealed override Vector3D2 MinBounds() {
        if (minBounds == null) {
            ComputeBounds();
        }
        return minBounds;
    }
    protected sealed override void MinBounds(Vector3D2 stroke) {
        minBounds = stroke;
    }
    internal ShapeGroup GetClipGeometry() {
        if (clipGeometry == null) {
            if (!string.IsNullOrEmpty(path.Clip)) {
                // Clip follows the same precedence as the data: a non-empty Clip string is parsed
                // as geometry, otherwise PathClip is adapted, and a failed parse stays uncached.
                TextSetter clipGeoHelper = new TextSetter();
                if (clipGeoHelper.IsValidName(path.Clip)) {
                    clipGeometry = clipGeoHelper.BuildHandler();
                }
            } else if (path.PathClip != null) {
                PathGeometryAdapter hlp = new PathGeometryAdapter(path.PathClip, this);
                clipGeometry = hlp.GetPath();
            }
        }
        return clipGeometry;
    }
    internal override ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable CreateDrawable() {
        // Each call wraps this element in a new ClonableDrawable.
        return new ClonableDrawable(this);
    }
    internal override void SetTransform(Transform2 trans) {
        // Calling Transform first resolves the record's own transform, so trans is appended after
        // it; testing the field directly could find it still null, and trans would then be cached
        // in place of the record's transform.
        if (Transform() != null) {
            transform.Multiply(trans, MatrixOrder.Append);
        } else {
            transform = trans;
        }
    }
    private void ComputeBounds() {
        if (CreateGeometry() != null) {
            var min = new Vector3D2(double.MaxValue, double.MaxValue);
            var max = new Vector3D2(double.MinValue, double.MinValue);
            // The first CreateGeometry call only checks that geometry exists; a second, fresh
            // geometry is measured, with min and max seeded at opposite double extremes and passed
            // by ref to Recalculate.
            CreateGeometry().Recalculate(ref min, ref max, null, false);
            // Only X and Y of the results are kept in new vectors, which the setters store as the
            // cached bounds.
            this.MinBounds(new Vector3D2(min.GetX(), min.GetY()));
            this.MaxBounds(new Vector3D2(max.GetX(), max.GetY()));
        }
    }
}
