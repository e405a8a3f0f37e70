/*
 * Turns a CGM elliptical-arc-close command into a polyline of 181 points transformed by the state
 * matrix, then either adds them to the drawer's bounds or builds a shape group. The ellipse comes
 * from a center and two conjugate-diameter endpoints; start and end angles come from the command's
 * start and end vectors through ArcMath. The closure type chooses a closed chord outline or two
 * extra pie spokes to the center.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.Primitives;

internal sealed class GraphicalPrimitiveHandler : CgmCommandBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override Dictionary<ClassCode, int> ClassCodeCounts()
	{
		return new Dictionary<ClassCode, int>() { { ClassCode.GraphicalPrimitiveElements, 19 } };
	}

	public override ShapeGroup ConvertEllipticalArc(Command command, CgmRenderer drawer, bool isOnlyOnePath)
	{
		EllipticalArcClose close;

		close = (EllipticalArcClose)command;
		// Only a null command returns null here; a command of another type fails the cast above.
		if (close == null)
		{
			return null;
		}

		Matrix4 matrixIdentity = CreateState(drawer);

		List<Vector3D2> list = new List<Vector3D2>();

		double cx = close.Center.X;
		double num = close.Center.Y;

		// The radii are the distances from the center to each conjugate endpoint, and the rotation
		// is the first endpoint's angle; the second radius is then applied along the axis
		// perpendicular to that rotation.
		double num2 = Math.Sqrt(Math.Pow(close.FirstConjugateDiameterEndPoint.X - cx, 2) + Math.Pow(close.FirstConjugateDiameterEndPoint.Y - num, 2));
		double num3 = Math.Sqrt(Math.Pow(close.SecondConjugateDiameterEndPoint.X - cx, 2) + Math.Pow(close.SecondConjugateDiameterEndPoint.Y - num, 2));

		double num4 = Math.Atan2(close.FirstConjugateDiameterEndPoint.Y - num, close.FirstConjugateDiameterEndPoint.X - cx);
		double num5 = ArcMath.CalculateRelativeAngle(close.StartVectorDeltaX, close.StartVectorDeltaY, num4, num2, num3);
		double num6 = ArcMath.CalculateRelativeAngle(close.EndVectorDeltaX, close.EndVectorDeltaY, num4, num2, num3);

		Vector3D2 startPoint = new Vector3D2(cx + close.StartVectorDeltaX, num + close.StartVectorDeltaY);
		Vector3D2 endPoint = new Vector3D2(cx + close.EndVectorDeltaX, num + close.EndVectorDeltaY);
		int arcOrientation = ArcMath.GetOrientation(startPoint, new Vector3D2(cx, num), endPoint);
		int axesOrientation = ArcMath.GetOrientation(
			new Vector3D2(close.FirstConjugateDiameterEndPoint.X, close.FirstConjugateDiameterEndPoint.Y),
			new Vector3D2(cx, num),
			new Vector3D2(close.SecondConjugateDiameterEndPoint.X, close.SecondConjugateDiameterEndPoint.Y));

		// The sweep is made non-negative by lifting the end angle a full turn, e.g. start 1.0 and
		// end 0.5 become start 1.0 and end about 6.78. The next check instead sweeps backwards
		// when both orientations report 1, the start is negative and the end positive.
		if (num6 < num5)
		{
			num6 += 2 * Math.PI;
		}

		if (axesOrientation == 1 && arcOrientation == 1 && num5 < 0.0 && num6 > 0.0)
		{
			num6 -= 2 * Math.PI;
		}

		int num7 = 180;
		double num8 = Math.Cos(num4);
		double num9 = Math.Sin(num4);
		for (int i = 0; i <= num7; i++)
		{
			double num10 = i / (double)num7;
			double num12 = num5 + num10 * (num6 - num5);
			double num13 = num2 * Math.Cos(num12);
			double z = num3 * Math.Sin(num12);
			double x = num13 * num8 - z * num9 + cx;
			double y = num13 * num9 + z * num8 + num;
			Point3D point3D = new Point3D();
			point3D.X = x;
			point3D.Y = y;
			point3D.Transform(matrixIdentity);
			list.Add(new Vector3D2(point3D.X, point3D.Y, point3D.Z));
		}

		// In bounds mode no shape is built; only the drawer's extent grows to cover the sampled
		// points.
		if (isOnlyOnePath)
		{
			drawer.ExpandBounds(list);
			return null;
		}

		bool isClosed = close.ClosureType == ClosureType.CHORD;

		ShapeGroup shapeGroup = ShapeGroup.FromShapes(list.ToArray(), isClosed);
		ApplyDefaultLineStyle(shapeGroup, drawer, command);

		if (close.ClosureType == ClosureType.PIE)
		{
			Point3D p = new Point3D(cx, num, 0.0);
			p.Transform(matrixIdentity);
			Vector3D2 center = new Vector3D2(p.X, p.Y, p.Z);
			shapeGroup.AddChild(PathGeometry3.FromPointsAndClosed(new Vector3D2[] { list[0], center }, false));
			shapeGroup.AddChild(PathGeometry3.FromPointsAndClosed(new Vector3D2[] { center, list[list.Count - 1] }, false));
		}

		return shapeGroup;
	}
}
