/*
 * Reads a collada edges element and turns each edge into a drawable point path. The element's
 * inputs are grouped by semantic. For each edge, the start vertex, end vertex, parameter and curve
 * reference are taken. The reference is matched by Sid against the curves of the model itself. The
 * matched curve's DrawEdge yields a new holder, and that holder's own reader evaluates the edge.
 * ReadNode adds the evaluated points to the page as colored, transformed shapes, and TryReadInputs
 * merges the evaluated bounds instead. Both methods repeat the same validation and edge selection,
 * so a change to one usually belongs in the other.
 */
using System.Collections.Generic;
using System.Linq;

using ZenviNor.FileFormats.Collada.FileParser.Elements;

using ZenviNor.Primitives;
using ZenviNor.FileFormats.Collada.FileParser;

/// <summary>
/// Reads collada edges and turns their curves into drawing shapes.
/// </summary>
internal sealed class EdgeCurveProcessor : ColladaReaderBase
{
	/// <summary>
    /// Reads the edges of a node into shapes.
    /// </summary>
    /// <param name="model">The element holder.</param>
    /// <param name="image">The page receiving the shapes.</param>
    /// <param name="presenter">The geometry builder.</param>
    /// <param name="collada">The base collada.</param>
    internal override void ReadNode(ElementHolder model, ContainerElement image, ColladaGeometryBuilder presenter, Collada collada)
    {
        // Only a VisitableNode2 page, such as the one built by ColladaGeometryBuilder.CreatePage,
        // receives shapes; any other container gets nothing.
        if (collada == null || collada.Items == null || model == null || !(image is VisitableNode2))
        {
            return;
        }
        Edges egs = model.Element() as Edges;
        if (egs == null)
        {
            return;
        }
        // Color stays null unless the model supplies a context; a null color means neither the
        // point sequence nor the group gets a color.
        ArgbColor3 color = null;
        IContextProvider provider = model as IContextProvider;
        if (provider != null)
        {
            color = provider.GetColor();
        }
        // Transform may be null, in which case the evaluated points are drawn as they are.
        Matrix4 transform = GetControllerOf(model);
        // The map is keyed by input semantic name. In each value the outer index is the edge, and
        // only the first entry of the middle level is read below.
        Dictionary<string, string[][][]> coordinatesScr = ColladaSourceHelper.BuildPrimitiveMap(egs.Count, egs.Input, string.Empty, egs.Primitives, collada);

        InputSemantic valueType = InputSemantic.CURVE;
        // All four inputs are required: curve, vertex, the second vertex key built from VERTEX and
        // index 1, and param; lacking any of them, nothing is drawn.
        if (!coordinatesScr.ContainsKey(valueType.ToString())
            || !coordinatesScr.ContainsKey(InputSemantic.VERTEX.ToString())
            || !coordinatesScr.ContainsKey(string.Format(ResourceStrings2.GetString(-923324538), InputSemantic.VERTEX.ToString(), 1))
            || !coordinatesScr.ContainsKey(InputSemantic.PARAM.ToString()))
        {
            return;
        }
        string[][][] curveInputArucoMarker = coordinatesScr[InputSemantic.CURVE.ToString()];
        string[][][] startInputArucoMarker = coordinatesScr[InputSemantic.VERTEX.ToString()];
        string[][][] endInputArucoMarker = coordinatesScr[string.Format(ResourceStrings2.GetString(-923324538), InputSemantic.VERTEX.ToString(), 1)];
        string[][][] paramScr = coordinatesScr[InputSemantic.PARAM.ToString()];
        // Every input must hold exactly one entry per edge, or indexing by i below could run past
        // an array, so a mismatch skips the whole element.
        if (startInputArucoMarker.Length != (long)egs.Count
            || endInputArucoMarker.Length != (long)egs.Count
            || paramScr.Length != (long)egs.Count
            || curveInputArucoMarker.Length != (long)egs.Count)
        {
            return;
        }

        // The depth tracker selects edges: with no tracker, or with depth -1, every edge is read;
        // otherwise only the edge whose index equals the depth, e.g. depth 2 with five edges draws
        // only edge 2.
        IDepthTracker bot = model as IDepthTracker;

        for (ulong i = 0; i < (ulong)egs.Count; i++)
        {
            if (bot != null && bot.GetDepth() != -1 && bot.GetDepth() != (int)i)
            {
                continue;
            }

            string[][] vertexData = startInputArucoMarker[i];
            string[][] verteData = endInputArucoMarker[i];
            string[][] curveData = curveInputArucoMarker[i];
            string[][] paramData = paramScr[i];

            // Edges with an empty input are skipped rather than ending the loop.
            if (vertexData.Length < 1 || verteData.Length < 1 || paramData.Length < 1 || curveData.Length < 1)
            {
                continue;
            }

            string[] startData = vertexData[0];
            string[] endData = verteData[0];
            string[] paData = paramData[0];
            string[] curveRefs = curveData[0];

            // The start and end vertices need at least three values each; the param and the curve
            // reference need at least one.
            if (startData.Length < 3 || endData.Length < 3 || paData.Length < 1 || curveRefs.Length < 1)
            {
                continue;
            }

            // Orientation defaults to FORWARD unless the model provides one; it is passed both to
            // DrawEdge and to the axis mapping.
            OrientationTypes orientation = OrientationTypes.FORWARD;
            if (model is IOrientationSource mth)
            {
                orientation = mth.GetOrientation();
            }
            if (string.IsNullOrEmpty(curveRefs[0]))
            {
                continue;
            }

            // Curves are looked up on the model itself; if the model is not a CurveSet or has no
            // curves, every edge is skipped.
            CurveSet parameterizedModel = model as CurveSet;
            if (parameterizedModel == null || parameterizedModel.GetCurves() == null)
            {
                continue;
            }
            Curve refCurve = null;
            // The first curve whose Sid equals the reference, compared with invariant culture, is
            // used; an unmatched reference skips the edge.
            foreach (Curve ScrCurve in parameterizedModel.GetCurves().Curve)
            {
                if (curveRefs[0].Equals(ScrCurve.Sid, System.StringComparison.InvariantCulture))
                {
                    refCurve = ScrCurve;
                    break;
                }
            }

            if (refCurve != null)
            {
                // No transform is passed here; the transform is applied to the evaluated points
                // further down.
                ElementHolder edgeModel = refCurve.DrawEdge(startData, endData, paData, orientation);

                if (edgeModel != null)
                {
                    ColladaReaderBase evaluator = edgeModel.CreateHandler();
                    if (evaluator != null)
                    {
                        // The evaluator writes into a temporary path. Only its first child is
                        // used, and it must be a point sequence with at least two points.
                        PathGeometry3 pointList = new PathGeometry3();
                        evaluator.ReadNode(edgeModel, pointList, presenter, collada);

                        if (pointList.ChildCount() != 0)
                        {
                            PointSequence3 pointSequence = pointList[0] as PointSequence3;

                            if (pointSequence != null && pointSequence.GetPoints() != null && pointSequence.GetPoints().Count >= 2)
                            {
                                // Points are drawn only when the model can map axes; otherwise a
                                // valid sequence is dropped.
                                IAxisMapper primitive = model as IAxisMapper;
                                if (primitive != null)
                                {
                                    primitive.Apply(pointSequence, orientation);

                                    Vector3D2[] pointArray = pointSequence.GetPoints().ToArray();

                                    if (transform != null)
                                    {
                                        // Each point is transformed through a Point3D copy and
                                        // written back into the array.
                                        for (int j = 0; j < pointArray.Length; j++)
                                        {
                                            Point3D point = new Point3D(pointArray[j]);
                                            point.Transform(transform);
                                            pointArray[j] = new Vector3D2(point.X, point.Y, point.Z);
                                        }
                                    }
                                    // The sequence is rebuilt from the transformed array, carrying
                                    // the color when there is one.
                                    if (color == null)
                                    {
                                        pointSequence = new PointSequence3(pointArray);
                                    }
                                    else
                                    {
                                        pointSequence = new PointSequence3(pointArray, color);
                                    }

                                    // Each edge becomes its own group holding a path with one
                                    // sequence. When there is a color, the group's pen uses it
                                    // with width 0f.
                                    ShapeGroup group = new ShapeGroup();
                                    if (color != null)
                                    {
                                        group.SetPenSettings(new PenSettings(color, 0f));
                                    }
                                    PathGeometry3 points = new PathGeometry3();
                                    group.AddChild(points);
                                    points.AddChild(pointSequence);
                                    image.AddChild(group);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Get the model bounds.
    /// </summary>
    /// <param name="model">The element holder.</param>
    /// <param name="collada">The base collada.</param>
    /// <param name="startCoordintate">The start coordinate.</param>
    /// <param name="endCoordinate">The end coordinate.</param>
    /// <returns>The model bounds.</returns>
    internal override bool TryReadInputs(ElementHolder model, Collada collada, out Vector3D2 startCoordintate, out Vector3D2 endCoordinate)
    {
        // Both outputs stay null until some edge yields bounds, so the result is true only if at
        // least one edge was evaluated.
        startCoordintate = null;
        endCoordinate = null;

        if (collada == null || collada.Items == null || model == null)
        {
            return false;
        }

        Edges egs = model.Element() as Edges;

        if (egs == null)
        {
            return false;
        }

        // Same inputs and checks as ReadNode, but no color is needed for bounds.
        Matrix4 transform = GetControllerOf(model);
        Dictionary<string, string[][][]> coordinatesScr = ColladaSourceHelper.BuildPrimitiveMap(egs.Count, egs.Input, string.Empty, egs.Primitives, collada);
        InputSemantic valueType = InputSemantic.CURVE;
        if (!coordinatesScr.ContainsKey(valueType.ToString())
            || !coordinatesScr.ContainsKey(InputSemantic.VERTEX.ToString())
            || !coordinatesScr.ContainsKey(string.Format(ResourceStrings2.GetString(-923324538), InputSemantic.VERTEX.ToString(), 1))
            || !coordinatesScr.ContainsKey(InputSemantic.PARAM.ToString()))
        {
            return false;
        }
        string[][][] curveInputArucoMarker = coordinatesScr[InputSemantic.CURVE.ToString()];
        string[][][] startInputArucoMarker = coordinatesScr[InputSemantic.VERTEX.ToString()];
        string[][][] endInputArucoMarker = coordinatesScr[string.Format(ResourceStrings2.GetString(-923324538), InputSemantic.VERTEX.ToString(), 1)];
        string[][][] paramScr = coordinatesScr[InputSemantic.PARAM.ToString()];
        if (startInputArucoMarker.Length != (long)egs.Count
            || endInputArucoMarker.Length != (long)egs.Count
            || paramScr.Length != (long)egs.Count
            || curveInputArucoMarker.Length != (long)egs.Count)
        {
            return false;
        }

        IDepthTracker bot = model as IDepthTracker;

        for (ulong i = 0; i < (ulong)egs.Count; i++)
        {
            if (bot != null && bot.GetDepth() != -1 && bot.GetDepth() != (int)i)
            {
                continue;
            }

            string[][] vertexData = startInputArucoMarker[i];
            string[][] verteData = endInputArucoMarker[i];
            string[][] curveData = curveInputArucoMarker[i];
            string[][] paramData = paramScr[i];

            if (vertexData.Length < 1 || verteData.Length < 1 || paramData.Length < 1 || curveData.Length < 1)
            {
                continue;
            }

            string[] startData = vertexData[0];
            string[] endData = verteData[0];
            string[] paData = paramData[0];
            string[] curveRefs = curveData[0];

            if (startData.Length < 3 || endData.Length < 3 || paData.Length < 1 || curveRefs.Length < 1)
            {
                continue;
            }

            OrientationTypes orientation = OrientationTypes.FORWARD;
            if (model is IOrientationSource mth)
            {
                orientation = mth.GetOrientation();
            }

            if (string.IsNullOrEmpty(curveRefs[0]))
            {
                continue;
            }

            CurveSet parameterizedModel = model as CurveSet;
            if (parameterizedModel == null || parameterizedModel.GetCurves() == null)
            {
                continue;
            }

            Curve refCurve = null;
            foreach (Curve ScrCurve in parameterizedModel.GetCurves().Curve)
            {
                if (curveRefs[0].Equals(ScrCurve.Sid, System.StringComparison.InvariantCulture))
                {
                    refCurve = ScrCurve;
                    break;
                }
            }

            if (refCurve != null)
            {
                // Unlike ReadNode, the transform is handed to DrawEdge here instead of being
                // applied to points afterwards.
                ElementHolder edgeModel = refCurve.DrawEdge(startData, endData, paData, orientation, transform);

                if (edgeModel != null)
                {
                    ColladaReaderBase evaluator = edgeModel.CreateHandler();
                    if (evaluator != null && evaluator.TryReadInputs(edgeModel, collada, out var rStartCoordintate, out var rEndCoordinate))
                    {
                        // The first edge's bounds are taken as they are. Each later edge sends the
                        // two stored corners and its two new corners to ComputeBounds, whose min
                        // and max become the new corners.
                        if (startCoordintate == null && endCoordinate == null)
                        {
                            startCoordintate = rStartCoordintate;
                            endCoordinate = rEndCoordinate;
                        }
                        else
                        {
                            ColladaHelper.ComputeBounds(new[] { new Point3D(startCoordintate), new Point3D(endCoordinate), new Point3D(rStartCoordintate), new Point3D(rEndCoordinate) }, out var min, out var max);
                            startCoordintate = new Vector3D2(min.X, min.Y, min.Z);
                            endCoordinate = new Vector3D2(max.X, max.Y, max.Z);
                        }
                    }
                }
            }
        }

        // False when no edge passed every check, even if the element itself was valid.
        return startCoordintate != null && endCoordinate != null;
    }
}
