/*
 * Builds a wireframe box as line segments from three values read off the owner. The four sides of
 * the length-by-width base rectangle each give four segments: a base edge, the same edge at the
 * given height, and a vertical edge at each end.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Geometry;
using ZenviNor.FileFormats.Ifc.IFC4.Geometry.CurveEval3D;
using ZenviNor.FileFormats.Ifc.IFC4.Geometry.CurveEval3D.Line;
using ZenviNor.FileFormats.Ifc.IFC4.Geometry.Surface;

internal sealed class BoxMeshBuilder : IEntityConverter2
{
	public ItemCollections Convert(IIfcCollectionOwner owner)
	{
		IIfcBoundedCurve dimensional = (IIfcBoundedCurve)owner;
		// Four sides of four segments each come to exactly 16 entries.
		List<IRelatedItems> edges = new List<IRelatedItems>(16);
		// The length, radius and start-angle getters serve as box length, width and height in that
		// order.
		double length = dimensional.GetLength();
		double width = dimensional.GetRadius();
		double height = dimensional.GetStartAngle();
		edges.AddRange(BoxMeshBuilder.CreateEdges(0, 0, length, 0, height));
		edges.AddRange(BoxMeshBuilder.CreateEdges(0, 0, 0, width, height));
		edges.AddRange(BoxMeshBuilder.CreateEdges(0, width, length, width, height));
		edges.AddRange(BoxMeshBuilder.CreateEdges(length, 0, length, width, height));
		return new ItemCollections(edges);
	}

	/// <summary>
	/// Index 0 is the edge at z = 0, index 1 is the same edge at z = height, and indexes 2 and 3
	/// are the vertical edges at the start and end points.
	/// </summary>
	private static IRelatedItems[] CreateEdges(double startX, double startY, double endX, double endY, double height)
	{
		IRelatedItems[] edges = new IRelatedItems[4];
		edges[0] = new LineSegment4(startX, startY, 0, endX, endY, 0);
		edges[1] = new LineSegment4(startX, startY, height, endX, endY, height);
		edges[2] = new LineSegment4(startX, startY, 0, startX, startY, height);
		edges[3] = new LineSegment4(endX, endY, 0, endX, endY, height);
		return edges;
	}
}
