/*
 * Turns a COLLADA NURBS surface into polyline contours. It first checks the element, its control
 * vertices and a non-empty list from the BoneSet, registers the surface's sources, and requires U
 * and V knots, poles and weights among the control-vertex inputs. It parses these into grids and
 * arrays, samples one spline per U row, links the samples into contour segments, resolves them
 * against the BoneSet list and adds them to the container. Any failed check or empty parse returns
 * early and adds nothing.
 */
using System;
using System.Collections.Generic;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class ColladaNurbsConverter : PathSegmentWriter
{
    ///<summary>Converts a NURBS surface element into contour lines that are 
    ///added as path segments to the specified container </summary>
    internal override void ReadNode(ElementHolder span, ContainerElement lineTypes, ColladaGeometryBuilder layer, Collada collada)
    {
        if (collada == null || collada.Items == null || span == null || !(lineTypes is VisitableNode2))
            return;
        var nurb = span.Element() as NurbsSurface;
        if (nurb == null || nurb.ControlVertices == null)
            return;
        
        if (span is IContextProvider t)
            t.__n7df54840a9523ef7eda7deca();

        GetControllerOf(span);
        if (!(span is BoneSet boneSet) || boneSet.__nc504e8b6fead3ee8c038f1ea() == null || boneSet.__nc504e8b6fead3ee8c038f1ea().Count <= 0)
            return;

        // Sources are registered by id before the semantic map below is built from the
        // control-vertex inputs.
        if (nurb.Source != null)
        {
            foreach (var src in nurb.Source)
            {
                collada.ftiw(src.Id, src);
            }
        }

        var inputMap = ColladaSourceHelper.BuildSemanticMap(nurb.ControlVertices.Input, collada);
        if (!inputMap.ContainsKey(InputSemantic.KNOT_U.ToString()) || !inputMap.ContainsKey(InputSemantic.KNOT_V.ToString()) ||
            !inputMap.ContainsKey(InputSemantic.POLE.ToString()) || !inputMap.ContainsKey(InputSemantic.WEIGHT.ToString()))
            return;

        var knotU = inputMap[InputSemantic.KNOT_U.ToString()];
        var knotV = inputMap[InputSemantic.KNOT_V.ToString()];
        var position = inputMap[InputSemantic.POLE.ToString()];
        var weight = inputMap[InputSemantic.WEIGHT.ToString()];

        // The control-point count per direction is knots minus degree minus one. For example, 7 U
        // knots at degree 3 give 3 rows.
        var countU = knotU.Length - (int)nurb.DegreeU - 1;
        var countV = knotV.Length - (int)nurb.DegreeV - 1;
        // Poles and weights must pair one to one and fill the whole countU by countV grid. Each
        // pole needs at least x, y and z.
        if (position.Length != weight.Length || position.Length != countU * countV)
            return;
        foreach (var itr in position)
        {
            if (itr.Length < 3)
                return;
        }

        var pPoints = new double[countU][][];
        for (int i = 0; i < countU; i++)
        {
            pPoints[i] = new double[countV][];
            for (int j = 0; j < countV; j++)
            {
                // Poles are stored row by row. With countV = 4, row i = 1 and column j = 2 read
                // entry 6.
                var pole = position[i * countV + j];
                // The three components are formatted through a resource format string and parsed
                // back. Fewer than three parsed values abort the read.
                pPoints[i][j] = ColladaSourceReader.cstu(string.Format(ResourceStrings2.GetString(-923304730), pole[0], pole[1], pole[2]));
                if (pPoints[i][j].Length < 3)
                    return;
            }
        }

        var pKnotU = new float[knotU.Length];
        for (int i = 0; i < knotU.Length; i++)
        {
            var val = ColladaSourceReader.cstu(knotU[i][0]);
            if (val.Length == 0)
                return;
            pKnotU[i] = (float)val[0];
        }
        var pKnotV = new float[knotV.Length];
        for (int i = 0; i < knotV.Length; i++)
        {
            var val = ColladaSourceReader.cstu(knotV[i][0]);
            if (val.Length == 0)
                return;
            pKnotV[i] = (float)val[0];
        }
        var pWeights = new float[countU][];
        for (int i = 0; i < countU; i++)
        {
            pWeights[i] = new float[countV];
            for (int j = 0; j < countV; j++)
            {
                var val = ColladaSourceReader.cstu(weight[i * countV + j][0]);
                if (val.Length == 0)
                    return;
                pWeights[i][j] = (float)val[0];
            }
        }
        var lst = new List<IndexedItemSet>();
        for (int i = 0; i < countU; i++)
        {
            var lstLine = new List<ContourNode>();
            // Each U row is sampled as a curve along V, using the V degree, that row's poles and
            // weights, and the shared V knots. No curves are built along U.
            var bezier = ColladaHelper.SampleSpline(
                       (int)nurb.DegreeV,
                       pPoints[i],
                       pWeights[i],
                        pKnotV);

            for (int j = 1; j < bezier.Length; j++)
            {
                var point = new Point3D[] { new Point3D(bezier[j - 1]), new Point3D(bezier[j]) };
                var line = new ContourNode(point[0], true, point[1], true);

                // Each new segment is passed to SetPrevious on the segment added just before it,
                // which chains the row's segments in order.
                if (lstLine.Count > 0)
                    lstLine[lstLine.Count - 1].SetPrevious(line);
                lstLine.Add(line);
            }
            lst.Add(new IndexedItemSet(lstLine.ToArray()));
        }
        var arr = ColladaHelper.ResolveFaceEdges(lst.ToArray(), boneSet.__nc504e8b6fead3ee8c038f1ea());
        AddPathSegments(span, arr, lineTypes);
    }

    ///<summary>Reads no inputs for a NURBS surface </summary>
    ///<returns>Always false</returns>
    internal override bool TryReadInputs(ElementHolder aluDst, Collada _, out Vector3D2 facesVertexCounts, out Vector3D2 outIndices)
    {
        facesVertexCounts = null;
        outIndices = null;
        return false;
    }
}
