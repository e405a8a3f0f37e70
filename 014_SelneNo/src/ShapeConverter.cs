/*
 * Collects transformed scene nodes and turns them into an ImageFrameSet. AddEntity tessellates
 * Bezier curves and copies polyline points into a pending list, while text nodes go straight into
 * the primitive list as point-less batches. FlushPolylines joins all pending curves into one
 * TileBatch. BuildResult then flushes, scales the pen weight by the matrix and hands out the
 * primitives, clearing them for reuse. Curves reach the primitive list only on a flush, so a text
 * batch added after some curves ends up ahead of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Approximates shapes as point batches.
/// </summary>
[TagAttribute]
internal sealed class ShapeConverter
{
    /// <summary>
    /// Holds pending point arrays, one per curve or polyline, until FlushPolylines merges them.
    /// </summary>
    private List<PointD3[]> _curvePoints = new List<PointD3[]>();
    /// <summary>
    /// Holds finished batches until BuildResult hands them out.
    /// </summary>
    private List<TileBatch> _primitives = new List<TileBatch>();

    public ShapeConverter()
    {
    }

    public void AddEntity(SceneNode seg, TransformMatrix rt, byte tesselationValue)
    {
        // Nodes that match none of the three type tests add nothing.
        if (seg is BezierCurve2)
        {
            var s = (BezierCurve2)seg;
            // Each control point goes through rt.bonn before conversion, so tessellation runs in
            // transformed space and yields exactly tesselationValue points.
            var pt1 = ToDgnPoint(rt.bonn(s.Curve.StartPoint));
            var pt2 = ToDgnPoint(rt.bonn(s.Curve.ControlPoint1));
            var pt3 = ToDgnPoint(rt.bonn(s.Curve.ControlPoint2));
            var pt4 = ToDgnPoint(rt.bonn(s.Curve.EndPoint));
            _curvePoints.Add(Bezier(tesselationValue, pt1, pt2, pt3, pt4));
        }

        // PolyLine
        if (seg is PolylineShape)
        {
            PolylineShape pr = (PolylineShape)seg;
            var pts = new List<PointD3>();
            foreach (PointF point in pr.Points)
            {
                var pt = ToDgnPoint(rt.bonn(point));
                pts.Add(pt);
            }
            _curvePoints.Add(pts.ToArray());
        }

        // Text
        if (seg is TextShape2)
        {
            var t = (TextShape2)seg;
            // A missing RenderTransform is created first so that the bonr call below has a matrix
            // to append rt to.
            if (t.RenderTransform == null)
                t.RenderTransform = new TransformMatrix();
            // v is the length of rt's (M12, M22) vector. For a uniform scale of 2, v is 2; if
            // ComputeFontScale returned 1.2 for a 10-point font, height would be 1.2 * 2 * 10 =
            // 24.
            double v = Math.Sqrt(rt.M22 * rt.M22 + rt.M12 * rt.M12);
            float height = (float)(FontScaleCalculator.ComputeFontScale(t.Font.TrueTypeFont, t.Font.SizePoints) * v * t.Font.SizePoints);
            t.RenderTransform.bonr(rt, MatrixOrder.Append);
            // The batch has no points. The text node is carried as its material, and the computed
            // height is passed through SetOpacity.
            var batch = new TileBatch(null, false);
            batch.SetMaterial(t);
            batch.SetOpacity(height);
            _primitives.Add(batch);
        }
    }

    internal static float GetFontScale(FontDescriptor2 flItem, double height)
    {
        var font = new FontSpec(1f, FontStyle.Regular, flItem);
        string[] list = new[] { "times new roman", "arial", "<no font>" };
        string[] list1 = new[] { "symbol", "elementsnd4", "miptens" };
        string[] list2 = new[] { "wingdings" };

        // This default factor stays for wingdings and for fonts where neither measurement below is
        // usable.
        double factor = 1.38504159450531;
        // The checks against list2 and list1 compare FamilyName as given, while the check against
        // list further down compares it lower-cased.
        if (Array.IndexOf(list2, flItem.FamilyName) < 0)
        {
            var width = font.TrueTypeFont.ckeq("o");
            // EmHeight divided by the ckeq result for "o" is preferred. Fonts in list1, or with a
            // non-positive result, fall back to EmHeight over CapHeight, and a zero CapHeight
            // keeps the default. With EmHeight 2048 and a result of 1024, the factor is 2.
            if ((width > 0) && (Array.IndexOf(list1, flItem.FamilyName) < 0))
                factor = (double)font.TrueTypeFont.EmHeight / width;
            else if (font.TrueTypeFont.CapHeight != 0)
                factor = (double)font.TrueTypeFont.EmHeight / font.TrueTypeFont.CapHeight;

        }

        if (Array.IndexOf(list, flItem.FamilyName.ToLower()) >= 0)
        {
            // For the families in list, a height of 10 at factor 2 gives 10 * 0.9 * 2 = 18 instead
            // of 20.
            height *= 0.9f;
        }

        return (float)(height * factor);
    }

    public void FlushPolylines(bool isCurveClosed)
    {
        // With nothing pending, no batch is added, so repeated flushes add no empty batches.
        if (_curvePoints.Count > 0)
        {
            // merge
            int i;
            var pts = new List<PointD3>();
            // All pending arrays are joined end to end into one point list, so separate curves
            // become one continuous batch whose closed flag is isCurveClosed.
            foreach (var pnt in _curvePoints)
            {
                for (i = 0; i < pnt.Length; i++)
                {
                    var p = pnt[i];
                    pts.Add(p);
                }
            }
            var pr = new TileBatch(pts.ToArray(), isCurveClosed);
            _primitives.Add(pr);

            _curvePoints.Clear();
        }
    }

    public ImageFrameSet BuildResult(TransformMatrix m, ContextPair objectSnapshot, bool bIsRotate)
    {
        // bIsRotate is passed on as the closed flag for the merged curve batch.
        FlushPolylines(bIsRotate);

        if (_primitives.Count > 0)
        {
            // 1. Extract scale factor from matrix
            double sx = m.M11;
            double sz1 = m.M21;
            double sz2 = m.M12;
            double sy = m.M22;

            // Calculate scale factor from matrix
            double xylength = Math.Sqrt(sx * sx + sz1 * sz1);
            // The smaller of the two vector lengths is taken. Example: with M11 2, M21 0, M12 0
            // and M22 3, the lengths are 2 and 3, so su is 2.
            double xylengthy = Math.Sqrt(sy * sy + sz2 * sz2);

            // Use the smaller scale factor to maintain aspect ratio
            float su = (float)Math.Min(xylength, xylengthy);

            // The source's weight is multiplied by su, while its brush and samples pass through
            // unchanged. A null source or context gives a null part in the new ContextPair.
            ColorStopData pd = objectSnapshot.GetSource() != null ? new ColorStopData(objectSnapshot.GetSource().GetWeight() * su, objectSnapshot.GetSource().GetBrush(), objectSnapshot.GetSource().GetSamples()) : null;
            TargetHolder br = objectSnapshot.GetContext() != null ? new TargetHolder(objectSnapshot.GetContext().GetTarget()) : null;

            var brush = new ContextPair(pd, br);

            var result = new ImageFrameSet(_primitives.ToArray(), brush);
            // Clearing lets the same converter collect the next set. With no primitives, the
            // method returns null rather than an empty set.
            _primitives.Clear();
            return result;
        }

        return null;
    }

    /// <summary>
    /// Only X and Y are copied, through the two-argument PointD3 constructor.
    /// </summary>
    private PointD3 ToDgnPoint(PointF pt) => new PointD3((double)pt.X, (double)pt.Y);

    // Calculation of Bezier curve points
    private PointD3[] Bezier(byte tesselationValue, PointD3 pa, PointD3 pc, PointD3 pd, PointD3 pb)
    {
        // Both ends are set directly from pa and pb, so they match the endpoints exactly. With
        // tesselationValue 1, both writes hit index 0 and pb wins; with 0, the first write throws
        // IndexOutOfRangeException.
        var pts = new PointD3[tesselationValue];
        pts[0] = new PointD3(pa.ayxc(), pa.ayxe());
        pts[pts.Length - 1] = new PointD3(pb.ayxc(), pb.ayxe());
        int i = 1;
        while (i < tesselationValue - 1)
        {
            // Interior parameters are evenly spaced: for tesselationValue 5, i runs from 1 to 3
            // and t is 0.25, 0.5 and 0.75.
            double t = i / (tesselationValue - 1d);
            double x = this.BezierFunc(t, pa.ayxc(), pc.ayxc(), pd.ayxc(), pb.ayxc());
            double y = this.BezierFunc(t, pa.ayxe(), pc.ayxe(), pd.ayxe(), pb.ayxe());
            pts[i] = new PointD3(x, y);
            ++i;
        }

        return pts;
    }

    // Get the point by Bezier curve
    private double BezierFunc(double t, double a, double b, double c, double d)
    {
        // Parameters must be between 0 and 1
        double t1 = 1d - t;
        double tt = t * t;
        double t1t1 = t1 * t1;
        double t1t1t1 = t1t1 * t1;
        double ttt = tt * t;

        // This is the cubic Bernstein form. At t = 0.5 the weights are 0.125, 0.375, 0.375 and
        // 0.125, so the two end values count least.
        return a * t1t1t1 + b * (3d * t1t1 * t) + c * (3d * t1 * tt) + d * ttt;
    }
}
