/*
 * Turns drawing nodes into GlyphRun objects. Bezier curves and polylines are transformed and kept
 * as pending point arrays, while glyph nodes become runs at once. FlushPending joins all pending
 * arrays into a single run, and BuildShapeGroup flushes, then packs every run with a stroke style
 * scaled by the transform into a ShapeDataPair and empties the list. The two lists are shared
 * state, so nodes added between builds accumulate into the next group. GetFontScale is static and
 * does not touch that state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

[Label]
internal sealed class GlyphOutlineBuilder
{
    /// <summary>
    /// Pending point arrays, one per curve or polyline, kept in the order added until a flush joins
    /// them.
    /// </summary>
    private List<Point3D[]> listPointsF = new List<Point3D[]>();
    /// <summary>
    /// Finished runs. Glyph runs land here straight away, while curves arrive only at flush, so a
    /// glyph added after a curve sits before that curve's run.
    /// </summary>
    private List<GlyphRun> listPaths = new List<GlyphRun>();

    #region Public Methods
    /// <summary>
    /// Each of the three type checks runs separately; a node matching none of them adds nothing.
    /// curveDetail is the number of points each Bezier is sampled into.
    /// </summary>
    public void AddNode(GarmenixNode node, Transform2D matrix, byte curveDetail)
    {
        if (node is BezierNode)
        {
            var seg = ((BezierNode)node);
            var x0 = ToPoint(matrix.TransformPoint(seg.GetCurve().GetStart()));
            var x1 = ToPoint(matrix.TransformPoint(seg.GetCurve().GetControl1()));
            var y0 = ToPoint(matrix.TransformPoint(seg.GetCurve().GetControl2()));
            var y1 = ToPoint(matrix.TransformPoint(seg.GetCurve().GetEnd()));
            this.listPointsF.Add(GetBezierPoints(curveDetail, x0, x1, y0, y1));
        }
        if (node is GarmenixPolyLineSegment)
        {
            var seg = ((GarmenixPolyLineSegment)node);
            var polylines = new List<Point3D>();
            foreach (PointF item in seg.GetPoints())
            {
                var dp = ToPoint(matrix.TransformPoint(item));
                polylines.Add(dp);
            }
            this.listPointsF.Add(polylines.ToArray());
        }
        if (node is GarmenixGlyphs)
        {
            var gl = (GarmenixGlyphs)node;
            // A missing glyph matrix is replaced with a new Transform2D so the Multiply below has
            // a matrix to work on.
            if (gl.GetMatrix() == null) gl.SetMatrix(new Transform2D());

            // Length of the vector (ScaleY, ShearY); e.g. ScaleY 3 and ShearY 4 give 5.
            var scale = Math.Sqrt(matrix.ScaleY * matrix.ScaleY + matrix.ShearY * matrix.ShearY);
            // Advance = ComputeScale result × scale × point size; e.g. 1.2 × 5 × 10 gives 60.
            var angle = (float)(FontScaleCalculator.ComputeScale(gl.GetFont().GetFontFamily(), gl.GetFont().GetSizeInPoints()) * scale * gl.GetFont().GetSizeInPoints());
            // Changes the glyph node's own matrix in place, appending the caller's transform after
            // it.
            gl.GetMatrix().Multiply(matrix, MatrixOrder.Append);
            var run = new GlyphRun(null, false);
            run.SetRenderedGlyphs(gl);
            run.SetAdvance(angle);
            this.listPaths.Add(run);
        }
    }

    /// <summary>
    /// Returns b times a ratio of the family's em size to a metric. The default ratio is
    /// 1.38504159450531, kept when the family is in enumerateNameEmpty or no metric applies.
    /// Families in names first scale b by 0.9. E.g. ArialMT with EmSize 2048, GetMaxLevel 1024 and
    /// b 10 gives about 10 × 0.9 × 2 = 18.
    /// </summary>
    internal static float GetFontScale(FontMetrics2 a, double b)
    {
        string[] names = { "ArialMT", "Arial-ItalicMT", "Arial-BoldMT", "Arial-BoldItalicMT", "NimbusSanL-Regu", };
        string[] listMono = { "LucidaConsole", StringTable.GetString(1522927698), StringTable.GetString(1522927686) };
        string[] enumerateNameEmpty = { "DejaVuSansCondensed" };
        var font = new TextFont(1f, System.Drawing.FontStyle.Regular, a);
        var fityAsIs = 1.38504159450531;
        if (Array.IndexOf(enumerateNameEmpty, a.FontFamily()) < 0)
        {
            var lineSpacing = font.GetFontFamily().GetMaxLevel("a");
            // A positive max level is used only for non-monospace families; otherwise a nonzero
            // line gap is the divisor, which also keeps the division from being by zero.
            if (lineSpacing > 0 && Array.IndexOf(listMono, a.FontFamily()) < 0)
            {
                fityAsIs = (double)font.GetFontFamily().EmSize() / (double)lineSpacing;
            }
            else if (font.GetFontFamily().LineGap() != 0)
            {
                fityAsIs = (double)font.GetFontFamily().EmSize() / (double)font.GetFontFamily().LineGap();
            }
        }

        // The names list is matched ignoring case, unlike the exact Array.IndexOf checks above.
        if (Array.FindIndex(names, n => string.Equals(n, a.FontFamily(), StringComparison.OrdinalIgnoreCase)) >= 0)
        {
            b *= 0.9f;
        }
        return (float)(b * fityAsIs);
    }

    /// <summary>
    /// Concatenates every pending array into one GlyphRun, so separate curves become one point
    /// sequence. Does nothing when nothing is pending.
    /// </summary>
    public void FlushPending(bool isNeedSaveState)
    {
        if (this.listPointsF.Count > 0)
        {
            List<Point3D> _list = new List<Point3D>();

            foreach (Point3D[] _listArray in this.listPointsF)
            {
                foreach (Point3D point in _listArray)
                {
                    _list.Add(point);
                }
            }

            var path = new GlyphRun(_list.ToArray(), isNeedSaveState);
            this.listPaths.Add(path);
            // Clearing prevents a second flush from adding the same points again.
            this.listPointsF.Clear();
        }
    }

    /// <summary>
    /// Returns null when there are no runs even after the flush.
    /// </summary>
    public ShapeDataPair BuildShapeGroup(Transform2D transform, ContextPair2 context, bool isNeedSaveState)
    {
        this.FlushPending(isNeedSaveState);

        if (this.listPaths.Count > 0)
        {
            double scaleX = transform.ScaleX;
            double shearX = transform.ShearX;
            double shearY = transform.ShearY;
            double scaleY = transform.ScaleY;
            double horizontalScale = Math.Sqrt(scaleX * scaleX + shearX * shearX);
            double verticalScale = Math.Sqrt(scaleY * scaleY + shearY * shearY);
            // The smaller axis scale is used; e.g. ScaleX 2, ShearX 0, ScaleY 0.5 and ShearY 0
            // give 0.5, so a weight of 4 becomes 2.
            float minScale = (float)Math.Min(horizontalScale, verticalScale);
            // Without a first context entry the style stays null, and the pair is still built.
            StyleParameters style = context.GetFirst() != null
                ? new StyleParameters(context.GetFirst().GetWeight() * minScale, context.GetFirst().GetPattern(), context.GetFirst().GetDashes())
                : null;
            ContextWrapper2 wrapper = context.GetSecond() != null ? new ContextWrapper2(context.GetSecond().GetWrapped()) : null;
            var pair = new ContextPair2(style, wrapper);
            var _path = new ShapeDataPair(this.listPaths.ToArray(), pair);
            // ToArray above made a separate array, so clearing the list leaves the returned group
            // intact and the next build starts empty.
            this.listPaths.Clear();
            return _path;
        }
        return null;
    }

    #endregion

    private Point3D ToPoint(PointF point)
    {
        return new Point3D((double)point.X, (double)point.Y);
    }

    /// <summary>
    /// The first and last points are the curve's end points, and the interior points are sampled at
    /// evenly spaced t. curveDetail must be at least 1, since index 0 is written; with 1, the end
    /// point overwrites the start. E.g. 5 samples t at 0.25, 0.5 and 0.75.
    /// </summary>
    private Point3D[] GetBezierPoints(byte curveDetail, Point3D p1, Point3D p2, Point3D p3, Point3D p4)
    {
        double t = 0;
        var pp = new Point3D[curveDetail];
        pp[0] = new Point3D(p1.GetX(), p1.GetY());
        pp[pp.Length - 1] = new Point3D(p4.GetX(), p4.GetY());
        for (int i = 1; i < curveDetail - 1; i++)
        {
            t = i / (double)(curveDetail - 1);

            pp[i] = new Point3D(
                Bezier(t, p1.GetX(), p2.GetX(), p3.GetX(), p4.GetX()),
                Bezier(t, p1.GetY(), p2.GetY(), p3.GetY(), p4.GetY())
                );
        }
        return pp;
    }

    //A general formula for a point on a Bezier curve given four control points and the value t. 
    double Bezier(double t, double A, double B, double C, double D)
    {
        double t1 = 1.0 - t;
        double tt = t * t;
        double t1t1 = t1 * t1;

        // Cubic Bernstein weights; at t = 0.5 they are 1/8, 3/8, 3/8 and 1/8.
        return A * (t1t1 * t1) + B * (3 * t1t1 * t) + C * (3 * t1 * tt) + D * (tt * t);
    }
}
