/*
 * Holds an IGES curve record of N segments and turns it into one Polyline for drawing. ReadValue
 * fetches N and reports how many parameter fields the record spans. WriteValue then reads the
 * degree, knot and curve type codes, one Matrix3x4 of coefficients per segment, and four trailing
 * points. CreateDrawables converts segments to Bezier control points and samples them while
 * consecutive segments meet; after the first gap it keeps one start point per segment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.SCHEMA_IFC;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class IgesCompositeCurve : ContentBlock, IDrawingSurface, IIgesDrawableSource, DrawableBase
{
    private int _numberOfLocations;
    private PenSource _curveType;
    private BrushSource _knotType;
    private FontSource2 _degree;
    /// <exclude/>
    public PenSource GetPen() { return _curveType; }
    /// <exclude/>
    public FontSource2 GetFont() { return _degree; }
    /// <exclude/>
    public BrushSource GetBrush() { return _knotType; }
    private Matrix3x4[] _mappedControlPoints;
    private Point3D _lowerLeftCorner;
    private Point3D _upperRightCorner;
    private Point3D _scalarFirstValue;
    private Point3D _scalarLastValue;
    protected override int ReadValue(ContextScope r, IStringLookup lookup)
    {
        // Field 4 holds N. The bound (int.MaxValue - 17) / 13 = 165191048 keeps N * 13 + 17 within
        // int range, and the result equals the highest field index WriteValue reads, so N = 2
        // gives 43.
        int count = lookup.GetIntValue(r, 4);
        if (count < 0 || count > (int.MaxValue - 17) / 13)
        {
            throw new InvalidDataException("Invalid number of locations: " + count);
        }
        _numberOfLocations = count;
        return _numberOfLocations*13 + 17;
    }

    protected override void WriteValue(ContextScope r)
    {
        // The range check is repeated because _numberOfLocations sizes the array below and feeds
        // every field index.
        if (_numberOfLocations < 0 || _numberOfLocations > (int.MaxValue - 17) / 13)
        {
            throw new InvalidDataException("Invalid number of locations: " + _numberOfLocations);
        }
        _mappedControlPoints = new Matrix3x4[_numberOfLocations];
        // Codes 1 to 6 select the degree; any other code leaves _degree at its previous value.
        var i = byteReader.GetIntValue(r, 1);
        switch (i)
        {
            case 1: _degree =  FontSource2.FIRST_DEGREE; break;
            case 2: _degree =  FontSource2.SECOND_DEGREE; break;
            case 3: _degree =  FontSource2.THIRD_DEGREE; break;
            case 4: _degree =  FontSource2.FOURTH_DEGREE; break;
            case 5: _degree =  FontSource2.FIFTH_DEGREE; break;
            case 6: _degree =  FontSource2.SIXTH_DEGREE; break;
        }
        var ki = byteReader.GetIntValue(r, 2);
        // Knot codes 0, 1 and 2 are mapped, and any other code leaves _knotType as it was.
        switch (ki)
        {
            case 0: _knotType = BrushSource.DEGENERATE_FIRST; break;
            case 1: _knotType = BrushSource.DEGENERATE_LAST; break;
            case 2: _knotType = BrushSource.CONTINUOUS;
            break;
        }
        var c = byteReader.GetIntValue(r, 3);
        switch (c)
        {
            case 2: _curveType = PenSource.IMPLICIT; break;
            case 3: _curveType = PenSource.CLOSED; break;
        }
        for (int i1 = 0; i1 < _numberOfLocations; i1++)
        {
            // Fields 5 through N + 5 hold N + 1 values: segment i takes fields i + 5 and i + 6, so
            // neighbouring segments share one value.
            var setFirstMappedValue = byteReader.GetDoubleValue(r, i1 + 5);
            var setLastMappedValue = byteReader.GetDoubleValue(r, i1 + 1 + 5);
            // After those values, each segment has a block of 12 starting at field 12i + N + 6;
            // with N = 2, segment 0 reads fields 8 to 19 and segment 1 reads fields 20 to 31.
            var controlPointX = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 6);
            var controlPointY = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 7);
            var controlPointZ = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 8);
            var controlWeight = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 9);
            var boundingBoxXMin = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 10);
            var boundingBoxYMin = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 11);
            var boundingBoxZMin = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 12);
            var boundingBoxXMax = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 13);
            var boundingBoxYMax = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 14);
            var boundingBoxZMax = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 15);
            var minimumForBoundingBX = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 16);
            var minimumForBoundingBY = byteReader.GetDoubleValue(r, (i1) * 12 + _numberOfLocations + 17);
            _mappedControlPoints[i1] = new Matrix3x4(setFirstMappedValue, setLastMappedValue, controlPointX, controlPointY, controlPointZ, controlWeight, boundingBoxXMin, boundingBoxYMin, boundingBoxZMin, boundingBoxXMax, boundingBoxYMax, boundingBoxZMax, minimumForBoundingBX, minimumForBoundingBY);
        }

        // The 12 fields after the last block, 13N + 6 to 13N + 17, form four points from every
        // fourth field: 13N + 6, +10 and +14 form the first point, 13N + 7, +11 and +15 the
        // second, and so on. For N = 2 these are fields 32 to 43.
        double xMax = byteReader.GetDoubleValue(r, 13*_numberOfLocations + 6);
        double yMax = byteReader.GetDoubleValue(r, 13*_numberOfLocations + 10);
        double zMax = byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 14);
        _lowerLeftCorner = new Point3D(xMax, yMax, zMax);

        double xMin = byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 7);
        double yMin = byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 11);
        double zMin= byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 15);
        _upperRightCorner = new Point3D(xMin, yMin, zMin);

        double firstValue = byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 8);
        double lastValue = byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 12);
        double firstNumber = byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 16);
        _scalarFirstValue = new Point3D(firstValue, lastValue, firstNumber);

        double minZ = byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 9);
        double maxZ = byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 13);
        double minX = byteReader.GetDoubleValue(r, 13 * _numberOfLocations + 17);
        _scalarLastValue = new Point3D(minZ, maxZ, minX);
    }
    /// <exclude/>
    public IIgesDrawable[] CreateDrawables(IDrawableProperties p)
    {
        // At least one segment is required, because segment 0's M00, M10 and M20 values seed the
        // point list. The tolerance decides whether a segment's last control point meets the next
        // segment's start in X and Y; Z is not compared.
        double epsilon = 0.001;
        bool nextPolyline = true;
        var pts = new List<Point3D>();
        pts.Add(new Point3D(_mappedControlPoints[0].GetM00(), _mappedControlPoints[0].GetM10(), _mappedControlPoints[0].GetM20()));
        for (int i = 0; i < _numberOfLocations; i++)
        {
            // The span GetPrefix1 minus GetPrefix0 goes with the coefficient elements to
            // CurveGeometry2.CoefficientsToPoints.
            double knot = _mappedControlPoints[i].GetPrefix1() - _mappedControlPoints[i].GetPrefix0();
            double[,] controlPoints = _mappedControlPoints[i].GetElements();

            if (nextPolyline)
            {
                var ptsBlock = CurveGeometry2.CoefficientsToPoints(knot, controlPoints);
                if (i < _numberOfLocations - 1)
                {
                    var last = ptsBlock[ptsBlock.Length - 1];
                    if (Math.Abs(last.X - _mappedControlPoints[i + 1].GetM00()) > epsilon || Math.Abs(last.Y - _mappedControlPoints[i + 1].GetM10()) > epsilon)
                    {
                        // On the first gap, nextPolyline turns false for good: this segment and
                        // every later one contribute only their M00, M10 and M20 point, and no
                        // further sampling happens.
                        nextPolyline = false;
                        pts.Add(new Point3D(_mappedControlPoints[i].GetM00(), _mappedControlPoints[i].GetM10(), _mappedControlPoints[i].GetM20()));
                        continue;
                    }
                }
                // The last segment has no following segment to check, so it is sampled whenever
                // sampling is still on.
                var ptsAppended = SampleBezier(ptsBlock);
                pts.AddRange(ptsAppended);
            }
            else
            {
                pts.Add(new Point3D(_mappedControlPoints[i].GetM00(), _mappedControlPoints[i].GetM10(), _mappedControlPoints[i].GetM20()));
            }
        }

        return new IIgesDrawable[] { new Polyline(p, pts.ToArray()) };
    }
    private Point3D[] SampleBezier(Point3D[] controlPoints)
    {
        List<Point3D> points = new List<Point3D>();

        double u = 0;

        // The step is 1 / (3 × control point count), so 4 control points give samples at 0, 1/12,
        // 2/12 and so on while u stays below 1. The final control point is then appended so the
        // samples end exactly on it.
        while (u < 1)
        {
            Point3D point = EvaluateBezier(controlPoints, u);
            points.Add(point);

            u += 1.0 / (controlPoints.Length * 3);
        }
        points.Add(controlPoints[controlPoints.Length - 1]);

        return points.ToArray();
    }

    private static Point3D EvaluateBezier(Point3D[] controlPoints, double t)
    {
        int i;
        List<Point3D> points = new List<Point3D>();
        // Works on a list copy, so controlPoints is left unchanged.
        foreach (var p in controlPoints)
            points.Add(new Point3D(p.X, p.Y, p.Z));

        double uVal = 1;
        Point3D toReturn = new Point3D();

        int n = controlPoints.Length - 1;
        int nVal = 1;

        // The first pass multiplies point i by the binomial C(n, i), built incrementally;
        // multiplying before dividing keeps the integer division exact, so n = 3 gives 1, 3, 3, 1.
        for (i = 0; i <= n; i++)
        {
            points[i] = new Point3D(points[i].X * nVal, points[i].Y * nVal, points[i].Z * nVal);

            nVal = (n - i) * nVal / (i + 1);
        }

        uVal = 1;
        // The second pass multiplies point i by t to the power i.
        for (i = 0; i <= n; i++)
        {
            points[i] = new Point3D(points[i].X * uVal, points[i].Y * uVal, points[i].Z * uVal);

            uVal *= t;
        }

        uVal = 1;

        // The third pass runs from n down, so point i gets (1 - t) to the power n - i. With n = 3
        // and t = 0.5, the combined weights become 1/8, 3/8, 3/8 and 1/8.
        for (i = n; i >= 0; i--)
        {
            points[i] = new Point3D(points[i].X * uVal, points[i].Y * uVal, points[i].Z * uVal);

            uVal *= (1 - t);
        }

        // The weighted points are summed to give the curve point at t.
        for (i = 0; i <= n; i++)
        {
            toReturn = new Point3D(toReturn.X + points[i].X, toReturn.Y + points[i].Y, toReturn.Z + points[i].Z);
        }

        return toReturn;
    }
}
