/*
 * Sections a Collada plane node into ten parallel two-point segments and adds them to the
 * container as path segments. ReadNode gathers every vertex from the node's vertex-orientation map
 * and passes them to ColladaHelper.FindExtremePoints. It then picks two pairs of differing points
 * from the six results, intersects the line of each pair, and sweeps the second line along the
 * first. ResolveFaceEdges then matches the sweep against the same orientation map. TryReadInputs
 * reports no inputs.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

/// <summary> 
/// Cuts a Collada plane into evenly spaced line segments.
/// </summary>
internal sealed class ColladaPlaneSectioner : PathSegmentWriter
{
	/// <summary> 
	/// Reads the plane of the node and adds its section lines as path segments.
	/// </summary>
	/// <param name="prim">The node element.</param>
	/// <param name="primControl">The container that receives the segments.</param>
	/// <param name="builder">The geometry builder.</param>
	/// <param name="collada">The Collada document.</param>
	internal override void ReadNode(ElementHolder prim, ContainerElement primControl, ColladaGeometryBuilder builder, Collada collada)
	{
		// Nothing is added unless the document, its items and the node exist and the container is
		// a VisitableNode2.
		if (collada == null || collada.Items == null || prim == null || !(primControl is VisitableNode2))
		{
			return;
		}

		Plane plane = prim.Element() as Plane;
		// Only a Plane with a non-empty Equation is sectioned.
		if (plane == null || string.IsNullOrEmpty(plane.Equation))
		{
			return;
		}

		IContextProvider face3 = prim as IContextProvider;
		if (face3 != null)
		{
			face3.UpdateBoundaries();
		}

		GetControllerOf(prim);

		BoneSet facesBlock = prim as BoneSet;
		// The orientation map must have entries, because it supplies all vertices and is used
		// again to resolve the segments.
		if (facesBlock == null || facesBlock.GetVertexOrientation() == null || facesBlock.GetVertexOrientation().Count <= 0)
		{
			return;
		}

		List<Point3D> vertices1 = new List<Point3D>();
		foreach (KeyValuePair<PointSequence3, OrientationTypes> pair in facesBlock.GetVertexOrientation())
		{
			foreach (Vector3D2 point in pair.Key.GetPoints())
			{
				vertices1.Add(new Point3D(point));
			}
		}

		Point3D test1, test2, test3, test4, test5, test6;
		ColladaHelper.FindExtremePoints(vertices1.ToArray(), out test1, out test2, out test3, out test4, out test5, out test6);

		// A null among the six points ends the method.
		if (test2 == null || test1 == null || test6 == null || test3 == null || test5 == null || test4 == null)
		{
			return;
		}

		Point3D firstPoint;
		Point3D secondPoint;
		Point3D thirdPoint;
		Point3D forthPoint;
		// The first pair is test2/test1 if they differ, else test4/test3. The second pair is the
		// next later pair that differs. With fewer than two differing pairs there is nothing to
		// section.
		if (test2 != test1)
		{
			firstPoint = test2;
			secondPoint = test1;
			if (test4 != test3)
			{
				thirdPoint = test4;
				forthPoint = test3;
			}
			else
			{
				if (test6 != test5)
				{
					thirdPoint = test6;
					forthPoint = test5;
				}
				else
				{
					//no liner
					return;
				}
			}
		}
		else
		{
			if (test4 != test3)
			{
				firstPoint = test4;
				secondPoint = test3;
				if (test6 != test5)
				{
					thirdPoint = test6;
					forthPoint = test5;
				}
				else
				{
					//no liner
					return;
				}
			}
			else
			{
				//no liner
				return;
			}
		}

		Point3D crossPoint;
		if (!ColladaHelper.IntersectLines(firstPoint, secondPoint, thirdPoint, forthPoint, out crossPoint))
		{
			return;
		}

		// Shifting the second line by this offset makes it pass through firstPoint. For example,
		// first (0,0), second (10,0), third (5,-5) and fourth (5,5) give cross (5,0), point1
		// (0,-5) and point2 (0,5).
		Point3D fVector = crossPoint - firstPoint;

		Point3D point1 = thirdPoint - fVector;
		Point3D point2 = forthPoint - fVector;

		double resultDistanseStep = 10;

		// The step is a tenth of first→second, and i runs 0..9. With first (0,0) and second
		// (10,0), the lines sit at x = 0..9, and none reaches secondPoint.
		Point3D stepNormalVector = (secondPoint - firstPoint) * (1 / resultDistanseStep);

		List<IndexedItemSet> polylines = new List<IndexedItemSet>();
		for (int i = 0; i < resultDistanseStep; i++)
		{
			Point3D p0 = point1 + stepNormalVector * (double)i;
			Point3D p1 = point2 + stepNormalVector * (double)i;

			Point3D[] lorrivans = new Point3D[] { p0, p1 };

			ContourNode[] gLine = new ContourNode[] { new ContourNode(lorrivans[0], lorrivans[1]), };

			polylines.Add(new IndexedItemSet(gLine));
		}

		IndexedItemSet[] resultGeometryLines = ColladaHelper.ResolveFaceEdges(polylines.ToArray(), facesBlock.GetVertexOrientation());
		AddPathSegments(prim, resultGeometryLines, primControl);
	}

	/// <summary> 
	/// Reads no inputs for a plane.
	/// </summary>
	/// <returns>Always <c>false</c>.</returns>
	internal override bool TryReadInputs(ElementHolder prim, Collada collada, out Vector3D2 start, out Vector3D2 end)
	{
		// A plane has no start or end, so both are null.
		start = null;
		end = null;
		return false;
	}
}
