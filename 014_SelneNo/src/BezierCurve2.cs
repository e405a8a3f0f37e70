#define NETFRAMEWORK
#pragma warning disable
#region Usings
using System;
using System.Collections.Generic;
using System.Drawing;


#endregion

/// <summary>
/// A scene node holding one curve and its colour. The colour defaults to black when no colour is
/// given.
/// </summary>
internal sealed class BezierCurve2 : SceneNode, IRenderSink, IFactory
{
	private BezierCurve3 curve;

	private ArgbColor curveColor = ArgbColor.Black;

	///<summary>
	///<para>Initializes a new instance of the <see cref="BezierCurve2"/> class.</para>
	///</summary>
	public BezierCurve2()
	{
	}

	///<summary>
	///<para>Initializes a new instance of the <see cref="BezierCurve2"/> class.</para>
	///</summary>
	///<param name="color">
	///<para>The <see cref="CurveColor"/></para>
	///</param>
	public BezierCurve2(ArgbColor color)
	{
		curveColor = color;
	}

	///<summary>
	///<para>Initializes a new instance of the <see cref="BezierCurve2"/> class.</para>
	///</summary>
	///<param name="value">
	///<para><see cref="BezierCurve3"/></para>
	///</param>
	public BezierCurve2(BezierCurve3 value)
	{
		curve = value;
	}

	///<summary>
	///<para>Initializes a new instance of the <see cref="BezierCurve2"/> class.</para>
	///</summary>
	///<param name="value">
	///<para><see cref="BezierCurve3"/></para>
	///</param>
	///<param name="color">
	///<para>The <see cref="CurveColor"/></para>
	///</param>
	public BezierCurve2(BezierCurve3 value, ArgbColor color) : this(value)
	{
		curveColor = color;
	}
	///<summary>
	///<para>Initializes a new instance of the <see cref="BezierCurve2"/> class.</para>
	///</summary>
	///<param name="start">
	///<para>The start point</para>
	///</param>
	///<param name="controlPoint1">
	///<para>The first control point</para>
	///</param>
	///<param name="controlPoint2">
	///<para>The second control point</para>
	///</param>
	///<param name="end">
	///<para>The end point</para>
	///</param>
	public BezierCurve2(PointF start, PointF controlPoint1, PointF controlPoint2, PointF end)
	{
		curve = default(BezierCurve3);
		curve.StartPoint = start;
		curve.ControlPoint1 = controlPoint1;
		curve.ControlPoint2 = controlPoint2;
		curve.EndPoint = end;
	}

	///<summary>
	///<para>Initializes a new instance of the <see cref="BezierCurve2"/> class.</para>
	///</summary>
	///<param name="start">
	///<para>The start point</para>
	///</param>
	///<param name="controlPoint1">
	///<para>The first control point</para>
	///</param>
	///<param name="controlPoint2">
	///<para>The second control point</para>
	///</param>
	///<param name="end">
	///<para>The end point</para>
	///</param>
	///<param name="color">
	///<para>The <see cref="CurveColor"/></para>
	///</param>
	public BezierCurve2(PointF start, PointF controlPoint1, PointF controlPoint2, PointF end, ArgbColor color)
		: this(start, controlPoint1, controlPoint2, end)
	{
		curveColor = color;
	}

	///<summary>
	///<para>Initializes a new instance of the <see cref="BezierCurve2"/> class.</para>
	///</summary>
	///<param name="start">
	///<para>The start point</para>
	///</param>
	///<param name="control">
	///<para>The control point</para>
	///</param>
	///<param name="end">
	///<para>The end point</para>
	///</param>
	public BezierCurve2(PointF start, PointF control, PointF end)
	{
		curve = new BezierCurve3(start, control, end);
	}

	///<summary>
	///<para>Initializes a new instance of the <see cref="BezierCurve2"/> class.</para>
	///</summary>
	///<param name="start">
	///<para>The start point</para>
	///</param>
	///<param name="control">
	///<para>The control point</para>
	///</param>
	///<param name="end">
	///<para>The end point</para>
	///</param>
	///<param name="color">
	///<para>The <see cref="CurveColor"/>.</para>
	///</param>
	public BezierCurve2(PointF start, PointF control, PointF end, ArgbColor color)
		: this(start, control, end)
	{
		curveColor = color;
	}

	///<summary>
	///<para>Gets or sets the curve model - specified by start point, control points 
	///and end point.</para>
	///</summary>
	public BezierCurve3 Curve
	{
		get => curve;
		set => curve = value;
	}

