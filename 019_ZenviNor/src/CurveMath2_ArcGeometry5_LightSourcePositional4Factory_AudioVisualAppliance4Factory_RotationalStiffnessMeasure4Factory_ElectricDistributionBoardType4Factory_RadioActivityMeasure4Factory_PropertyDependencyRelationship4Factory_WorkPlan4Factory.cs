/*
 * Builds geometry for curves and arcs, and provides small factories that create IFC4 objects.
 * CurveMath2 turns four points into the control polygon of a cubic Bezier. The curve passes
 * through the two middle points at parameters set by chord length. ArcGeometry5 stores an
 * elliptical arc and breaks it into a list of LineSegment4 objects once, when it is constructed;
 * its offset, transform and scale calls then act only on those segments. Each factory class
 * returns a new instance of one IFC4 entity or type on each call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal static class CurveMath2
{
	/// <summary>
	/// Solves a1·x + b1·y = c1 and a2·x + b2·y = c2 by elimination. It divides by a2, by a1 and by
	/// (b1 − a1·b2/a2), so a zero in any of them gives an infinite or NaN result instead of an
	/// exception.
	/// </summary>
	private static void SolveLinearPair(double a1, double b1, double c1, double a2, double b2, double c2, out double x, out double y)
	{
		y = (c1 - a1 / a2 * c2) / (b1 - a1 * b2 / a2);
		x = (c1 - b1 * y) / a1;
	}

	/// <summary>
	/// Basis0 through Basis3 are the four cubic Bernstein weights and add up to 1 for any t; at t =
	/// 0.5 they are 0.125, 0.375, 0.375 and 0.125.
	/// </summary>
	private static double Basis0(double t)
	{
		return Math.Pow(1.0 - t, 3.0);
	}

	private static double Basis1(double t)
	{
		return t * (1.0 - t) * (1.0 - t) * 3.0;
	}

	private static double Basis2(double t)
	{
		return (1.0 - t) * t * t * 3.0;
	}

	private static double Basis3(double t)
	{
		return Math.Pow(t, 3.0);
	}

	private static void ComputeControlPoints(double sx, double sy, double sz, double t1x, double t1y, double t1z, double t2x, double t2y, double t2z, double ex, double ey, double ez, out double bz1_X, out double bz1_Y, out double bz1_Z, out double bz2_X, out double bz2_Y, out double bz2_Z)
	{
		// Chord lengths of the three legs start→t1, t1→t2 and t2→end, used to choose the curve
		// parameters of the two inner points.
		double num = Math.Sqrt((t1x - sx) * (t1x - sx) + (t1y - sy) * (t1y - sy) + (t1z - sz) * (t1z - sz));
		double num2 = Math.Sqrt((t2x - t1x) * (t2x - t1x) + (t2y - t1y) * (t2y - t1y) + (t2z - t1z) * (t2z - t1z));
		double num3 = Math.Sqrt((ex - t2x) * (ex - t2x) + (ey - t2y) * (ey - t2y) + (ez - t2z) * (ez - t2z));
		// When the two inner points coincide, the parameters would be equal and the pair of
		// equations singular, so both control points are set to that shared point.
		if (num2 != 0.0)
		{
			// Example: with points evenly spaced along a line, each chord is 1, so t = 1/3 and t2
			// = 2/3.
			double t = num / (num + num2 + num3);
			double t2 = (num + num2) / (num + num2 + num3);
			// For each axis this solves for the two control coordinates so that the curve, minus
			// the fixed start and end terms, passes through t1 at t and t2 at t2.
			SolveLinearPair(Basis1(t), Basis2(t), t1x - sx * Basis0(t) - ex * Basis3(t), Basis1(t2), Basis2(t2), t2x - sx * Basis0(t2) - ex * Basis3(t2), out bz1_X, out bz2_X);
			SolveLinearPair(Basis1(t), Basis2(t), t1y - sy * Basis0(t) - ey * Basis3(t), Basis1(t2), Basis2(t2), t2y - sy * Basis0(t2) - ey * Basis3(t2), out bz1_Y, out bz2_Y);
			SolveLinearPair(Basis1(t), Basis2(t), t1z - sz * Basis0(t) - ez * Basis3(t), Basis1(t2), Basis2(t2), t2z - sz * Basis0(t2) - ez * Basis3(t2), out bz1_Z, out bz2_Z);
		}
		else
		{
			bz1_X = t2x;
			bz2_X = t2x;
			bz1_Y = t2y;
			bz2_Y = t2y;
			bz1_Z = t2z;
			bz2_Z = t2z;
		}
	}

	public static Point3D[] BuildCurveSegment(Point3D first, Point3D second, Point3D third, Point3D fourth)
	{
		ComputeControlPoints(first.X, first.Y, first.Z, second.X, second.Y, second.Z, third.X, third.Y, third.Z, fourth.X, fourth.Y, fourth.Z, out var bz1_X, out var bz1_Y, out var bz1_Z, out var bz2_X, out var bz2_Y, out var bz2_Z);
		Point3D start = first;
		Point3D control1 = new Point3D(bz1_X, bz1_Y, bz1_Z);
		Point3D control2 = new Point3D(bz2_X, bz2_Y, bz2_Z);
		Point3D end = fourth;
		// A NaN control point, for example from a zero divisor in SolveLinearPair, falls back to
		// the matching input point.
		if (double.IsNaN(control1.X) || double.IsNaN(control1.Y) || double.IsNaN(control1.Z))
		{
			control1 = second;
		}
		if (double.IsNaN(control2.X) || double.IsNaN(control2.Y) || double.IsNaN(control2.Z))
		{
			control2 = third;
		}
		return new Point3D[4] { start, control1, control2, end };
	}
}

internal sealed class ArcGeometry5 : IRelatedItems, IObserverBase
{
	private Vector34 startPoint;

	private Vector34 endPoint;

	private double radiusX;

	private double radiusY;

	private double startAngle;

	private double endAngle;

	private List<LineSegment4> segments;

	/// <summary>
	/// The center is kept in the X and Y of both stored points, and the two Z values are kept in
	/// their Z.
	/// </summary>
	public ArcGeometry5(double centerX, double centerY, double radiusX, double radiusY, double startZ, double endZ, double startAngle, double endAngle)
	{
		SetStartPoint(new Vector34(centerX, centerY, startZ));
		SetEndPoint(new Vector34(centerX, centerY, endZ));
		SetRadiusX(radiusX);
		SetRadiusY(radiusY);
		SetStartAngle(startAngle);
		// An end angle below the start gets one full turn added, so the arc always runs
		// counterclockwise; for example, 300° to 30° becomes 300° to 390°.
		SetEndAngle((endAngle < startAngle) ? (endAngle + 360.0) : endAngle);
		BuildSegments();
	}

	public Vector34 GetStartPoint()
	{
		return startPoint;
	}

	public void SetStartPoint(Vector34 value)
	{
		startPoint = value;
	}

	public Vector34 GetEndPoint()
	{
		return endPoint;
	}

	public void SetEndPoint(Vector34 value)
	{
		endPoint = value;
	}

	public double GetRadiusX()
	{
		return radiusX;
	}

	public void SetRadiusX(double value)
	{
		radiusX = value;
	}

	public double GetRadiusY()
	{
		return radiusY;
	}

	public void SetRadiusY(double value)
	{
		radiusY = value;
	}

	public double GetStartAngle()
	{
		return startAngle;
	}

	public void SetStartAngle(double value)
	{
		startAngle = value;
	}

	public double GetEndAngle()
	{
		return endAngle;
	}

	public void SetEndAngle(double value)
	{
		endAngle = value;
	}

	/// <summary>
	/// Offset, Transform and Scale change only the stored segments. The points, radii and angles
	/// held in the fields keep their values, and setters called after construction do not rebuild
	/// the segments.
	/// </summary>
	public void Offset(Vector34 offset)
	{
		foreach (LineSegment4 item in segments)
		{
			item.Move(offset);
		}
	}

	public void Transform(Vector34 first, Vector34 third)
	{
		// Forwards to the three-argument overload with null as the middle argument.
		Transform(first, null, third);
	}

	public void Transform(Vector34 first, Vector34 second, Vector34 third)
	{
		foreach (LineSegment4 item in segments)
		{
			item.Transform(first, second, third);
		}
	}

	[SpecialName]
	public List<LineSegment4> GetRelated()
	{
		return segments;
	}

	public void Scale(double factor)
	{
		foreach (LineSegment4 item in segments)
		{
			item.Scale(factor);
		}
	}

	private void BuildSegments()
	{
		segments = new List<LineSegment4>();
		double center_X = GetStartPoint().GetX();
		double center_Y = GetStartPoint().GetY();
		double num = GetStartAngle() / 180.0 * Math.PI;
		double num2 = GetEndAngle() / 180.0 * Math.PI;
		// Segment count is |end − start|/10 + 5, rounded with Math.Round's default ties-to-even
		// rule; for 0° to 90° that gives 14 segments of 90/14° each.
		double num3 = Math.Round(Math.Abs(GetEndAngle() - GetStartAngle()) / 10.0 + 5.0, 0);
		double num4 = (num2 - num) / num3;
		// The first point is computed at the start angle, and each loop pass ends a segment there
		// and makes its end the next start, so the segments join end to end.
		double x = center_X + GetRadiusX() * Math.Cos(num);
		double y = center_Y + GetRadiusY() * Math.Sin(num);
		for (int i = 0; (double)i < num3; i++)
		{
			num += num4;
			double num5 = center_X + GetRadiusX() * (double)(float)Math.Cos(num);
			double num6 = center_Y + GetRadiusY() * (double)(float)Math.Sin(num);
			segments.Add(new LineSegment4(x, y, GetStartPoint().GetZ(), num5, num6, GetEndPoint().GetZ()));
			x = num5;
			y = num6;
		}
	}
}

internal sealed class LightSourcePositional4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcLightSourcePositional4();
	}
}

internal sealed class AudioVisualAppliance4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcAudioVisualAppliance4();
	}
}

internal sealed class RotationalStiffnessMeasure4Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcRotationalStiffnessMeasure4();
	}
}

internal sealed class ElectricDistributionBoardType4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcElectricDistributionBoardType4();
	}
}

internal sealed class RadioActivityMeasure4Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcRadioActivityMeasure4();
	}
}

internal sealed class PropertyDependencyRelationship4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPropertyDependencyRelationship4();
	}
}

internal sealed class WorkPlan4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcWorkPlan4();
	}
}
