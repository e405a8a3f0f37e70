/*
 * Turns a planar STEP advanced face into one FaceTriangles boundary built from its first bound's
 * edge loop. IsSupportedEdgeLoop decides whether the loop can be handled and whether the edge
 * curves should be reversed, and that flag goes to b.byny before any edge is processed. ctao may
 * reorder the edges and mark some as reversed. Each edge's points are passed through ctam with the
 * conversion context, and then added as a segment, an arc or a B-spline point run. Convert is a
 * lazy iterator, so none of this runs until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.Primitives;

internal sealed class PlanarFaceBoundaryProvider : FaceConverter
{
    /// <summary>
    /// Returns false for loops of fewer than three edges, or as soon as an edge curve's geometry is
    /// not a line, circle or knotted B-spline. Edges that are not StepEdgeCurve are skipped. If
    /// every edge is skipped, the result is true. shouldReverseEdgeCurves stays true only when
    /// every inspected edge is a line.
    /// </summary>
    private bool IsSupportedEdgeLoop(StepAdvancedFace itemToConvert, List<StepOrientedEdge> edgeList, out bool shouldReverseEdgeCurves)
    {
        bool isValid = true;
        shouldReverseEdgeCurves = true;
        if (edgeList.Count < 3) return false;
        StepEdgeCurve edgeCurve = null;
        foreach (StepOrientedEdge orEdge in edgeList)
        {
            StepEdgeCurve edgeElement = orEdge.EdgeElement as StepEdgeCurve;

            if (edgeElement == null) continue;

            edgeCurve = edgeElement;
            isValid &= edgeCurve.EdgeGeometry is StepLine
                       || edgeCurve.EdgeGeometry is StepCircle
                       || edgeCurve.EdgeGeometry is StepBSplineCurveWithKnots;

            shouldReverseEdgeCurves = shouldReverseEdgeCurves & edgeCurve.EdgeGeometry is StepLine;

            if (!isValid) break;
        }
        return isValid;
    }

    public override List<StepItemType> GetSupportedItemTypes() { return new List<StepItemType> { StepItemType.Plane }; }

    public override System.Collections.Generic.IEnumerable<BoundaryElement> Convert(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem a, ItemConverter b, ConversionContext c)
    {
        StepAdvancedFace face = a as StepAdvancedFace;
        if (face == null) yield break;

        StepPlane plane = face.Plane as StepPlane;
        // Only Bounds[0] is converted, so any further bounds of the face are ignored.
        if (plane == null || face.Bounds.Count <= 0) yield break;

        StepFaceBound faceBound = face.Bounds[0];
        if (faceBound == null) yield break;

        StepEdgeLoop edgeLoop = faceBound.Bound as StepEdgeLoop;
        bool shouldReverseEdgeCurves;
        if (edgeLoop == null || !IsSupportedEdgeLoop(face, edgeLoop.EdgeList, out shouldReverseEdgeCurves)) yield break;

        FaceTriangles triangles = new FaceTriangles();
        b.byny(shouldReverseEdgeCurves);

        List<StepOrientedEdge> orderedEdges;
        HashSet<StepOrientedEdge> reversedEdges;
        bool isReordered = ctao(edgeLoop.EdgeList, out orderedEdges, out reversedEdges);
        // When ctao does not reorder, the edges keep their stored order and none counts as
        // reversed, because reversedEdges is only consulted when isReordered is true.
        if (!isReordered)
        {
            orderedEdges = edgeLoop.EdgeList;
        }

        foreach (StepOrientedEdge orientedEdge in orderedEdges)
        {
            bool reverse = isReordered && reversedEdges.Contains(orientedEdge);
            StepEdgeCurve edgeCurve = orientedEdge.EdgeElement as StepEdgeCurve;
            if (edgeCurve == null) continue;

            // Both vertices go through ctam before they are used as segment, arc or spline
            // endpoints.
            BoundingBox2D start = new BoundingBox2D(edgeCurve.EdgeStart.Location.X, edgeCurve.EdgeStart.Location.Y, edgeCurve.EdgeStart.Location.Z);
            ctam(start, c);
            BoundingBox2D end = new BoundingBox2D(edgeCurve.EdgeEnd.Location.X, edgeCurve.EdgeEnd.Location.Y, edgeCurve.EdgeEnd.Location.Z);
            ctam(end, c);

            if (edgeCurve.EdgeGeometry is StepLine)
            {
                // A reversed line is added end-first, so the segment keeps the direction of the
                // reordered loop.
                if (reverse)
                {
                    triangles.cnxv(end, start);
                }
                else
                {
                    triangles.cnxv(start, end);
                }
                continue;
            }

            StepCircle circle = edgeCurve.EdgeGeometry as StepCircle;
            if (circle != null)
            {
                BoundingBox2D center = new BoundingBox2D(circle.Position.Location.X, circle.Position.Location.Y, circle.Position.Location.Z);
                ctam(center, c);
                List<ArcPoint> arcPoints = new ArcTessellator().eiag(start, end, center, circle.Radius, reverse);
                // A null arc result adds nothing for this edge.
                if (arcPoints != null)
                {
                    foreach (ArcPoint arcPoint in arcPoints)
                    {
                        triangles.__n53db8087b84680251e90b3f9(arcPoint);
                    }
                }
                continue;
            }

            StepBSplineCurveWithKnots bSpline = edgeCurve.EdgeGeometry as StepBSplineCurveWithKnots;
            if (bSpline != null)
            {
                List<BoundingBox2D> controlPoints = ctan(bSpline.ControlPointsList);
                for (int i = 0; i < controlPoints.Count; i++)
                {
                    ctam(controlPoints[i], c);
                }
                // The sample count is three per control point, so a spline with 5 control points
                // is tessellated with 15.
                BoundingBox2D[] curvePoints = new BSplineTessellator().dqjm(start, end, bSpline.ControlPointsList.Count * 3, bSpline.Degree, controlPoints, bSpline.Knots, bSpline.KnotMultiplicities, reverse);
                triangles.cnxu(curvePoints);
            }
        }

        // The single FaceTriangles is finished only after every edge has been added.
        triangles.cnxo(true);
        yield return triangles;
    }
}