	///<summary>
	///<para>Processes a <see cref="SceneNode"/> by <see cref="ElementVisitor"/>'s methods.</para>
	///</summary>
	///<param name="visitor">
	///<para><see cref="ElementVisitor"/></para>
	///</param>
	public override void __nd0648ff5de115ffec6462e08(ElementVisitor visitor)
	{
		// Nodes that are not displayed are never passed to the visitor.
		if (this.IsDisplayed())
		{
			visitor.ApplyFilter(this);
		}
	}

	/// <exclude/>
	///<summary>
	///<para>Recalculates the curve by <see cref="TransformMatrix"/> transformation</para>
	///</summary>
	///<param name="matrix">
	///<para><see cref="TransformMatrix"/></para>
	///</param>
	public void Render(TransformMatrix matrix)
	{
		// All four points go to the matrix in one array and are copied back by index, so the index
		// order must match the assignments below. Each call transforms the stored curve again.
		var p = new PointF[]
		{
			curve.StartPoint,
			curve.ControlPoint1,
			curve.ControlPoint2,
			curve.EndPoint
		};
		matrix.bonm(p);
		curve.StartPoint = p[0];
		curve.ControlPoint1 = p[1];
		curve.ControlPoint2 = p[2];
		curve.EndPoint = p[3];
	}

	/// <exclude/>
	///<summary>
	///<para>Makes a copy of this instance.</para>
	///</summary>
	///<returns>
	///<para>A copy of this instance</para>
	///</returns>
	public SceneNode Clone()
	{
		// Each point is rebuilt as a new PointF, and the colour is carried over to the copy.
		var position = curve.StartPoint;
		var structure = new BezierCurve3();
		structure.StartPoint = new PointF(position.X, curve.StartPoint.Y);

		position = curve.EndPoint;

		structure.EndPoint = new PointF(position.X, curve.EndPoint.Y);

		position = curve.ControlPoint1;
		structure.ControlPoint1 = new PointF(position.X, curve.ControlPoint1.Y);

		position = curve.ControlPoint2;
		structure.ControlPoint2 = new PointF(position.X, curve.ControlPoint2.Y);

		var r = new BezierCurve2(structure, curveColor);

		r.curve = structure;
		return r;
	}

	/// <exclude/>
	///<summary>
	///<para>Gets a rectangle bounding of the curve by <see cref="TransformMatrix"/> transformation</para>
	///</summary>
	///<param name="matrix">
	///<para><see cref="TransformMatrix"/></para>
	///</param>
	///<param name="topLeft">
	///<para>top - left corner of a bounding box</para>
	///</param>
	///<param name="bottomRight">
	///<para>bottom - right corner of a bounding box</para>
	///</param>
	public override void __ne456776b0aceee722e944f52(ref PointF topLeft, ref PointF bottomRight, TransformMatrix matrix)
	{
		// The extremes start at the opposite limits, so the first sample sets all four values.
		// Flatten on four points always returns samples, so the bounds are always assigned.
		var maxX = float.MinValue;
		var maxY = float.MinValue;
		var minX = float.MaxValue;
		var minY = float.MaxValue;

		// The points are transformed first and then sampled. The box therefore follows the curve
		// itself, to within the sampling step, rather than the control polygon.
		foreach (var p in Flatten(new PointF[]
		{
			matrix.bonn(curve.StartPoint), 
			matrix.bonn(curve.ControlPoint1), 
			matrix.bonn(curve.ControlPoint2), 
			matrix.bonn(curve.EndPoint)
		}))
		{
			if (p.X > maxX)
			{
				maxX = p.X;
			}

			if (p.Y > maxY)
			{
				maxY = p.Y;
			}

			if (p.X < minX)
			{
				minX = p.X;
			}

			if (p.Y < minY)
			{
				minY = p.Y;
			}
		}
		topLeft.X = minX;
		topLeft.Y = minY;
		bottomRight.X = maxX;
		bottomRight.Y = maxY;
	}

