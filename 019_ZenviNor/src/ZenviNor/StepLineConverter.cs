/*
 * Turns a STEP trimmed curve whose basis is a line into a two-point segment, either as a
 * renderable path or as open point geometry. GetLinePoints resolves the segment's start and length
 * from the trimming preference. ConvertItem and GetRelatedItems each pass the two points to
 * GeometryUtils2.TransformPoint with the supplied matrix before building their output. Items that
 * are not such curves, or that lack a needed point, produce nothing.
 */
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.Primitives;
using System;
using System.Collections.Generic;

namespace ZenviNor
{
	internal sealed class StepLineConverter : StepItemConverter
	{
		/// <summary>
		/// Yields exactly two points, or none when the item is not a trimmed curve over a line or
		/// any required point is null.
		/// </summary>
		private static IEnumerable<Vector3D2> GetLinePoints(StepRepresentationItem item)
		{
			StepTrimmedCurve trimmedCurve = item as StepTrimmedCurve;
			if (trimmedCurve == null)
			{
				yield break;
			}

			StepLine line = trimmedCurve.Curve as StepLine;
			if (line == null || line.Point == null || trimmedCurve.Trim1Point == null || trimmedCurve.Trim2Point == null)
			{
				yield break;
			}

			// With a preference other than Cartesian or Parameter, length stays 0, so both yielded
			// points equal line.Point.
			double length = 0d;
			StepTrimmingPreference preference = trimmedCurve.TrimmingPreference;
			if (preference == StepTrimmingPreference.Cartesian)
			{
				length = Point3D.Distance(
					new Point3D(trimmedCurve.Trim1Point.X, trimmedCurve.Trim1Point.Y, trimmedCurve.Trim1Point.Z),
					new Point3D(trimmedCurve.Trim2Point.X, trimmedCurve.Trim2Point.Y, trimmedCurve.Trim2Point.Z));
			}
			else if (preference == StepTrimmingPreference.Parameter)
			{
				// Because of the absolute value, the end always lies forward along the direction
				// from the start, even when Trim2Param is smaller than Trim1Param.
				length = Math.Abs(trimmedCurve.Trim2Param - trimmedCurve.Trim1Param);
			}

			StepDirection direction = line.Vector.Direction;
			double startX = line.Point.X, startY = line.Point.Y, startZ = line.Point.Z;
			if (preference == StepTrimmingPreference.Cartesian)
			{
				startX = trimmedCurve.Trim1Point.X;
				startY = trimmedCurve.Trim1Point.Y;
				startZ = trimmedCurve.Trim1Point.Z;
			}
			else if (preference == StepTrimmingPreference.Parameter)
			{
				// Example: point (0,0,0), direction (1,0,0), Trim1Param 2 and Trim2Param 5 give
				// start (2,0,0) and length 3, so the end is (5,0,0).
				startX += direction.X * trimmedCurve.Trim1Param;
				startY += direction.Y * trimmedCurve.Trim1Param;
				startZ += direction.Z * trimmedCurve.Trim1Param;
			}
			// The segment starts at the first trim and runs the computed length along the
			// direction.
			yield return new Vector3D2(startX, startY, startZ);
			yield return new Vector3D2(
				startX + direction.X * length,
				startY + direction.Y * length,
				startZ + direction.Z * length);
		}

		internal override List<StepItemType> GetSupportedItemTypes()
		{
			return new List<StepItemType>
			{
				StepItemType.Line
			};
		}

		internal override IEnumerable<NodeBase5> ConvertItem(StepRepresentationItem item, StpRenderer renderer, Matrix4 transform)
		{
			List<Vector3D2> points = new List<Vector3D2>();
			foreach (Vector3D2 point in GetLinePoints(item))
			{
				points.Add(point);
			}

			// Any count other than two means GetLinePoints rejected the item, so no path is
			// produced.
			if (points.Count != 2)
			{
				yield break;
			}

			GeometryUtils2.TransformPoint(points[0], transform);
			GeometryUtils2.TransformPoint(points[1], transform);
			yield return PathGeometry3.FromLine(points[0], points[1]);
		}

		internal override IEnumerable<ConvertedEntity> GetRelatedItems(StepRepresentationItem item, Matrix4 transform)
		{
			List<Vector3D2> points = new List<Vector3D2>();
			foreach (Vector3D2 point in GetLinePoints(item))
			{
				points.Add(point);
			}

			if (points.Count != 2)
			{
				yield break;
			}

			GeometryUtils2.TransformPoint(points[0], transform);
			GeometryUtils2.TransformPoint(points[1], transform);
			GeometryData2 geometry = new GeometryData2();
			geometry.SetPoints(new List<Point3D>
			{
				new Point3D(points[0]),
				new Point3D(points[1])
			});
			// The result is an open two-point polyline with an empty weight list.
			geometry.SetClosed(false);
			geometry.SetWeights(new List<double>());
			yield return geometry;
		}
	}
}
