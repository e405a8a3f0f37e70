/*
 * Tessellates an elliptical arc into a polyline. The arc's centre and two conjugate-diameter end
 * points give the radii and rotation, and its start and end vectors give parametric angles. The
 * angle range is then adjusted so that the sweep goes the right way. Each of the 181 sampled
 * points passes through the renderer's state matrix. The points then either widen the renderer's
 * bounds or become a styled shape group.
 */
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using System;
using System.Collections.Generic;

internal sealed class ArcMath : CgmCommandBase
{
	/// <summary>
	/// Reports a single entry, under GraphicalPrimitiveElements, for this handler.
	/// </summary>
	public override Dictionary<ClassCode, int> ClassCodeCounts()
	{
		return new Dictionary<ClassCode, int>
		{
			{ ClassCode.GraphicalPrimitiveElements, 18 }
		};
	}

	public override ShapeGroup ConvertCommand(Command command, CgmRenderer renderer, bool measureOnly)
	{
		EllipticalArc arc = (EllipticalArc)command;
		// The cast keeps null as null, so a null command yields null instead of throwing.
		if (arc == null)
		{
			return null;
		}
		Matrix4 transform = CreateState(renderer);
		List<Vector3D2> points = new List<Vector3D2>();
		double centerX = arc.Center.X;
		double centerY = arc.Center.Y;
		// Each radius is the distance from the centre to one conjugate-diameter end point.
		double radiusX = Math.Sqrt(Math.Pow(arc.FirstConjugateDiameterEndPoint.X - centerX, 2d) + Math.Pow(arc.FirstConjugateDiameterEndPoint.Y - centerY, 2d));
		double radiusY = Math.Sqrt(Math.Pow(arc.SecondConjugateDiameterEndPoint.X - centerX, 2d) + Math.Pow(arc.SecondConjugateDiameterEndPoint.Y - centerY, 2d));
		// The first diameter's direction from the centre sets the ellipse's rotation.
		double rotation = Math.Atan2(arc.FirstConjugateDiameterEndPoint.Y - centerY, arc.FirstConjugateDiameterEndPoint.X - centerX);
		double startAngle = ComputeParametricAngle(arc.StartVectorDeltaX, arc.StartVectorDeltaY, rotation, radiusX, radiusY);
		double endAngle = ComputeParametricAngle(arc.EndVectorDeltaX, arc.EndVectorDeltaY, rotation, radiusX, radiusY);
		Vector3D2 startPoint = new Vector3D2(centerX + arc.StartVectorDeltaX, centerY + arc.StartVectorDeltaY);
		Vector3D2 endPoint = new Vector3D2(centerX + arc.EndVectorDeltaX, centerY + arc.EndVectorDeltaY);
		int arcDirection = TurnDirection(startPoint, new Vector3D2(centerX, centerY), endPoint);
		int axisDirection = TurnDirection(new Vector3D2(arc.FirstConjugateDiameterEndPoint.X, arc.FirstConjugateDiameterEndPoint.Y), new Vector3D2(centerX, centerY), new Vector3D2(arc.SecondConjugateDiameterEndPoint.X, arc.SecondConjugateDiameterEndPoint.Y));
		// Adding 2π makes the sweep positive, and turns equal start and end angles into a full
		// ellipse instead of an empty arc.
		if (endAngle < startAngle || Math.Abs(endAngle - startAngle) < 0.0001)
		{
			endAngle += 6.283185307179586;
		}
		// When both turn tests return 1 and the range crosses zero, the sweep is taken back by 2π
		// so that it runs the other way round.
		if (axisDirection == 1 && arcDirection == 1 && startAngle < 0 && endAngle > 0)
		{
			endAngle -= 6.283185307179586;
		}
		int segmentCount = 180;
		double cosRotation = Math.Cos(rotation);
		double sinRotation = Math.Sin(rotation);
		// The bound is inclusive, so 180 segments give 181 points and both arc ends are included.
		for (int step = 0; step <= segmentCount; step++)
		{
			double fraction = (double)step / (double)segmentCount;
			double angle = startAngle + fraction * (endAngle - startAngle);
			double localX = radiusX * Math.Cos(angle);
			double localY = radiusY * Math.Sin(angle);
			double rotatedX = localX * cosRotation - localY * sinRotation;
			double rotatedY = localX * sinRotation + localY * cosRotation;
			ZenviNor.Primitives.Point3D point = new ZenviNor.Primitives.Point3D();
			point.X = rotatedX + centerX;
			point.Y = rotatedY + centerY;
			point.Transform(transform);
			points.Add(new Vector3D2(point.X, point.Y, point.Z));
		}
		// In measure-only mode the points only grow the renderer's bounds and no shape is built.
		if (measureOnly)
		{
			renderer.ExpandBounds(points);
			return null;
		}
		ShapeGroup group = ShapeGroup.FromShapes(points.ToArray(), false);
		ApplyDefaultLineStyle(group, renderer, command);
		return group;
	}

	/// <summary>
	/// Rotates the delta by -rotation into the ellipse's own frame and scales it by the radii
	/// before Atan2. For example, rotation 0, radii 2 and 1, and delta (0,1) give Atan2(1, 0) =
	/// π/2.
	/// </summary>
	internal static double ComputeParametricAngle(double deltaX, double deltaY, double rotation, double radiusX, double radiusY)
	{
		double localX = deltaX * Math.Cos(-rotation) - deltaY * Math.Sin(-rotation);
		return Math.Atan2((deltaX * Math.Sin(-rotation) + deltaY * Math.Cos(-rotation)) / radiusY, localX / radiusX);
	}

	/// <summary>
	/// Returns the sign of the cross product of (first - pivot) and (last - pivot). For example,
	/// first (1,0), pivot (0,0) and last (0,1) give 0·0 - 1·1 = -1, so the result is -1.
	/// </summary>
	internal static int TurnDirection(Vector3D2 first, Vector3D2 pivot, Vector3D2 last)
	{
		double cross = (last.GetX() - pivot.GetX()) * (first.GetY() - pivot.GetY()) - (first.GetX() - pivot.GetX()) * (last.GetY() - pivot.GetY());
		if (cross > 0)
		{
			return 1;
		}
		if (cross < 0)
		{
			return -1;
		}
		return 0;
	}
}
