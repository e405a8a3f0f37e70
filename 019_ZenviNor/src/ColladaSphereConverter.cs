/*
 * Builds contour rings on the surface of a Collada sphere and passes them on as path segments.
 * ReadNode returns without output unless the Collada data, the holder, a VisitableNode2 container,
 * a sphere with a non-NaN radius and a non-empty bone list are all present. It then walks latitude
 * rings, chains each ring's nodes, and resolves the rings against the bones into faces before
 * adding them to the container. TryReadInputs never reports a bounding range.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

internal sealed class ColladaSphereConverter : PathSegmentWriter
{
	internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, Collada collada)
	{
		if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
		{
			return;
		}
		Sphere sphere = holder.Element() as Sphere;
		if (sphere == null || double.IsNaN(sphere.Radius))
		{
			return;
		}
		IContextProvider contextProvider = holder as IContextProvider;
		if (contextProvider != null)
		{
			contextProvider.EnsureContext();
		}
		GetControllerOf(holder);
		BoneSet boneSet = holder as BoneSet;
		if (boneSet == null || boneSet.GetBones() == null || boneSet.GetBones().Count <= 0)
		{
			return;
		}
		double latitudeStep = Math.PI / 10.0;
		double longitudeStep = Math.PI / 180.0;
		List<IndexedItemSet> rings = new List<IndexedItemSet>();
		// Latitude advances by a tenth of pi and longitude by one degree, so each node spans one
		// degree of its ring, and each new node is linked to the one before it.
		for (double latitude = 0.0; latitude < Math.PI; latitude += latitudeStep)
		{
			List<ContourNode> nodes = new List<ContourNode>();
			for (double longitude = 0.0; longitude < 2.0 * Math.PI; longitude += longitudeStep)
			{
				Point3D start = Point3D.Spherical(sphere.Radius, latitude, longitude);
				Point3D end = Point3D.Spherical(sphere.Radius, latitude, longitude + longitudeStep);
				ContourNode node = new ContourNode(start, end);
				if (nodes.Count > 0)
				{
					nodes[nodes.Count - 1].SetPrevious(node);
				}
				nodes.Add(node);
			}
			rings.Add(new IndexedItemSet(nodes.ToArray()));
		}
		IndexedItemSet[] faces = ColladaHelper.ResolveFaceEdges(rings.ToArray(), boneSet.GetBones());
		AddPathSegments(holder, faces, container);
	}

	internal override bool TryReadInputs(ElementHolder holder, Collada collada, out Vector3D2 minimum, out Vector3D2 maximum)
	{
		// Both bounds are set to null and false is returned, so callers get no range from this
		// converter.
		minimum = null;
		maximum = null;
		return false;
	}
}
