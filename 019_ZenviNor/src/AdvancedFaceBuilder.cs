/*
 * Turns a STEP advanced face into one BoundaryBuilder and yields it as the only result. The face
 * must lie on a StepPlane that has a position. Its first bound must be an edge loop of at least
 * three edges whose curves are all lines, circles or knotted B-splines. Edges are walked in the
 * order fsix gives, or in their stored order if fsix returns false. Lines go to bdhs, circle
 * segments from ArcBuilder.chtl go to __n8927dc14c4ca6fb762fce4d3, and SplineBuilder.bpna results
 * go to bdhr. Any face that fails these checks yields a single null.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Stp.Items;

internal sealed partial class AdvancedFaceBuilder : ItemConverter {
    public override int Dimension() {
        return 3;
    }
    public override List<StepItemType> SupportedItemTypes() {
        return new List<StepItemType> {
            StepItemType.AdvancedFace
        };
    }
    public override IEnumerable<FaceResult> ExtractFaces(StepRepresentationItem item, ConversionOptions options) {
        // Items of any other type produce an empty sequence rather than a null entry.
        if (!(item is StepAdvancedFace stepAdvancedFace)) {
            yield break;
        }

        // planePos is set only when the surface is a StepPlane with a non-null Position. Any other
        // surface skips conversion, so builder stays null.
        StepAxis2Placement3D planePos = null;
        StepPlane plane = stepAdvancedFace.Plane as StepPlane;
        if (plane != null) {
            if (plane.Position != null) {
                planePos = plane.Position;
            }
        }
        BoundaryBuilder builder = null;
        if (planePos != null) {
            // Only the first bound is examined. An empty bound list, a first bound that is not an
            // edge loop, or a loop with fewer than three edges yields null.
            if (stepAdvancedFace.Bounds.Count <= 0 || stepAdvancedFace.Bounds[0] is not {
                    Bound: StepEdgeLoop bound
                } || bound.EdgeList.Count < 3) {
                yield return builder;
                yield break;
            }

            bool supported = true;
            bool allLines = true;
            // Edges whose element is not a StepEdgeCurve are skipped here and again below, so they
            // neither block conversion nor add segments. The first unsupported geometry ends the
            // loop and leaves builder null.
            foreach (StepOrientedEdge edge2 in bound.EdgeList) {
                if (edge2.EdgeElement is not StepEdgeCurve stepEdgeCurve) {
                    continue;
                }

                supported &= stepEdgeCurve.EdgeGeometry is StepLine || stepEdgeCurve.EdgeGeometry is StepCircle || stepEdgeCurve.EdgeGeometry is StepBSplineCurveWithKnots;
                // allLines stays true only if every checked edge curve is a StepLine. It is passed
                // to cngr before the edges are ordered.
                allLines &= stepEdgeCurve.EdgeGeometry is StepLine;
                if (!supported) {
                    break;
                }
            }
            if (supported) {
                cngr(allLines);
                bool reordered = fsix(bound.EdgeList, out List<StepOrientedEdge> orderedEdges, out HashSet<StepOrientedEdge> reversedEdges);
                // If fsix returns false, reversedEdges is never read, because reverse below tests
                // reordered first.
                if (!reordered) {
                    orderedEdges = bound.EdgeList;
                }
                builder ??= new BoundaryBuilder();

                List<CurveSegment> list;
                List<Point3> list2;
                foreach (StepOrientedEdge edge3 in orderedEdges) {
                    // An edge in reversedEdges running from A to B is passed to bdhs as (B, A).
                    // Circles and splines get the flag directly.
                    bool reverse = reordered && reversedEdges.Contains(edge3);
                    if (edge3.EdgeElement is not StepEdgeCurve stepEdgeCurve2) {
                        continue;
                    }

                    // The endpoints come from the edge's vertices, not from its curve, and each is
                    // passed through cngu with the options.
                    Point3 start = new Point3(stepEdgeCurve2.EdgeStart.Location.X, stepEdgeCurve2.EdgeStart.Location.Y, stepEdgeCurve2.EdgeStart.Location.Z);
                    cngu(start, options);
                    Point3 end = new Point3(stepEdgeCurve2.EdgeEnd.Location.X, stepEdgeCurve2.EdgeEnd.Location.Y, stepEdgeCurve2.EdgeEnd.Location.Z);
                    cngu(end, options);
                    if (stepEdgeCurve2.EdgeGeometry is StepLine) {
                        if (reverse) {
                            builder.bdhs(end, start);
                        } else {
                            builder.bdhs(start, end);
                        }
                    } else if (stepEdgeCurve2.EdgeGeometry is StepCircle stepCircle) {
                        Point3 center = new Point3(stepCircle.Position.Location.X, stepCircle.Position.Location.Y, stepCircle.Position.Location.Z);
                        cngu(center, options);
                        list = new ArcBuilder().chtl(start, end, center, stepCircle.Radius, reverse);
                        // If chtl returns null, this edge adds nothing to the builder.
                        if (list != null) {
                            foreach (CurveSegment item3 in list) {
                                builder.__n8927dc14c4ca6fb762fce4d3(item3);
                            }
                        }
                    } else if (stepEdgeCurve2.EdgeGeometry is StepBSplineCurveWithKnots stepBSplineCurveWithKnots) {
                        // The control points are converted and passed through cngu before bpna
                        // receives them, together with the knots, the multiplicities and the
                        // degree.
                        list2 = ToPoints(stepBSplineCurveWithKnots.ControlPointsList);
                        for (int i = 0; i < list2.Count; i++) {
                            cngu(list2[i], options);
                        }

                        builder.bdhr(new SplineBuilder().bpna(start, end, stepBSplineCurveWithKnots.ControlPointsList.Count * 3, stepBSplineCurveWithKnots.Degree, list2, stepBSplineCurveWithKnots.Knots, stepBSplineCurveWithKnots.KnotMultiplicities, reverse));
                    }
                }
                // bdhl(true) is called once, after every edge has been added.
                builder.bdhl(true);
            }
        }
        yield return builder;
    }
    /// <summary>
    /// Copies each point's coordinates into a new Point3, keeping their order. An empty input gives
    /// an empty list.
    /// </summary>
    private List<Point3> ToPoints(List<StepCartesianPoint> points) {
        List<Point3> result = new List<Point3>();
        foreach (StepCartesianPoint point in points) {
            result.Add(new Point3(point.X, point.Y, point.Z));
        }
        return result;
    }
    /// <summary>
    /// The comparison is strict, so a coordinate gap equal to the tolerance fails. For example,
    /// with tolerance 0.01, gaps of 0.005, 0.005 and 0.01 give false.
    /// </summary>
    private bool AreClose(StepCartesianPoint first, StepCartesianPoint second, double tolerance) {
        if (Math.Abs(first.X - second.X) < tolerance && Math.Abs(first.Y - second.Y) < tolerance) {
            return Math.Abs(first.Z - second.Z) < tolerance;
        }

        return false;
    }
}
