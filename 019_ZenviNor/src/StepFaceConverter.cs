/*
 * Turns a STEP advanced face lying on an elementary surface (plane, cylinder, cone, sphere or
 * torus) into renderable path geometry. ReadRepresentations drives the work. CreateLineSegments
 * feeds each bound's edges into a CycleFinder and takes back closed cycles.
 * ProcessStepLineSegments samples each cycle's curves into 3D points, and a surface object maps
 * them into surface coordinates with CreateVector. These are triangulated, mapped back with
 * CreatePoint, transformed and emitted as triangles. If triangulation fails, the sampled boundary
 * loops are emitted as outlines instead. ReadItems yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Stp.Items;

internal sealed class StepFaceConverter : StepGeometryBase
{
	private static Vector3D2 CreateVector3DFromPoint(StepCartesianPoint point)
	{
		return new Vector3D2(point.X, point.Y, point.Z);
	}

	private static Vector3D2 CreateVector3DFromDirection(StepDirection direction)
	{
		return new Vector3D2(direction.X, direction.Y, direction.Z);
	}

	/// <summary>
	/// Walks the loop's edges in order and stops at the first edge curve whose geometry's runtime
	/// type equals curveType exactly, so subclasses do not match. An empty edge list returns false.
	/// </summary>
	private static bool IsSurfaceTypeExists(StepEdgeLoop bound, Type curveType)
	{
		StepEdgeCurve edgeCurve = null;
		bool exists = false;
		for (int i = 0; !exists && i < bound.EdgeList.Count; i++)
		{
			var stepEdgeCurve = bound.EdgeList[i].EdgeElement as StepEdgeCurve;
			edgeCurve = stepEdgeCurve;
			exists = edgeCurve != null && edgeCurve.EdgeGeometry != null && edgeCurve.EdgeGeometry.GetType() == curveType;
		}
		return exists;
	}

	/// <summary>
	/// Returns null when the surface is not elementary, has no placement, or is an unlisted
	/// subtype. Otherwise the placement's location and axis become position and orientation; the
	/// sphere uses only the location.
	/// </summary>
	private static VectorRotationBase CreateSurface(StepSurface stepSurface)
	{
		StepElementarySurface stepSurf = stepSurface as StepElementarySurface;
		VectorRotationBase surface = null;
		if (stepSurf != null)
		{
			StepAxis2Placement3D axisPosition = stepSurf.Position;
			if (axisPosition != null)
			{
				Vector3D2 position = CreateVector3DFromPoint(axisPosition.Location);
				Vector3D2 orientation = CreateVector3DFromDirection(axisPosition.Axis);
				if (stepSurface is StepPlane)
					surface = new PlaneProjector(position, orientation);
				else
				{
					StepCylindricalSurface stepCylindricalSurface = stepSurface as StepCylindricalSurface;
					if (stepCylindricalSurface != null)
					{
						surface = new CircleCurve(
							position,
							orientation,
							stepCylindricalSurface.Radius);
					}
					else
					{
						StepConicalSurface stepConicalSurface = stepSurface as StepConicalSurface;
						if (stepConicalSurface != null)
						{
							surface = new ArcSegment3(
								position,
								orientation,
								stepConicalSurface.Radius,
								stepConicalSurface.Semi_angle);
						}
						else
						{
							StepSphericalSurface stepSphericalSurface = stepSurface as StepSphericalSurface;
							if (stepSphericalSurface != null)
							{
								surface = new SphereSurface(
									position,
									stepSphericalSurface.Radius);
							}
							else
							{
								StepToroidalSurface stepToroidalSurface = stepSurface as StepToroidalSurface;
								if (stepToroidalSurface != null)
								{
									surface = new CircularArc(
										position,
										orientation,
										stepToroidalSurface.Major_radius,
										stepToroidalSurface.Minor_radius);
								}
							}
						}
					}
				}
			}
		}

		return surface;
	}

	/// <summary>
	/// The u and v arguments are not read. Conical surfaces (ArcSegment3) return early; every other
	/// surface gets UpdateApex with the point.
	/// </summary>
	private static void UpdateConusApex(Vector3D2 apex, VectorRotationBase surface, int u, int v)
	{
		if (surface is ArcSegment3) return;
		surface.UpdateApex(apex);
	}

	/// <summary>
	/// Lazily yields the points of one edge. A line gives only its two endpoints. Circles and
	/// ellipses are sampled between start and end with step 0.1. B-splines ignore start and end and
	/// are sampled from their control points with 10. Any other curve, or a circle or ellipse
	/// without a 3D placement, yields nothing.
	/// </summary>
	private static IEnumerable<Vector3D2> ConvertStepToVectorSegment(Vector3D2 start, Vector3D2 end, StepCurve curveSegments, bool isOrientedEdgeSense)
	{
		if (curveSegments is StepLine) { yield return start; yield return end; }
		else if (curveSegments is StepCircle circle && circle.Position is StepAxis2Placement3D circlePosition)
		{
			// When the edge is traversed against the curve's own sense, the axis is negated before
			// sampling.
			Vector3D2 orientation = isOrientedEdgeSense ? CreateVector3DFromDirection(circlePosition.Axis) : CreateVector3DFromDirection(circlePosition.Axis) * -1;
			var points = ArcGeometry3.SampleArcPoints(start, end, CreateVector3DFromPoint(circlePosition.Location), orientation, circle.Radius, 0.1);
			foreach (var point in points)
			{
				yield return point;
			}
		}
		else if (curveSegments is StepEllipse ellipse)
		{
			var axisPosition = ellipse.Position as StepAxis2Placement3D;
			if (axisPosition != null)
			{
				Vector3D2 normal = isOrientedEdgeSense ? CreateVector3DFromDirection(axisPosition.Axis) : CreateVector3DFromDirection(axisPosition.Axis) * -1;
				var points = ArcSampler.SampleArc(
					CreateVector3DFromPoint(axisPosition.Location),
					normal,
					CreateVector3DFromDirection(axisPosition.RefDirection),
					ellipse.SemiAxis1,
					ellipse.SemiAxis2,
					start,
					end,
					0.1);
				foreach (var point in points)
				{
					yield return point;
				}
			}
		}
		else if (curveSegments is StepBSplineCurveWithKnots spline)
		{
			var splinePointsList = new List<Vector3D2>();
			foreach (StepCartesianPoint item in spline.ControlPointsList)
			{
				splinePointsList.Add(CreateVector3DFromPoint(item));
			}

			var points = BSplineSampler.GetPoints(spline.Degree, splinePointsList, spline.Knots, spline.KnotMultiplicities, 10);
			foreach (Vector3D2 point in points)
			{
				yield return point;
			}
		}
	}

	private static List<Vector3D2> ProcessStepLineSegments(List<TablePair> stepLineSegments)
	{
		// Flattens every edge of one cycle into a single point list in cycle order, dropping pairs
		// whose Tag is not a CurveEntry. Adjacent edges share endpoints, so joins produce repeated
		// points.
		return (from step in stepLineSegments let stepLine = step.Tag as CurveEntry where stepLine != null from resultVector in ConvertStepToVectorSegment(step.First, step.Second, stepLine.Segments, stepLine.IsOrientedEdgeSense) select resultVector).ToList();
	}

	/// <summary>
	/// Maps each point into surface coordinates and appends it. With isSurfaceOrientation true,
	/// vectors already present (by Contains) are skipped; every caller here passes false. A null
	/// surface appends nothing.
	/// </summary>
	private static void ConvertStepLineSegmentsToPointsOnSpecifiedSurface(List<Vector3D2> points, ref List<Vector3D2> meshGeometry, StepSurface stepSurface, bool isSurfaceOrientation)
	{
		VectorRotationBase surface = CreateSurface(stepSurface);
		if (surface != null)
		{
			foreach (Vector3D2 point in points)
			{
				Vector3D2 vector = surface.CreateVector(point.GetX(), point.GetY(), point.GetZ());
				if (isSurfaceOrientation)
				{
					if (!meshGeometry.Contains(vector)) meshGeometry.Add(vector);
				}
				else
				{
					meshGeometry.Add(vector);
				}
			}
		}
	}

	/// <summary>
	/// Reverse mapping: only X and Y of each point reach CreatePoint, and Z is ignored. A null
	/// surface gives an empty list.
	/// </summary>
	private static List<Vector3D2> PrimitivePointsToPointsOnSpecifiedSurface(List<Vector3D2> points, StepSurface stepSurface)
	{
		var listVectors = new List<Vector3D2>();
		var surface = CreateSurface(stepSurface);
		if (surface != null)
		{
			foreach (var t in points)
			{
				listVectors.Add(surface.CreatePoint(t.GetX(), t.GetY()));
			}
		}
		return listVectors;
	}

	/// <summary>
	/// A lone bound is returned whatever its type. Otherwise the first StepFaceOuterBound wins,
	/// falling back to the first bound. An empty list returns null.
	/// </summary>
	private static StepFaceBound GetOuterBound(List<StepFaceBound> bounds)
	{
		StepFaceBound outerBound = null;
		if (bounds.Count == 1)
		{
			outerBound = bounds[0];
		}
		else if (bounds.Count > 0)
		{
			for (int i = 0; i < bounds.Count && outerBound == null; i++)
			{
				StepFaceOuterBound stepFaceOuterBound = bounds[i] as StepFaceOuterBound;
				if (stepFaceOuterBound != null)
				{
					outerBound = stepFaceOuterBound;
				}
			}

			if (outerBound == null)
			{
				outerBound = bounds[0];
			}
		}

		return outerBound;
	}

	/// <summary>
	/// Removes duplicate consecutive points, including the pair formed by the last and the first point.
	/// </summary>
	private static void RemoveDuplicateConsecutivePoints(List<Vector3D2> points)
	{
		// Lists of fewer than three points are left untouched.
		if (points.Count < 3) return;

		ToleranceVectorComparer comparer = new ToleranceVectorComparer(0.00001);
		int i = 0;
		while (i < points.Count)
		{
			// The modulo wraps the last point onto the first. For A,B,C,A: at i=3, next is 0, and
			// A equals A, so the last point is removed, leaving A,B,C. Since i is not advanced
			// after a removal, the point that moves into slot i is compared again.
			int next = (i + 1) % points.Count;
			if (comparer.Equals(points[i], points[next]))
			{
				points.RemoveAt(i);
				if (points.Count < 3) break;
				if (i >= points.Count) break;
			}
			else
			{
				i++;
			}
		}
	}

	/// <summary>
	/// Only these surface item types are routed to this converter.
	/// </summary>
	internal override List<StepItemType> GetSupportedTypes() => new List<StepItemType> { StepItemType.Plane, StepItemType.CylindricalSurface, StepItemType.ConicalSurface, StepItemType.SphericalSurface, StepItemType.ToroidalSurface };

	/// <summary>
	/// A bound that is not an edge loop yields no cycles. When no cycle is found and the loop has
	/// exactly one edge that is a circle or ellipse, that edge alone is used as a cycle.
	/// </summary>
	private static List<List<TablePair>> CreateLineSegments(StepFaceBound bound, StepSurface surface)
	{
		StepEdgeLoop stepLine = bound.Bound as StepEdgeLoop;

		if (stepLine == null) { return new List<List<TablePair>>(); }

		var orientedEdgeLoop = CreateEdgeLoop(stepLine, surface, bound.Orientation);
		var result = orientedEdgeLoop.FindCycles();
		if (result.Count == 0 && orientedEdgeLoop.GetEdges().Count == 1)
		{
			var arc = orientedEdgeLoop.GetEdges()[0].Tag as CurveEntry;
			if (arc != null && (arc.Segments is StepCircle || arc.Segments is StepEllipse))
				result.Add(new List<TablePair> { orientedEdgeLoop.GetEdges()[0] });
		}

		return result;
	}

	/// <summary>
	/// Each edge curve becomes a TablePair in traversal order; when the oriented edge's Orientation
	/// is false, the start and end vertices are swapped. Edges that are not edge curves, or that
	/// have no geometry, are skipped.
	/// </summary>
	private static CycleFinder CreateEdgeLoop(StepEdgeLoop bound, StepSurface surface, bool isSurfaceOrientation)
	{
		StepOrientedEdge orientedEdge = null;
		VectorRotationBase srfc = CreateSurface(surface);
		CycleFinder loop = new CycleFinder();
		foreach (StepOrientedEdge item in bound.EdgeList)
		{
			var stepOrientedEdge = item.EdgeElement as StepEdgeCurve;
			if (stepOrientedEdge == null) continue;
			orientedEdge = item;
			if (stepOrientedEdge.EdgeGeometry == null) continue;
			StepCartesianPoint start = orientedEdge.Orientation ? stepOrientedEdge.EdgeStart.Location : stepOrientedEdge.EdgeEnd.Location;
			StepCartesianPoint end = orientedEdge.Orientation ? stepOrientedEdge.EdgeEnd.Location : stepOrientedEdge.EdgeStart.Location;
			Vector3D2 vectorStart = CreateVector3DFromPoint(start);
			Vector3D2 vectorEnd = CreateVector3DFromPoint(end);
			// True when both flags agree; for example, Orientation false and SameSense false gives
			// true.
			bool sameSense = (orientedEdge.Orientation == stepOrientedEdge.SameSense);
			StepCurve curve = stepOrientedEdge.EdgeGeometry;
			switch (curve.ItemType)
			{
				case StepItemType.Circle:
				case StepItemType.Ellipse:
				case StepItemType.Line:
					UpdateConusApex(vectorStart, srfc, start.UId, surface.UId);
					UpdateConusApex(vectorEnd, srfc, end.UId, surface.UId);
					break;

				case StepItemType.BSplineCurveWithKnots:
					var splineCurve = stepOrientedEdge.EdgeGeometry as StepBSplineCurveWithKnots;

					if (splineCurve != null)
					{
						foreach (StepCartesianPoint splinePoint in splineCurve.ControlPointsList)
						{
							UpdateConusApex(CreateVector3DFromPoint(splinePoint), srfc, splinePoint.UId, surface.UId);
						}
					}

					break;
			}

			CurveEntry segments = new CurveEntry
			{
				Segments = curve,
				IsOrientedEdgeSense = sameSense
			};
			loop.AddEdge(new TablePair(vectorStart, vectorEnd, segments));
		}

		return loop;
	}

	internal override IEnumerable<NodeBase5> ReadRepresentations(StepRepresentationItem item, StpRenderer renderer,
		Matrix4 transform)
	{
		// Only advanced faces on elementary surfaces produce output; any other item yields
		// nothing.
		if (item is StepAdvancedFace face)
		{
			if ((object)face.Plane is StepElementarySurface)
			{
				// Single-bound faces take this path, and each cycle is triangulated on its own.
				var firstBound = face.Bounds.Count == 1 ? face.Bounds[0] : null;
				if (firstBound != null)
				{
					var edgeLoop = firstBound.Bound as StepEdgeLoop;
					if (edgeLoop != null)
					{
						IsSurfaceTypeExists(edgeLoop, typeof(StepCircle));
					}

					foreach (var result in CreateLineSegments(firstBound, face.Plane))
					{
						var boundaryPoints = ProcessStepLineSegments(result);
						if (boundaryPoints.Count <= 0) continue;

						var pointsOnSurface = new List<Vector3D2>();
						ConvertStepLineSegmentsToPointsOnSpecifiedSurface(boundaryPoints, ref pointsOnSurface,
							face.Plane, false);
						var contours = new List<Vector3D2[]> { pointsOnSurface.ToArray() };
						// The triangulator sees only the X and Y of the surface-coordinate points.
						// It returns a flat list in which each run of three points is one
						// triangle.
						if (PolygonTriangulator.TryTriangulate<Vector3D2>(contours, point => new Vector3D2(point.GetX(), point.GetY()),
							out List<Vector3D2> trianglePoints, out string message))
						{
							var facePoints = PrimitivePointsToPointsOnSpecifiedSurface(trianglePoints, face.Plane);
							var geometry = new PathGeometry3();
							var triangle = new Vector3D2[3];
							// i steps from 2 by 3, and triangle[k] takes facePoints[i-k], keeping
							// the original order. With 7 points, i=2 uses 0..2 and i=5 uses 3..5;
							// point 6 is left out.
							for (int i = 2; i < facePoints.Count; i += 3)
							{
								for (int k = 2; k >= 0; k--)
								{
									triangle[k] = facePoints[i - k];
									GeometryUtils2.TransformPoint(triangle[k], transform);
								}

								// In wireframe mode each triangle is added as a polyline;
								// otherwise it is added as a point sequence.
								if (renderer.GetRenderMode() == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
								{
									geometry.AddPolyline(triangle);
								}
								else
								{
									geometry.AddPointSequence(triangle);
								}
							}

							yield return geometry;
						}
						else
						{
							// Fallback for this cycle: its sampled model-space points are
							// transformed and emitted as an open outline.
							for (int i = 0; i < boundaryPoints.Count; i++)
							{
								GeometryUtils2.TransformPoint(boundaryPoints[i], transform);
							}

							yield return PathGeometry3.FromPointsAndClosed(boundaryPoints.ToArray(), false);
						}
					}

					// Ends the single-bound case here, even when it produced no cycles.
					yield break;
				}

				// Faces with several bounds (or none) choose an outer bound first; none means no
				// output.
				var outerBound = GetOuterBound(face.Bounds);
				if (outerBound == null)
				{
					yield break;
				}

				var bounds = new List<List<Vector3D2>>();
				var outerBoundary = new List<Vector3D2>();
				// All cycles of the outer bound are appended to one outerBoundary list,
				// deduplicated after each append, while bounds keeps the raw sampled points for
				// the fallback.
				foreach (var linSegmts in CreateLineSegments(outerBound, face.Plane))
				{
					var bndPntsLnSegm = ProcessStepLineSegments(linSegmts);
					bounds.Add(bndPntsLnSegm);
					ConvertStepLineSegmentsToPointsOnSpecifiedSurface(bndPntsLnSegm, ref outerBoundary, face.Plane, false);
					RemoveDuplicateConsecutivePoints(outerBoundary);
				}

				var innerLoops = new List<List<Vector3D2>>();
				foreach (StepFaceBound bnd in face.Bounds)
				{
					// Reference comparison skips the bound already used as the outer boundary.
					if ((object) bnd == (object) outerBound) continue;

					var linSegmts = CreateLineSegments(bnd, face.Plane);
					foreach (var t in linSegmts)
					{
						var boundPointsLinSegments = ProcessStepLineSegments(t);
						bounds.Add(boundPointsLinSegments);
						var innerPoints = new List<Vector3D2>();
						ConvertStepLineSegmentsToPointsOnSpecifiedSurface(boundPointsLinSegments,
							ref innerPoints, face.Plane, false);
						RemoveDuplicateConsecutivePoints(innerPoints);
						// Loops left with fewer than three points are not passed as holes, though
						// their raw points stay in bounds.
						if (innerPoints.Count > 2) innerLoops.Add(innerPoints);
					}
				}

				List<Vector3D2> holeTriangles = null;

				bool success = false;
				// An exception, or an empty result, leaves success false and falls through to the
				// outline fallback.
				try
				{
					var builder = new PolygonTriangulator2();
					builder.Triangulate(outerBoundary, innerLoops, null);
					holeTriangles = builder.GetResultPoints();
					success = holeTriangles.Count > 0;
				}
				catch
				{
					// Fall back to the boundary outlines
				}

				if (success)
				{
					var holeFaces = PrimitivePointsToPointsOnSpecifiedSurface(holeTriangles, face.Plane);
					var geometry = new PathGeometry3();
					var triangle = new Vector3D2[3];
					for (int i = 2; i < holeFaces.Count; i += 3)
					{
						for (int k = 2; k >= 0; k--)
						{
							triangle[k] = holeFaces[i - k];
							GeometryUtils2.TransformPoint(triangle[k], transform);
						}

						if (renderer.GetRenderMode() == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
						{
							geometry.AddPolyline(triangle);
						}
						else
						{
							geometry.AddPointSequence(triangle);
						}
					}

					yield return geometry;
					yield break;
				}

				// fallback: emit every boundary outline
				foreach (var element in bounds)
				{
					// bounds holds points sampled from the edges before surface mapping, so these
					// outlines are in model space, outer and inner loops alike.
					for (int i = 0; i < element.Count; i++)
					{
						GeometryUtils2.TransformPoint(element[i], transform);
					}

					yield return PathGeometry3.FromPointsAndClosed(element.ToArray(), false);
				}
			}
		}
	}

	internal override IEnumerable<ConvertedEntity> ReadItems(StepRepresentationItem item, Matrix4 transform)
	{
		// Faces are only produced through ReadRepresentations; this converter returns no converted
		// entities.
		yield break;
	}
}
