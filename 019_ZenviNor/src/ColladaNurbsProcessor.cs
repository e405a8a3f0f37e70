/*
 * Turns a COLLADA NURBS element into a sampled 3D polyline and computes that polyline's bounding
 * box. ReadNode and TryReadInputs run the same chain of checks. They resolve the node matrix,
 * check the element's string-list properties and register the NURBS sources on the document. They
 * then build a semantic map of the control-vertex inputs, parse poles, knots and weights, and
 * sample the spline through ColladaHelper.SampleSpline. Any failed check ends the method with no
 * output: an early return in ReadNode and a false result in TryReadInputs. ReadNode may reverse
 * the samples, transforms them and adds them to the container; TryReadInputs transforms them and
 * reduces them to min and max corners.
 */
using System;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class ColladaNurbsProcessor : ColladaReaderBase
{
    internal override void ReadNode(ElementHolder element, ContainerElement container, ColladaGeometryBuilder builder, Collada doc)
    {
        // Output is only appended to PathGeometry3 containers; for any other container, or a null
        // doc, doc.Items or element, nothing is added.
        if (doc == null || doc.Items == null || element == null || !(container is PathGeometry3))
        {
            return;
        }

        var line = element as IStringListProperties;
        var orientationSource = element as IOrientationSource;
        var nurbs = element.Element() as Nurbs;

        // The matrix starts from GetControllerOf and, when the element is also an
        // IColladaTransform, is combined with the node transform by BuildNodeMatrix; it is applied
        // to the samples only at the end, and a null matrix leaves them in local coordinates.
        Matrix4 matrix = GetControllerOf(element);
        var transform = element as IColladaTransform;
        if (transform != null)
        {
            matrix = ColladaHelper.BuildNodeMatrix(transform, matrix);
        }

        if (line == null || line.GetAliases() == null || line.GetFamilyNames() == null || line.GetFallbackNames() == null || nurbs == null || nurbs.ControlVertices == null)
        {
            return;
        }

        // Indexing below reads three entries from GetFamilyNames and GetAliases, so shorter lists
        // end the call before any array access can go out of range.
        if (line.GetFamilyNames().Length < 3 || line.GetAliases().Length < 3 || line.GetFallbackNames().Length < 2)
        {
            return;
        }

        // Each triple is joined with spaces and parsed as one string, so an entry holding several
        // numbers or none changes the parsed length; the length check that follows catches lists
        // that yield too few values.
        double[] rootlinearray = ColladaSourceReader.GetDoubleValues(string.Format("{0} {1} {2}", line.GetFamilyNames()[0], line.GetFamilyNames()[1], line.GetFamilyNames()[2]));
        double[] orientlinearray = ColladaSourceReader.GetDoubleValues(string.Format("{0} {1} {2}", line.GetAliases()[0], line.GetAliases()[1], line.GetAliases()[2]));
        double[] pointsarray1 = ColladaSourceReader.GetDoubleValues(string.Format("{0} {1}", line.GetAliases()[0], line.GetAliases()[1]));

        if (rootlinearray.Length < 3 || orientlinearray.Length < 3 || pointsarray1.Length < 2)
        {
            return;
        }

        // Since double.Epsilon is the smallest positive double, each test only passes when the two
        // coordinates are exactly equal, so only a root point identical to the orient point on all
        // three axes stops the read.
        if (Math.Abs(rootlinearray[0] - orientlinearray[0]) < double.Epsilon &&
            Math.Abs(rootlinearray[1] - orientlinearray[1]) < double.Epsilon &&
            Math.Abs(rootlinearray[2] - orientlinearray[2]) < double.Epsilon)
        {
            return;
        }

        // Sources are registered on doc by Id before BuildSemanticMap runs with the same doc.
        if (nurbs.Source != null)
        {
            foreach (var item in nurbs.Source)
            {
                doc.SetActiveElement(item.Id, item);
            }
        }

        var inputTypeKeyValuePairs = ColladaSourceHelper.BuildSemanticMap(nurbs.ControlVertices.Input, doc);
        // All three semantics are required; a curve missing any of KNOT, POLE or WEIGHT produces
        // nothing.
        if (!inputTypeKeyValuePairs.ContainsKey(InputSemantic.KNOT.ToString()) || !inputTypeKeyValuePairs.ContainsKey(InputSemantic.POLE.ToString()) || !inputTypeKeyValuePairs.ContainsKey(InputSemantic.WEIGHT.ToString()))
        {
            return;
        }

        var knotsarraysegments = inputTypeKeyValuePairs[InputSemantic.KNOT.ToString()];
        var polesarraysegments = inputTypeKeyValuePairs[InputSemantic.POLE.ToString()];
        var weightsarraysegments = inputTypeKeyValuePairs[InputSemantic.WEIGHT.ToString()];

        // Keeps the NURBS count rule of one weight per pole and poles + degree + 1 knots. For
        // example, a degree-3 curve with 4 poles needs 4 weights and 8 knots; 7 or 9 knots ends
        // the read.
        if (polesarraysegments.Length != weightsarraysegments.Length || knotsarraysegments.Length != (polesarraysegments.Length + (int)nurbs.Degree + 1))
        {
            return;
        }

        // Every pole segment must hold at least three strings, checked up front so the x, y, z
        // indexing below cannot go out of range.
        foreach (var pt in polesarraysegments)
        {
            if (pt.Length < 3)
            {
                return;
            }
        }

        double[][] ctrlpts = new double[polesarraysegments.Length][];
        for (int i = 0; i < polesarraysegments.Length; i++)
        {
            // Only the first three strings of a pole are used; any further entries are ignored.
            ctrlpts[i] = ColladaSourceReader.GetDoubleValues(string.Format("{0} {1} {2}", polesarraysegments[i][0], polesarraysegments[i][1], polesarraysegments[i][2]));
            if ((ctrlpts[i]).Length < 3)
            {
                return;
            }
        }

        // Knots and weights take the first parsed number of the first string in each segment and
        // are narrowed to float before sampling, so values beyond float precision are rounded.
        float[] knots = new float[knotsarraysegments.Length];
        for (int i = 0; i < knotsarraysegments.Length; i++)
        {
            double[] knotvalues = ColladaSourceReader.GetDoubleValues(knotsarraysegments[i][0]);
            if (knotvalues.Length == 0)
            {
                return;
            }

            knots[i] = (float)knotvalues[0];
        }

        float[] weights = new float[weightsarraysegments.Length];
        for (int i = 0; i < weightsarraysegments.Length; i++)
        {
            double[] weightvalues = ColladaSourceReader.GetDoubleValues(weightsarraysegments[i][0]);
            if (weightvalues.Length == 0)
            {
                return;
            }

            weights[i] = (float)weightvalues[0];
        }

        // SampleSpline receives degree, control points, weights and knots; its result is the
        // polyline that is reordered and transformed in place below.
        Vector3D2[] path = ColladaHelper.SampleSpline((int)nurbs.Degree, ctrlpts, weights, knots);

        var orientation = ZenviNor.FileFormats.Collada.FileParser.OrientationTypes.FORWARD;
        if (orientationSource != null)
        {
            orientation = orientationSource.GetOrientation();
        }

        // Any orientation other than FORWARD reverses the samples by swapping from both ends
        // toward the middle; with 5 samples, 0 swaps with 4, 1 with 3, and 2 stays put.
        if (orientation != ZenviNor.FileFormats.Collada.FileParser.OrientationTypes.FORWARD)
        {
            for (int i = 0; i < path.Length / 2; i++)
            {
                Vector3D2 temp = path[i];
                path[i] = path[path.Length - 1 - i];
                path[path.Length - 1 - i] = temp;
            }
        }

        if (matrix != null)
        {
            for (int i = 0; i < path.Length; i++)
            {
                // Each sample goes through Point3D to apply the matrix and is then copied back as
                // a new Vector3D2 in the same slot.
                Point3D point = new Point3D(path[i]);
                point.Transform(matrix);
                path[i] = new Vector3D2(point.X, point.Y, point.Z);
            }
        }

        container.AddChild(new PointSequence3(path));
    }

    /// <summary>
    /// Mirrors ReadNode's checks and sampling but needs no container; min and max stay null
    /// whenever it returns false.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder element, Collada doc, out Vector3D2 min, out Vector3D2 max)
    {
        min = null;
        max = null;
        if (doc == null || doc.Items == null || element == null)
        {
            return false;
        }

        var line = element as IStringListProperties;
        var nurbs = element.Element() as Nurbs;

        Matrix4 matrix = GetControllerOf(element);
        var transform = element as IColladaTransform;
        if (transform != null)
        {
            matrix = ColladaHelper.BuildNodeMatrix(transform, matrix);
        }

        if (line == null || line.GetAliases() == null || line.GetFamilyNames() == null || line.GetFallbackNames() == null || nurbs == null || nurbs.ControlVertices == null)
        {
            return false;
        }

        if (line.GetFamilyNames().Length < 3 || line.GetAliases().Length < 3 || line.GetFallbackNames().Length < 2)
        {
            return false;
        }

        double[] rootlinearray = ColladaSourceReader.GetDoubleValues(string.Format("{0} {1} {2}", line.GetFamilyNames()[0], line.GetFamilyNames()[1], line.GetFamilyNames()[2]));
        double[] orientlinearray = ColladaSourceReader.GetDoubleValues(string.Format("{0} {1} {2}", line.GetAliases()[0], line.GetAliases()[1], line.GetAliases()[2]));
        double[] pointsarray1 = ColladaSourceReader.GetDoubleValues(string.Format("{0} {1}", line.GetAliases()[0], line.GetAliases()[1]));
        if (rootlinearray.Length < 3 || orientlinearray.Length < 3 || pointsarray1.Length < 2)
        {
            return false;
        }

        if (Math.Abs(rootlinearray[0] - orientlinearray[0]) < double.Epsilon &&
            Math.Abs(rootlinearray[1] - orientlinearray[1]) < double.Epsilon &&
            Math.Abs(rootlinearray[2] - orientlinearray[2]) < double.Epsilon)
        {
            return false;
        }

        if (nurbs.Source != null)
        {
            foreach (var item in nurbs.Source)
            {
                doc.SetActiveElement(item.Id, item);
            }
        }

        var inputTypeKeyValuePairs = ColladaSourceHelper.BuildSemanticMap(nurbs.ControlVertices.Input, doc);
        if (!inputTypeKeyValuePairs.ContainsKey(InputSemantic.KNOT.ToString()) || !inputTypeKeyValuePairs.ContainsKey(InputSemantic.POLE.ToString()) || !inputTypeKeyValuePairs.ContainsKey(InputSemantic.WEIGHT.ToString()))
        {
            return false;
        }

        var knotsarraysegments = inputTypeKeyValuePairs[InputSemantic.KNOT.ToString()];
        var polesarraysegments = inputTypeKeyValuePairs[InputSemantic.POLE.ToString()];
        var weightsarraysegments = inputTypeKeyValuePairs[InputSemantic.WEIGHT.ToString()];

        if (polesarraysegments.Length != weightsarraysegments.Length || knotsarraysegments.Length != (polesarraysegments.Length + (int)nurbs.Degree + 1))
        {
            return false;
        }

        foreach (var pt in polesarraysegments)
        {
            if (pt.Length < 3)
            {
                return false;
            }
        }

        double[][] ctrlpts = new double[polesarraysegments.Length][];
        for (int i = 0; i < polesarraysegments.Length; i++)
        {
            ctrlpts[i] = ColladaSourceReader.GetDoubleValues(string.Format("{0} {1} {2}", polesarraysegments[i][0], polesarraysegments[i][1], polesarraysegments[i][2]));
            if ((ctrlpts[i]).Length < 3)
            {
                return false;
            }
        }

        float[] knots = new float[knotsarraysegments.Length];
        for (int i = 0; i < knotsarraysegments.Length; i++)
        {
            double[] knotvalues = ColladaSourceReader.GetDoubleValues(knotsarraysegments[i][0]);
            if (knotvalues.Length == 0)
            {
                return false;
            }

            knots[i] = (float)knotvalues[0];
        }

        float[] weights = new float[weightsarraysegments.Length];
        for (int i = 0; i < weightsarraysegments.Length; i++)
        {
            double[] weightvalues = ColladaSourceReader.GetDoubleValues(weightsarraysegments[i][0]);
            if (weightvalues.Length == 0)
            {
                return false;
            }

            weights[i] = (float)weightvalues[0];
        }

        // Sample order does not change the bounds, so the orientation reversal done in ReadNode is
        // not needed here.
        Vector3D2[] controlpoints = ColladaHelper.SampleSpline((int)nurbs.Degree, ctrlpts, weights, knots);
        Point3D[] path = new Point3D[controlpoints.Length];
        for (int i = 0; i < controlpoints.Length; i++)
        {
            path[i] = new Point3D(controlpoints[i]);
        }

        if (matrix != null)
        {
            for (int i = 0; i < path.Length; i++)
            {
                path[i].Transform(matrix);
            }
        }

        // A null corner from ComputeBounds yields false rather than a box.
        ColladaHelper.ComputeBounds(path, out Point3D minBox, out Point3D maxBox);

        if (minBox == null || maxBox == null)
        {
            return false;
        }

        min = new Vector3D2(minBox.X, minBox.Y, minBox.Z);
        max = new Vector3D2(maxBox.X, maxBox.Y, maxBox.Z);

        return true;
    }
}