	///<summary>
	///<para>Gets or sets a color for drawing a curve.</para>
	///</summary>
	public ArgbColor CurveColor
	{
		get => curveColor;
		set => curveColor = value;
	}
	///<summary>
	///<para>Calculates <see cref="PointF"/> of a curve by t value and by points</para>
	///</summary>
	///<param name="t">
	///<para>Time</para>
	///</param>
	///<param name="pointStart">
	///<para>The start point</para>
	///</param>
	///<param name="controlPoint1">
	///<para>The first control point</para>
	///</param>
	///<param name="controlPoint2">
	///<para>The second control point</para>
	///</param>
	///<param name="controlPointEnd">
	///<para>The end point</para>
	///</param>
	///<returns>
	///<para><see cref="PointF"/></para>
	///</returns>
	internal static PointF ComputeBezierPoint(double t, PointF pointStart, PointF controlPoint1, PointF controlPoint2, PointF controlPointEnd)
	{
		double t1;
		double tPow;
		double t1Pow;
		double t1_3;
		double t1_2;

		PointF result;
		result = default(PointF);
		// Cubic Bernstein form: (1-t)³·P0 + 3(1-t)²t·P1 + 3(1-t)t²·P2 + t³·P3. At t = 0.5 the
		// weights are 0.125, 0.375, 0.375 and 0.125. At t = 0 the result is the start point, and
		// at t = 1 it is the end point.
		tPow = t * t * t;
		t1Pow = t * t;
		t1 = 1.0 - t;
		t1_3 = t1 * t1 * t1;
		t1_2 = t1 * t1;
		result.X = (float)(t1_3 * pointStart.X + 3.0 * t1_2 * t * controlPoint1.X + 3.0 * t1 * t1Pow * controlPoint2.X + tPow * controlPointEnd.X);
		result.Y = (float)(t1_3 * pointStart.Y + 3.0 * t1_2 * t * controlPoint1.Y + 3.0 * t1 * t1Pow * controlPoint2.Y + tPow * controlPointEnd.Y);
		return result;
	}
	///<summary>
	///<para>Calculates points of a curve</para>
	///</summary>
	///<param name="controlPoints">
	///<para>The <see cref="PointF"/>control points</para>
	///</param>
	///<returns>
	///<para><see cref="PointF"/>[]</para>
	///</returns>
	internal static PointF[] Flatten(PointF[] controlPoints)
	{
		int numberOfPoints = controlPoints.Length;
		// The count must be 3n+1: one start point plus three points per segment, such as 4, 7 or
		// 10. One point gives no segments and an empty result. Zero points gives -1 % 3 = -1,
		// which throws.
		if ((controlPoints.Length - 1) % 3 != 0)
		{
			throw new ArgumentException(string.Concat(StringDecoder.DecodeString(312820243), numberOfPoints.ToString(), StringDecoder.DecodeString(312821214)));
		}

		int num;
		PointF point;
		int controlPointIndex;
		PointF point1;
		PointF point2;
		PointF point3;
		List<PointF> pointFs;
		double intervalStep;
		int count = (controlPoints.Length - 1) / 3;
		pointFs = new List<PointF>();
		point = controlPoints[0];
		num = 1;

		for (controlPointIndex = 0; controlPointIndex < count; controlPointIndex++)
		{
			point1 = controlPoints[num++];
			point2 = controlPoints[num++];
			point3 = controlPoints[num++];

			// The control-polygon length serves as a size estimate. Below 100 the step is 0.1,
			// otherwise it is 0.01.
			var distance = Distance(point, point1) + Distance(point1, point2) + Distance(point2, point3);
			intervalStep = distance < 100 ? 0.1 : 0.01;

			// t is derived from an integer step index, so the last sample lands exactly on t = 1.
			var steps = (int)Math.Round(1.0 / intervalStep);
			for (var i = 0; i <= steps; i++)
			{
				pointFs.Add(ComputeBezierPoint((double)i / steps, point, point1, point2, point3));
			}
			// Each segment begins at the previous segment's end point, which gets sampled in both
			// segments.
			point = point3;
		}

		return pointFs.ToArray();
	}

	/// <summary>
	/// Returns a string that represents the current curve.
	/// </summary>
	/// <returns>
	/// A string that represents the current curve.
	/// </returns>
	public override string ToString()
	{
		var result = string.Format(StringDecoder.DecodeString(312832395), new object[] { CurveColor, Curve.StartPoint, Curve.EndPoint, Curve.ControlPoint1, Curve.ControlPoint2 });
		return result;
	}

	private static double Distance(PointF p1, PointF p2)
	{
		// The arithmetic runs in double to limit float rounding on large coordinates.
		double diffX = p2.X - p1.X;
		double diffY = p2.Y - p1.Y;
		double distance = Math.Sqrt(diffX * diffX + diffY * diffY);
		return distance;
	}
}
