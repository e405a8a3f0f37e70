/*
 * Turns a GraphicsPath into EMF path records on a shared EmfRecorder, and both path methods
 * bracket their output with begin-path and end-path records. GetPathBounds walks each figure's
 * shapes and sends each one to a FillPath overload chosen by runtime type. It closes the figure
 * when that figure is closed, and every written shape widens the rectangle held in
 * currentRectangle. The first-section flag is re-armed at the start of each figure, so the first
 * polygon or Bezier shape in that figure begins with a MoveTo. RecordPath instead writes each
 * figure whole as a polygon or polyline, and the accumulated bounds survive between calls until
 * Reset clears them.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.Shapes;

/// <summary>
/// Class for creates EMF path
/// </summary>
internal sealed class EmfPathRecorder
{
    /// <summary>
    /// Receives every record this class writes; it is set once in the constructor and never
    /// replaced.
    /// </summary>
    private readonly EmfRecorder emfRecordsFactory;

    /// <summary>
    /// Union of the bounds of the shapes written by CreatePath; it starts empty and is cleared only
    /// by Reset.
    /// </summary>
    private RectangleF currentRectangle;

    /// <summary>
    /// True while the next polygon or Bezier shape is the first in its figure and must open with a
    /// MoveTo; CreatePath sets it for each figure and ConsumeFirstSectionFlag clears it.
    /// </summary>
    private bool isFisrtSectionShape = true;

    public EmfPathRecorder(EmfRecorder emfRecordsFactory)
    {
        this.emfRecordsFactory = emfRecordsFactory;
    }

    /// <summary>
    /// Returns the flag and clears it, so only the first caller in a figure sees true. For a figure
    /// holding a polygon and then a Bezier, the polygon gets true and moves to its start point,
    /// while the Bezier gets false and continues from where the polygon ended.
    /// </summary>
    private bool ConsumeFirstSectionFlag()
    {
        var retValue = this.isFisrtSectionShape;
        if (retValue)
        {
            this.isFisrtSectionShape = false;
        }

        return retValue;
    }

    /// <summary>
    /// Reset coordinates filter
    /// </summary>
    public void Reset()
    {
        // Clearing the bounds makes the next GetPathBounds report only its own shapes; CreatePath
        // re-arms the flag for each figure in any case.
        this.isFisrtSectionShape = false;
        this.currentRectangle = RectangleF.Empty;
    }

    /// <summary>
    /// Creates new section record with appending fit boundaries into graphics path
    /// </summary>
    /// <param name="path">A path (won't be modified).</param>
    /// <param name="boundaries">Composite boundaries.</param>
    public void GetPathBounds(GraphicsPath path, out RectangleF boundaries)
    {
        // The bounds returned here include shapes from earlier calls unless Reset ran in between.
        this.CreatePath(path, this.emfRecordsFactory);
        boundaries = this.currentRectangle;
    }

    /// <summary>
    /// Creates new record.
    /// </summary>
    /// <param name="path">A path (won't be modified).</param>
    /// <param name="boundaries">Composite boundaries.</param>
    public void RecordPath(GraphicsPath path, out RectangleF boundaries)
    {
        var rebcordFactory = this.emfRecordsFactory;
        rebcordFactory.AddRecord(new EmfBeginPath());
        System.Collections.Generic.List<Point[]> contours = new System.Collections.Generic.List<Point[]>();
        foreach (var figure in path.Figures)
        {
            // A closed figure becomes one polygon record carrying the bounds of its own points; an
            // open figure becomes a polyline with an empty bounds rectangle.
            if (figure.IsClosed)
            {
                var points = GeometryHelper.GetFigurePoints(figure);
                var testContourRectangle = GeometryMath.GetBounds(points);
                rebcordFactory.DrawPolygon(points, testContourRectangle);
            }
            else
            {
                rebcordFactory.DrawPolyline(GeometryHelper.GetFigurePoints(figure), Rectangle.Empty);
            }
        }

        // The bounds come from the contour list, and the poly-polygon record is written only when
        // that list has entries.
        Rectangle testRect = GeometryMath.GetBounds((IList<Point[]>)contours);
        boundaries = (RectangleF)testRect;
        if (contours.Count > 0)
        {
            rebcordFactory.DrawPolyPolygon(contours.ToArray(), testRect);
        }

        rebcordFactory.AddRecord(new EmfEndPath());
    }

    /// <summary>
    /// Builds the rotation implied by the shape's three corners. An identity result returns null,
    /// so callers can skip saving the device context and changing the world transform; otherwise
    /// the six elements are copied into a new Matrix.
    /// </summary>
    private static Matrix GetTransformMatrix(RectangleProjectedShape shape)
    {
        var transforationMatrix = RotationMatrixFactory.CreateRotationMatrix(
            shape.LeftTop, shape.RightTop, shape.LeftBottom);

        if (!transforationMatrix.IsIdentity)
        {
            var elements = transforationMatrix.Elements;
            return new Matrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
        }
        return null;
    }

    private void CreatePath(GraphicsPath path, EmfRecorder recordsFactory)
    {
        recordsFactory.AddRecord(new EmfBeginPath());
        foreach (var figure in path.Figures)
        {
            // Re-arms the flag so that the first polygon or Bezier shape of each figure starts
            // with its own MoveTo rather than continuing from the previous figure's pen position.
            this.isFisrtSectionShape = true;
            foreach (var shape in figure.Shapes)
            {
                this.CreatePathShape(shape, recordsFactory);
            }

            if (figure.IsClosed)
            {
                recordsFactory.CloseFigure();
            }
        }

        recordsFactory.AddRecord(new EmfEndPath());
    }

    /// <summary>
    /// Dispatches on runtime type, and the first matching cast wins, so this order decides which
    /// overload handles a shape that matches more than one type.
    /// </summary>
    private void CreatePathShape(Shape sourceShape, EmfRecorder recordsFactory)
    {
        var curveShape = sourceShape as CurveShape;
        if (curveShape != null)
        {
            this.FillPath(curveShape, recordsFactory);
            return;
        }

        var bezierShape = sourceShape as BezierShape;
        if (bezierShape != null)
        {
            this.FillPath(bezierShape, recordsFactory);
            return;
        }

        var polygonShape = sourceShape as PolygonShape;
        if (polygonShape != null)
        {
            this.FillPath(polygonShape, recordsFactory);
            return;
        }

        // Text shapes write no record and add nothing to the bounds.
        var textShape = sourceShape as TextShape;
        if (textShape != null)
        {
            return;
        }

        var archShape = sourceShape as ArcShape;
        if (archShape != null)
        {
            this.FillPath(archShape, recordsFactory);
            return;
        }

        var pieShape = sourceShape as PieShape;
        if (pieShape != null)
        {
            this.FillPath(pieShape, recordsFactory);
            return;
        }

        var ellipseShape = sourceShape as EllipseShape;
        if (ellipseShape != null)
        {
            this.FillPath(ellipseShape, recordsFactory);
            return;
        }

        var rectangle = sourceShape as RectangleShape;
        if (rectangle != null)
        {
            this.FillPath(rectangle, recordsFactory);
            return;
        }

        // Any other type ends here with its ToString text as the message. A null shape also ends
        // here, because every cast fails on null, and its message is null.
        throw new System.ArgumentException(sourceShape?.ToString());
    }

    private void FillPath(PolygonShape sourseShape, EmfRecorder recordsFactory)
    {
        var points = sourseShape.Points;
        // Only the first polygon or Bezier in a figure moves the pen; later ones continue from the
        // current point. When the flag is set, an empty point list fails at points[0].
        if (this.ConsumeFirstSectionFlag())
        {
            var startPoint = GeometryConverter.RoundToPoint(points[0]);
            recordsFactory.MoveTo(startPoint.X, startPoint.Y);
        }

        // Every point, including the first, is rounded and sent to PolylineTo, and the bounds are
        // taken from these rounded points.
        var targetPoints = GeometryConverter.RoundToPoints(points, 0);
        var contourRectangle = GeometryMath.GetBounds(targetPoints);
        recordsFactory.PolylineTo(targetPoints, Rectangle.Empty);
        this.AppendBounds(contourRectangle);
    }

    private void FillPath(CurveShape curve, EmfRecorder recordsFactory)
    {
        // Converts the spline's points and tension into Bezier segments and then reuses the Bezier
        // overload, so a curve consumes the first-section flag and adds bounds exactly as a Bezier
        // does.
        var newPoints = GraphicsConversions.ToAspose(BezierSplineConverter.ToBezierSegments(curve.Points.ToGdiPoints(), false, curve.Tension));

        var bezierShape = new BezierShape { Points = newPoints, IsClosed = curve.IsClosed };
        this.FillPath(bezierShape, recordsFactory);
    }

    private void FillPath(BezierShape sourseShape, EmfRecorder recordsFactory)
    {
        var points = sourseShape.Points;
        if (this.ConsumeFirstSectionFlag())
        {
            var startPoint = GeometryConverter.RoundToPoint(points[0]);
            recordsFactory.MoveTo(startPoint.X, startPoint.Y);
        }

        var targetPoints = GeometryConverter.RoundToPoints(points, 1);
        // The bounds include the control points, so they can be larger than the drawn curve.
        var contourRectangle = GeometryMath.GetBounds(targetPoints);
        recordsFactory.BezierTo(targetPoints);
        this.AppendBounds(contourRectangle);
    }

    /// <summary>
    /// Arcs, pies and ellipses do not touch the first-section flag. A figure that starts with one
    /// of them still lets its first later polygon or Bezier emit a MoveTo.
    /// </summary>
    private void FillPath(ArcShape circleArc, EmfRecorder recordsFactory)
    {
        var transformMatrix = GetTransformMatrix(circleArc);
        if (transformMatrix != null)
        {
            // The rotation applies only between SaveDc and RestoreDc, so it affects just this
            // arc's record and not the shapes written after it.
            recordsFactory.SaveDc();
            recordsFactory.ModifyWorldTransform(transformMatrix, MatrixOrder.Append);
        }

        // Midpoint coordinates round to the even integer, so 2.5 becomes 2 and 3.5 becomes 4.
        var integerRectangle = GeometryConverter.RoundToRectangle(circleArc.Bounds, System.MidpointRounding.ToEven);
        // The progress handler receives the sweep angle before the arc record is written.
        recordsFactory.GetProgressHandler().Invoke(circleArc.SweepAngle);
        recordsFactory.ArcTo(integerRectangle, circleArc.StartAngle, circleArc.SweepAngle);

        if (transformMatrix != null)
        {
            recordsFactory.RestoreDc();
        }

        // The bounds are widened by the unrotated rounded rectangle, not by the rotated area.
        this.AppendBounds(integerRectangle);
    }

    /// <summary>
    /// Follows the same pattern as the arc overload but writes a pie record. Here the rectangle is
    /// rounded before the transform is chosen, which does not change the result.
    /// </summary>
    private void FillPath(PieShape pieShape, EmfRecorder recordsFactory)
    {
        var integerRectangle = GeometryConverter.RoundToRectangle(pieShape.Bounds, System.MidpointRounding.ToEven);
        var transformMatrix = GetTransformMatrix(pieShape);
        if (transformMatrix != null)
        {
            recordsFactory.SaveDc();
            recordsFactory.ModifyWorldTransform(transformMatrix, MatrixOrder.Append);
        }

        recordsFactory.GetProgressHandler().Invoke(pieShape.SweepAngle);
        recordsFactory.DrawPie(integerRectangle, pieShape.StartAngle, pieShape.SweepAngle);

        if (transformMatrix != null)
        {
            recordsFactory.RestoreDc();
        }

        this.AppendBounds(integerRectangle);
    }

    /// <summary>
    /// Works like the arc overload without a progress call: the ellipse is written inside the
    /// rounded, unrotated bounds, and the transform rotates it.
    /// </summary>
    private void FillPath(EllipseShape sourseShape, EmfRecorder recordsFactory)
    {
        var transformMatrix = GetTransformMatrix(sourseShape);
        if (transformMatrix != null)
        {
            recordsFactory.SaveDc();
            recordsFactory.ModifyWorldTransform(transformMatrix, MatrixOrder.Append);
        }

        var targetRect = GeometryConverter.RoundToRectangle(sourseShape.Bounds, System.MidpointRounding.ToEven);

        recordsFactory.DrawEllipse(targetRect);

        if (transformMatrix != null)
        {
            recordsFactory.RestoreDc();
        }

        this.AppendBounds(targetRect);
    }

    /// <summary>
    /// Writes the four projected corners directly as a polygon, so no transform is needed, and the
    /// first-section flag is left untouched.
    /// </summary>
    private void FillPath(RectangleShape sourseShape, EmfRecorder recordsFactory)
    {
        // Casting to int truncates toward zero, so a corner at 10.7 becomes 10 and one at -2.7
        // becomes -2.
        var points = new[]
                         {
                             new Point((int)sourseShape.LeftTop.X, (int)sourseShape.LeftTop.Y),
                             new Point((int)sourseShape.RightTop.X, (int)sourseShape.RightTop.Y),
                             new Point((int)sourseShape.RightBottom.X, (int)sourseShape.RightBottom.Y),
                             new Point((int)sourseShape.LeftBottom.X, (int)sourseShape.LeftBottom.Y)
                         };

        // The bounds use Rectangle.Round instead, so they can differ from the truncated corners by
        // one: an edge at 10.7 is drawn at 10 but bounded at 11.
        var contourRectangle = Rectangle.Round(sourseShape.Bounds);
        recordsFactory.DrawPolygon(points, contourRectangle);
        this.AppendBounds(contourRectangle);
    }

    private void AppendBounds(Rectangle contourRectangle)
    {
        // While the accumulated rectangle is empty, the new one replaces it instead of being
        // unioned, so the empty starting value at the origin cannot stretch the bounds toward
        // (0,0).
        this.currentRectangle = this.currentRectangle.IsEmpty ? 
                (RectangleF)contourRectangle : RectangleF.Union(this.currentRectangle, (RectangleF)contourRectangle);
    }
}
