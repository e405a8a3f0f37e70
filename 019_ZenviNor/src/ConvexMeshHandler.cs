/*
 * Reads a Collada convex mesh either from its own data or through the geometry named by
 * ConvexHullOf. When ConvexHullOf is empty, the convex mesh's vertices, extras, items and sources
 * are copied into a new Mesh. Otherwise the reference must carry a resource-string prefix, and the
 * geometry it names supplies the element. In both cases the element is bound to the holder's
 * controller and bind material, and the bound holder's own reader does the work. ReadNode feeds
 * the builder and TryReadInputs reports min and max; both stop quietly on any null or missing
 * piece.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
internal sealed class ConvexMeshHandler : ColladaReaderBase
{
	internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
	{
		// Only containers that are VisitableNode2 are handled; a missing document, item list or
		// holder ends the call before the builder is touched.
		if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
		{
			return;
		}
		ZenviNor.FileFormats.Collada.FileParser.Elements.ConvexMesh convexMesh = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.ConvexMesh;
		if (convexMesh == null || convexMesh.Items == null)
		{
			return;
		}
		// With no ConvexHullOf, the convex mesh's own data is repackaged as an ordinary Mesh so
		// that the mesh's reader can process it.
		if (string.IsNullOrEmpty(convexMesh.ConvexHullOf))
		{
			ZenviNor.FileFormats.Collada.FileParser.Elements.Mesh mesh = new ZenviNor.FileFormats.Collada.FileParser.Elements.Mesh();
			mesh.Vertices = convexMesh.Vertices;
			mesh.Extra = convexMesh.Extra;
			mesh.Items = convexMesh.Items;
			mesh.Source = convexMesh.Source;
			mesh.Vertices = convexMesh.Vertices;
			mesh.Vertices = convexMesh.Vertices;
			// Binding uses the controller and bind material found for the original holder, so the
			// delegated reader gets the same bindings the convex mesh had.
			ElementHolder meshHolder = mesh.BindMaterialTo(this.GetControllerOf(holder), this.GetBindMaterial(holder));
			if (meshHolder == null)
			{
				return;
			}
			ColladaReaderBase meshReader = meshHolder.CreateHandler();
			if (meshReader == null)
			{
				return;
			}
			meshReader.ReadNode(meshHolder, container, builder, collada);
			return;
		}
		// A hull reference that does not begin with the expected prefix is ignored.
		if (!convexMesh.ConvexHullOf.StartsWith(ResourceStrings2.GetString(-923331296)))
		{
			return;
		}
		// TrimStart removes every leading '#', so "#hull" and "##hull" both look up the id "hull".
		ZenviNor.FileFormats.Collada.FileParser.Elements.Geometry geometry = ColladaElementResolver<Geometry, LibraryGeometries>.FindElement(convexMesh.ConvexHullOf.TrimStart(new char[]
		{
			'#'
		}), collada);
		if (geometry == null || geometry.Item == null)
		{
			return;
		}
		// Only a geometry item that is a ColladaElement can be bound; any other item kind is
		// skipped without error.
		ZenviNor.FileFormats.Collada.FileParser.Elements.ColladaElement colladaElement = geometry.Item as ZenviNor.FileFormats.Collada.FileParser.Elements.ColladaElement;
		if (colladaElement != null)
		{
			ElementHolder hullHolder = colladaElement.BindMaterialTo(this.GetControllerOf(holder), this.GetBindMaterial(holder));
			if (hullHolder == null)
			{
				return;
			}
			ColladaReaderBase hullReader = hullHolder.CreateHandler();
			if (hullReader == null)
			{
				return;
			}
			hullReader.ReadNode(hullHolder, container, builder, collada);
		}
	}

	internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 min, out Vector3D2 max)
	{
		// Both outputs start as null, so every early false return leaves them null.
		min = null;
		max = null;
		if (collada == null || collada.Items == null || holder == null)
		{
			return false;
		}
		ZenviNor.FileFormats.Collada.FileParser.Elements.ConvexMesh convexMesh = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.ConvexMesh;
		if (convexMesh == null || convexMesh.Items == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(convexMesh.ConvexHullOf))
		{
			ZenviNor.FileFormats.Collada.FileParser.Elements.Mesh mesh = new ZenviNor.FileFormats.Collada.FileParser.Elements.Mesh();
			mesh.Vertices = convexMesh.Vertices;
			mesh.Extra = convexMesh.Extra;
			mesh.Items = convexMesh.Items;
			mesh.Source = convexMesh.Source;
			mesh.Vertices = convexMesh.Vertices;
			mesh.Vertices = convexMesh.Vertices;
			ElementHolder meshHolder = mesh.BindMaterialTo(this.GetControllerOf(holder), this.GetBindMaterial(holder));
			if (meshHolder == null)
			{
				return false;
			}
			ColladaReaderBase meshReader = meshHolder.CreateHandler();
			if (meshReader == null)
			{
				return false;
			}
			// The delegated reader fills min and max, and its result is returned unchanged.
			return meshReader.TryReadInputs(meshHolder, collada, out min, out max);
		}
		if (!convexMesh.ConvexHullOf.StartsWith(ResourceStrings2.GetString(-923331296)))
		{
			return false;
		}
		ZenviNor.FileFormats.Collada.FileParser.Elements.Geometry geometry = ColladaElementResolver<ZenviNor.FileFormats.Collada.FileParser.Elements.Geometry, ZenviNor.FileFormats.Collada.FileParser.Elements.LibraryGeometries>.FindElement(convexMesh.ConvexHullOf.TrimStart(new char[]
		{
			'#'
		}), collada);
		if (geometry == null || geometry.Item == null)
		{
			return false;
		}
		ZenviNor.FileFormats.Collada.FileParser.Elements.ColladaElement colladaElement = geometry.Item as ZenviNor.FileFormats.Collada.FileParser.Elements.ColladaElement;
		if (colladaElement != null)
		{
			ElementHolder hullHolder = colladaElement.BindMaterialTo(this.GetControllerOf(holder), this.GetBindMaterial(holder));
			if (hullHolder == null)
			{
				return false;
			}
			ColladaReaderBase hullReader = hullHolder.CreateHandler();
			if (hullReader == null)
			{
				return false;
			}
			return hullReader.TryReadInputs(hullHolder, collada, out min, out max);
		}
		return false;
	}
}
