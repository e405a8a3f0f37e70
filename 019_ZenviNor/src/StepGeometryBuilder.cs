/*
 * Turns polygon outlines, line segments and triangles in 3D into a STEP model that can be written
 * out, with every colour group given its own presentation style. Callers first build faces with
 * CreateFace or CreateAdvancedFace and curves with CreateTrimmedCurve, group them by colour, then
 * pass the groups, plus any loose triangles, to BuildImage. BuildImage makes one solid and one
 * wireframe per colour, one tessellated set for all triangles, and an assembly definition, all
 * sharing a single default placement. Styled items and style assignments go straight into the
 * image's item list rather than into the shape representations they decorate.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.FileFormats.Stp.Reader;

internal sealed class StepGeometryBuilder
{
    /// <summary>
    /// A null placement is swapped for a default one (origin, +Z axis, +X reference), so the plane
    /// always has a valid position.
    /// </summary>
    private static StepPlane CreatePlane(StepAxis2Placement3D placement)
    {
        if (placement == null)
        {
            return new StepPlane(string.Empty, CreatePlacement(null, null, null));
        }

        return new StepPlane(string.Empty, placement);
    }

    /// <summary>
    /// Any missing argument falls back to the origin, a +Z axis or a +X reference direction.
    /// Calling it with three nulls gives the standard world frame that BuildImage uses everywhere.
    /// </summary>
    private static StepAxis2Placement3D CreatePlacement(StepCartesianPoint location, StepDirection axis, StepDirection refDirection)
    {
        StepAxis2Placement3D placement = new StepAxis2Placement3D() { Name = string.Empty };
        // The null checks compare through StepTriple, so the comparison runs through that type
        // rather than the point or direction type itself.
        placement.Location = (StepTriple)location != (StepTriple)null ? location : new StepCartesianPoint(string.Empty, 0d, 0d, 0d);
        placement.Axis = (StepTriple)axis != (StepTriple)null ? axis : new StepDirection(string.Empty, 0d, 0d, 1d);
        placement.RefDirection = (StepTriple)refDirection != (StepTriple)null ? refDirection : new StepDirection(string.Empty, 1d, 0d, 0d);
        return placement;
    }

    /// <summary>
    /// The same StepLine object is used twice, as the 3D curve and as the only item of the pcurve's
    /// definitional representation on the plane.
    /// </summary>
    private static StepSurfaceCurve CreateSurfaceCurve(StepLine line, StepPlane plane)
    {
        StepDefinitionalRepresentation representation = new StepDefinitionalRepresentation(string.Empty, new List<StepRepresentationItem>() { (StepRepresentationItem)line });
        StepPCurve pcurve = new StepPCurve(string.Empty, plane, representation);
        return new StepSurfaceCurve(string.Empty, line, new List<StepGeometricRepresentationItem>() { (StepGeometricRepresentationItem)pcurve }, StepPreferredSurfaceCurveRepresentation.PCURVE_S1);
    }

    /// <summary>
    /// Each call makes new start and end vertices, so edges built for neighbouring faces never
    /// share vertex objects. The edge's same-sense flag is true, matching the line's direction from
    /// start to end.
    /// </summary>
    private static StepEdgeCurve CreateEdgeCurve(Vector3D2 start, Vector3D2 end, StepPlane plane)
    {
        StepVertexPoint startVertex = new StepVertexPoint(string.Empty, new StepCartesianPoint(string.Empty, start.GetX(), start.GetY(), start.GetZ()));
        StepVertexPoint endVertex = new StepVertexPoint(string.Empty, new StepCartesianPoint(string.Empty, end.GetX(), end.GetY(), end.GetZ()));
        StepSurfaceCurve curve = CreateSurfaceCurve(CreateLine(start, end), plane);
        return new StepEdgeCurve(string.Empty, startVertex, endVertex, curve, true);
    }

    /// <summary>
    /// The direction is the normalized difference end minus start, and the vector's magnitude is 1.
    /// Line parameters therefore measure distance from start, which CreateTrimmedCurve relies on.
    /// </summary>
    private static StepLine CreateLine(Vector3D2 start, Vector3D2 end)
    {
        Vector3D2 direction = Vector3D2.Normalize(end - start);
        return new StepLine(string.Empty, new StepCartesianPoint(string.Empty, start.GetX(), start.GetY(), start.GetZ()), new StepVector(string.Empty, new StepDirection(string.Empty, direction.GetX(), direction.GetY(), direction.GetZ()), 1d));
    }

    private static StepOrientedEdge CreateOrientedEdge(StepEdgeCurve edge)
    {
        // The same edge is reused with its orientation flag set to true. The loop direction is
        // therefore taken along the edge's own start-to-end sense.
        return new StepOrientedEdge(string.Empty, edge.EdgeStart, edge.EdgeEnd, edge, true);
    }

    /// <summary>
    /// The oriented edges must already be in loop order, each edge ending where the next one
    /// starts.
    /// </summary>
    private static StepEdgeLoop CreateEdgeLoop(List<StepOrientedEdge> edges)
    {
        return new StepEdgeLoop(string.Empty, edges);
    }

    /// <summary>
    /// The orientation flag is true, so the loop is used in its own direction.
    /// </summary>
    private static StepFaceBound CreateFaceBound(StepLoop loop)
    {
        return new StepFaceBound(string.Empty, loop, true);
    }

    /// <summary>
    /// Wraps a representation in a product chain: a product whose name and id are both the given
    /// name, then a formation, a definition and a product definition shape. This lets each solid,
    /// wireframe or tessellated set appear as its own part.
    /// </summary>
    private static StepShapeDefinitionRepresentation CreateShapeDefinition(string name, StepShapeRepresentation representation)
    {
        StepProduct product = new StepProduct(name, name, string.Empty);
        StepProductDefinitionFormation formation = new StepProductDefinitionFormation(string.Empty, string.Empty, product);
        StepProductDefinition definition = new StepProductDefinition(".NOT_KNOWN.", string.Empty, formation);
        return new StepShapeDefinitionRepresentation(new StepProductDefinitionShape(string.Empty, string.Empty, definition), representation);
    }

    /// <summary>
    /// Closes the given faces into a single shell. When faceted is true, the shell becomes a
    /// faceted brep in a faceted representation; otherwise it becomes a manifold solid brep in an
    /// advanced brep representation. Both kinds carry the shared placement as their first item.
    /// </summary>
    private static StepShapeRepresentation CreateSolidRepresentation(StepAxis2Placement3D placement, List<StepRepresentationItem> faces, bool faceted, StepPresentationStyleAssignment style, StpImage image)
    {
        StepClosedShell shell = new StepClosedShell(string.Empty, faces);
        StepRepresentationItem solid;
        StepShapeRepresentation representation;
        if (faceted)
        {
            solid = new StepFacetedBrep(string.Empty, shell);
            StepFacetedBrepShapeRepresentation facetedRepresentation = new StepFacetedBrepShapeRepresentation(string.Empty, new List<StepRepresentationItem>() { (StepRepresentationItem)placement, solid });
            representation = facetedRepresentation;
        }
        else
        {
            solid = new StepManifoldSolidBrep(string.Empty, shell);
            representation = new StepAdavncedBrepShapeRepresentation(string.Empty, new List<StepRepresentationItem>() { (StepRepresentationItem)placement, solid });
        }

        // The style is attached to the solid, not the representation, and the styled item is
        // stored in the image's top-level items.
        image.Items.Add((StepRepresentationItem)CreateStyledItem(style, solid));
        return representation;
    }

    /// <summary>
    /// Every curve of one colour goes into one curve set, and the style is attached to that set as
    /// a whole.
    /// </summary>
    private static StepShapeRepresentation CreateWireframeRepresentation(StepAxis2Placement3D placement, List<StepRepresentationItem> curves, StepPresentationStyleAssignment style, StpImage image)
    {
        StepGeometricCurveSet curveSet = new StepGeometricCurveSet(string.Empty, curves);
        image.Items.Add((StepRepresentationItem)CreateStyledItem(style, curveSet));
        StepGeometricallyBoundedWireframeShapeRepresentation representation = new StepGeometricallyBoundedWireframeShapeRepresentation(string.Empty, new List<StepRepresentationItem>() { (StepRepresentationItem)placement, (StepRepresentationItem)curveSet });
        return representation;
    }

    /// <summary>
    /// Deduplicates vertices. A point already seen returns its stored index; a new point takes the
    /// current coordinate count as its zero-based index and is appended. Matching depends on how
    /// Vector3D2 implements equality and hashing.
    /// </summary>
    private static int GetPointIndex(Vector3D2 point, Dictionary<Vector3D2, int> indices, List<double[]> coordinates)
    {
        int index;
        if (indices.ContainsKey(point))
        {
            index = indices[point];
        }
        else
        {
            index = coordinates.Count;
            coordinates.Add(new double[] { point.GetX(), point.GetY(), point.GetZ() });
            indices.Add(point, index);
        }

        return index;
    }

    /// <summary>
    /// Builds one triangulated surface set over a shared coordinate list. For triangles [A,B,C] and
    /// [A,C,D], the coordinates become A,B,C,D and the index triples [0,1,2] and [0,2,3].
    /// </summary>
    private static StepShapeRepresentation CreateTessellatedRepresentation(StepAxis2Placement3D placement, List<Vector3D2[]> triangles)
    {
        StepCoordinatesList coordinates = new StepCoordinatesList();
        coordinates.PositionCoords = new List<double[]>();
        StepTriangulatedSurfaceSet surfaceSet = new StepTriangulatedSurfaceSet();
        surfaceSet.Coordinates = coordinates;
        surfaceSet.Triangles = new List<int[]>();
        Dictionary<Vector3D2, int> indices = new Dictionary<Vector3D2, int>();
        foreach (Vector3D2[] triangle in triangles)
        {
            // Each triangle array must hold exactly three points. A longer array runs past
            // triangleIndices, and a shorter one leaves zero entries.
            int[] triangleIndices = new int[3];
            for (int vertex = 0; vertex < triangle.Length; vertex++)
            {
                triangleIndices[vertex] = GetPointIndex(triangle[vertex], indices, coordinates.PositionCoords);
            }

            surfaceSet.Triangles.Add(triangleIndices);
        }

        // Both counts are set only after every triangle is indexed, so each equals the number of
        // distinct points, not three times the triangle count.
        coordinates.NPoints = coordinates.PositionCoords.Count;
        surfaceSet.PNMax = coordinates.PositionCoords.Count;
        return new StepTessellatedShapeRepresentation() { ShapeItems = new List<StepRepresentationItem>() { (StepRepresentationItem)placement, (StepRepresentationItem)surfaceSet } };
    }

    /// <summary>
    /// Wraps a single style assignment in a list, as StepStyledItem expects.
    /// </summary>
    private static StepStyledItem CreateStyledItem(StepPresentationStyleAssignment style, StepRepresentationItem item)
    {
        List<StepPresentationStyleAssignment> styles = new List<StepPresentationStyleAssignment>();
        styles.Add(style);
        return new StepStyledItem(string.Empty, styles, item);
    }

    private static StepPresentationStyleAssignment CreateStyleAssignment(StepFoundedItem item)
    {
        List<StepFoundedItem> items = new List<StepFoundedItem>();
        items.Add(item);
        return new StepPresentationStyleAssignment(items);
    }

    private static StepSurfaceStyleUsage CreateSurfaceStyleUsage(StepSurfaceSide side, StepSurfaceSideStyle sideStyle)
    {
        return new StepSurfaceStyleUsage(side, sideStyle);
    }

    private static StepSurfaceSideStyle CreateSurfaceSideStyle(StepSurfaceStyleFillArea fillArea)
    {
        List<StepFoundedItem> styles = new List<StepFoundedItem>();
        styles.Add(fillArea);
        return new StepSurfaceSideStyle(string.Empty, styles);
    }

    private static StepSurfaceStyleFillArea CreateSurfaceStyleFillArea(StepFillAreaStyle fillAreaStyle)
    {
        return new StepSurfaceStyleFillArea(fillAreaStyle);
    }

    private static StepFillAreaStyle CreateFillAreaStyle(StepFillAreaStyleColour colour)
    {
        List<StepRepresentationItem> styles = new List<StepRepresentationItem>();
        styles.Add(colour);
        return new StepFillAreaStyle(string.Empty, styles);
    }

    private static StepFillAreaStyleColour CreateFillAreaStyleColour(StepColour colour)
    {
        return new StepFillAreaStyleColour(string.Empty, colour);
    }

    /// <summary>
    /// Only red, green and blue are passed on; alpha is dropped.
    /// </summary>
    private static StepColour CreateColour(ColorRgba color)
    {
        return new StepColourRGB(string.Empty, (double)color.GetRed(), (double)color.GetGreen(), (double)color.GetBlue());
    }

    /// <summary>
    /// Returns an empty dictionary when itemsByColor is null, so BuildImage then writes only the
    /// assembly and any triangles.
    /// </summary>
    private static Dictionary<StepPresentationStyleAssignment, List<StepRepresentationItem>> CreateStyles(StpImage image, Dictionary<ColorRgba, List<StepRepresentationItem>> itemsByColor)
    {
        Dictionary<StepPresentationStyleAssignment, List<StepRepresentationItem>> styles = new Dictionary<StepPresentationStyleAssignment, List<StepRepresentationItem>>();
        if (itemsByColor != null)
        {
            foreach (KeyValuePair<ColorRgba, List<StepRepresentationItem>> pair in itemsByColor)
            {
                // Builds the style chain from the inside out: RGB colour, fill area colour, fill
                // area style, surface fill area, side style, and a usage for both surface sides,
                // wrapped in an assignment.
                StepPresentationStyleAssignment style = CreateStyleAssignment(CreateSurfaceStyleUsage(StepSurfaceSide.Both, CreateSurfaceSideStyle(CreateSurfaceStyleFillArea(CreateFillAreaStyle(CreateFillAreaStyleColour(CreateColour(pair.Key)))))));
                // The assignment is added to the image before the duplicate check, so it is stored
                // even when the dictionary already holds an equal key.
                image.Items.Add((StepRepresentationItem)style);
                if (styles.ContainsKey(style))
                {
                    continue;
                }

                styles.Add(style, pair.Value);
            }
        }

        return styles;
    }

    /// <summary>
    /// Needs at least three points. The plane's origin is the first point, its axis comes from the
    /// first two edge vectors, and its reference direction runs along the first edge. For
    /// (0,0,0),(1,0,0),(1,1,0), those edges are (1,0,0) and (0,1,0).
    /// </summary>
    internal static StepFace CreateFace(Vector3D2[] points)
    {
        Vector3D2 second = points[1];
        Vector3D2 first = second - points[0];
        Vector3D2 next = points[2] - second;
        // Returns null when either of the first two edges has zero length, since a repeated point
        // gives no direction. Callers must allow for a null face.
        if (Equals(first, Vector3D2.Zero) || Equals(next, Vector3D2.Zero))
        {
            return null;
        }

        Vector3D2 normal = Vector3D2.NormalizedCross(first, next);
        Vector3D2 direction = Vector3D2.Normalize(first);
        StepPlane plane = CreatePlane(CreatePlacement(new StepCartesianPoint(string.Empty, points[0].GetX(), points[0].GetY(), points[0].GetZ()), new StepDirection(string.Empty, normal.GetX(), normal.GetY(), normal.GetZ()), new StepDirection(string.Empty, direction.GetX(), direction.GetY(), direction.GetZ())));
        List<StepCartesianPoint> loopPoints = new List<StepCartesianPoint>();
        foreach (Vector3D2 point in points)
        {
            loopPoints.Add(new StepCartesianPoint(string.Empty, point.GetX(), point.GetY(), point.GetZ()));
        }

        // The boundary is a poly loop of plain points, without edges or vertices, and it is the
        // face's only bound, an outer one.
        StepPolyLoop loop = new StepPolyLoop(string.Empty, loopPoints);
        return new StepFaceSurface() { Bounds = new List<StepFaceBound>() { (StepFaceBound)new StepFaceOuterBound(string.Empty, loop, true) }, FaceGeometry = plane };
    }

    /// <summary>
    /// Builds the same plane as CreateFace, but without the zero-length check, and bounds it with a
    /// loop of oriented edges.
    /// </summary>
    internal static StepAdvancedFace CreateAdvancedFace(Vector3D2[] points)
    {
        Vector3D2 second = points[1];
        Vector3D2 first = second - points[0];
        Vector3D2 next = points[2] - second;
        Vector3D2 normal = Vector3D2.NormalizedCross(first, next);
        Vector3D2 direction = Vector3D2.Normalize(first);
        StepPlane plane = CreatePlane(CreatePlacement(new StepCartesianPoint(string.Empty, points[0].GetX(), points[0].GetY(), points[0].GetZ()), new StepDirection(string.Empty, normal.GetX(), normal.GetY(), normal.GetZ()), new StepDirection(string.Empty, direction.GetX(), direction.GetY(), direction.GetZ())));
        List<StepOrientedEdge> edges = new List<StepOrientedEdge>();
        // Edges join each point to the next, and the last index wraps back to point 0. Four points
        // give edges 0-1, 1-2, 2-3 and 3-0.
        for (int index = 0; index < points.Length; index++)
        {
            if (index == points.Length - 1)
            {
                edges.Add(CreateOrientedEdge(CreateEdgeCurve(points[index], points[0], plane)));
            }
            else
            {
                edges.Add(CreateOrientedEdge(CreateEdgeCurve(points[index], points[index + 1], plane)));
            }
        }

        return new StepAdvancedFace(string.Empty, new List<StepFaceBound>() { CreateFaceBound(CreateEdgeLoop(edges)) }, plane, true);
    }

    /// <summary>
    /// Because the line's vector has unit magnitude, the parameter trims run from 0 to the segment
    /// length. For start (0,0,0) and end (3,4,0), the trims are 0 and 5, with the point trims as
    /// the line's start and the end point. The parameter form is preferred.
    /// </summary>
    internal static StepTrimmedCurve CreateTrimmedCurve(Vector3D2 start, Vector3D2 end)
    {
        StepLine line = CreateLine(start, end);
        return new StepTrimmedCurve(string.Empty, line, line.Point, 0d, new StepCartesianPoint(string.Empty, end.GetX(), end.GetY(), end.GetZ()), Vector3D2.Magnitude(end - start), true, StepTrimmingPreference.Parameter);
    }

    internal static StpImage BuildImage(Dictionary<ColorRgba, List<StepRepresentationItem>> itemsByColor, bool faceted, List<Vector3D2[]> triangles)
    {
        StpImage image = new StpImage();
        image.Description = "ZenviNorExport";
        image.ImplementationLevel = "1";
        image.OriginatingSystem = "ZenviNor";
        image.Schemas.Add(StepSchemaTypes.AutomotiveDesign);
        // Styles are built first, so their assignments come before any geometry in the image's
        // item list.
        Dictionary<StepPresentationStyleAssignment, List<StepRepresentationItem>> styles = CreateStyles(image, itemsByColor);
        StepAxis2Placement3D placement = CreatePlacement(null, null, null);
        // The assembly starts with only the default placement. More placements are added after the
        // loop, depending on which kinds of geometry were written.
        StepShapeDefinitionRepresentation assembly = CreateShapeDefinition("Сборка", new StepShapeRepresentation(string.Empty, new List<StepRepresentationItem>() { (StepRepresentationItem)placement }));
        bool hasFaces = false;
        bool hasCurves = false;
        foreach (KeyValuePair<StepPresentationStyleAssignment, List<StepRepresentationItem>> pair in styles)
        {
            List<StepRepresentationItem> faces = new List<StepRepresentationItem>();
            List<StepRepresentationItem> curves = new List<StepRepresentationItem>();
            foreach (StepRepresentationItem item in pair.Value)
            {
                // Items are sorted by type: faces go to the solid and curves to the wireframe.
                // Items of any other type are not written.
                if (item is StepFace)
                {
                    faces.Add(item);
                }
                else if (item is StepCurve)
                {
                    curves.Add(item);
                }
            }

            if (faces.Count > 0)
            {
                hasFaces = true;
                // One solid definition is made per colour that has at least one face, so three
                // coloured face groups give three separate solids.
                StepShapeDefinitionRepresentation solid = CreateShapeDefinition("UnNamed", CreateSolidRepresentation(placement, faces, faceted, pair.Key, image));
                image.Items.Add((StepRepresentationItem)solid);
            }

            if (curves.Count > 0)
            {
                hasCurves = true;
                StepShapeDefinitionRepresentation wireframe = CreateShapeDefinition("Curves", CreateWireframeRepresentation(placement, curves, pair.Key, image));
                image.Items.Add((StepRepresentationItem)wireframe);
            }
        }

        // Triangles are written once as a whole, with no colour style, whatever the colour groups
        // hold.
        if (triangles != null && triangles.Count > 0)
        {
            StepShapeDefinitionRepresentation tessellated = CreateShapeDefinition("TessellatedPolygons", CreateTessellatedRepresentation(placement, triangles));
            image.Items.Add((StepRepresentationItem)tessellated);
        }

        // One extra placement is added for each kind of geometry present (faces, curves,
        // triangles), not one per colour or per definition.
        if (hasFaces)
        {
            StepAxis2Placement3D facesPlacement = CreatePlacement(null, null, null);
            assembly.ShapeRepresentation.ShapeItems.Add((StepRepresentationItem)facesPlacement);
        }

        if (hasCurves)
        {
            StepAxis2Placement3D curvesPlacement = CreatePlacement(null, null, null);
            assembly.ShapeRepresentation.ShapeItems.Add((StepRepresentationItem)curvesPlacement);
        }

        if (triangles != null && triangles.Count > 0)
        {
            StepAxis2Placement3D trianglesPlacement = CreatePlacement(null, null, null);
            assembly.ShapeRepresentation.ShapeItems.Add((StepRepresentationItem)trianglesPlacement);
        }

        // The assembly is added last, after every part definition it sits beside.
        image.Items.Add((StepRepresentationItem)assembly);
        return image;
    }
}
