/*
 * Feeds Collada Wires elements into a geometry builder by walking each face's vertices, resolving
 * each vertex to a cached section through a reference, an index and an orientation, and handing
 * the bound result to that result's own handler. ReadNode reads the resolved elements into the
 * given container and builder; TryReadInputs walks the same data in the same way but merges the
 * bounds each handler reports into one min and max. Malformed or unresolvable entries are skipped
 * silently, and missing inputs end the walk early.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

internal sealed class WireProcessor : ColladaReaderBase
{
    /// <summary>
    /// Requires a non-null collada with items, a non-null element and a VisitableNode2 container;
    /// otherwise nothing is read.
    /// </summary>
    internal override void ReadNode(ElementHolder element, ContainerElement container, ColladaGeometryBuilder builder, Collada collada)
    {
        if (collada == null || collada.Items == null || element == null || !(container is VisitableNode2))
        {
            return;
        }

        Wires wires = element.Element() as Wires;

        IDepthTracker depthTracker = element as IDepthTracker;
        IAxisMapper axisMapper = element as IAxisMapper;
        IContextProvider contextProvider = element as IContextProvider;

        // The element must wrap Wires and provide an axis mapping; the depth and context
        // interfaces are optional.
        if (wires == null || axisMapper == null || axisMapper.GetMapping() == null)
        {
            return;
        }

        // Built from the wire count, inputs, edge counts and raw primitives, with sources resolved
        // through collada.
        Dictionary<string, string[][][]> collFaceCoordinates = ColladaSourceHelper.BuildPrimitiveMap(wires.Count, wires.Input, wires.EdgesCount, wires.Primitives, collada);
        // Entries are indexed by face, then vertex, then string values; both the POSITION and
        // ORIENTATION sets are required.
        if (!collFaceCoordinates.ContainsKey(InputSemantic.POSITION.ToString()) || !collFaceCoordinates.ContainsKey(InputSemantic.ORIENTATION.ToString()))
        {
            return;
        }

        string[][][] faceCoordinates = collFaceCoordinates[InputSemantic.POSITION.ToString()];
        string[][][] faceOrientation = collFaceCoordinates[InputSemantic.ORIENTATION.ToString()];
        // Declared vertex count per face, parsed from EdgesCount.
        int[] vertexCount = ColladaSourceReader.ParseCounts(wires.EdgesCount);

        // All three arrays must have exactly wires.Count faces, compared after casting Count to
        // long.
        if (faceCoordinates.Length != (long)wires.Count || faceOrientation.Length != (long)wires.Count || vertexCount.Length != (long)wires.Count)
        {
            return;
        }

        for (ulong faceId = 0; faceId < wires.Count; faceId++)
        {
            // A depth of -1, or no depth tracker, reads every face; any other depth reads only the
            // face with that index, e.g. depth 2 of 5 faces reads face 2 alone.
            if (depthTracker != null && depthTracker.GetDepth() != -1 && depthTracker.GetDepth() != (int)faceId)
            {
                continue;
            }

            string[][] coord = faceCoordinates[faceId];
            string[][] orientation = faceOrientation[faceId];

            int count = vertexCount[faceId];
            // A face whose position or orientation entry count differs from its declared count is
            // skipped whole.
            if (coord.Length != count || orientation.Length != count)
            {
                continue;
            }

            for (int ind = 0; ind < count; ind++)
            {
                string[] _coordDataSet = coord[ind];
                string[] orientationSet = orientation[ind];

                // Each vertex needs two position strings, a section reference and an index, and at
                // least one orientation string.
                if (_coordDataSet.Length <= 1 || orientationSet.Length == 0)
                {
                    continue;
                }
                // Only exact OrientationTypes member names pass, so the Parse below cannot fail.
                if (!Enum.IsDefined(typeof(OrientationTypes), orientationSet[0]))
                {
                    continue;
                }

                OrientationTypes orientationType = (OrientationTypes)Enum.Parse(typeof(OrientationTypes), orientationSet[0]);
                // A non-integer section index skips the vertex.
                if (int.TryParse(_coordDataSet[1], out int sectIndex))
                {
                    if (!string.IsNullOrEmpty(_coordDataSet[0]) && _coordDataSet[0].StartsWith(ResourceStrings2.GetString(-923331296)))
                    {
                        // Leading '#' characters are trimmed to form the cache key, e.g. "#s1"
                        // becomes "s1".
                        string sectionId = _coordDataSet[0].TrimStart('#');

                        if (collada.CacheContains(sectionId))
                        {
                            // An id present in the cache may still map to null, which is checked
                            // next.
                            ColladaElement section = collada.CacheGetElement(sectionId);
                            if (section != null)
                            {
                                // Color stays null when the element offers no context provider.
                                ArgbColor3 color = null;
                                if (contextProvider != null)
                                {
                                    color = contextProvider.GetColor();
                                }
                                // The section is bound with the controller, color, curves, axis
                                // mapping, section index and orientation; the resulting holder
                                // chooses its own handler, which reads into the same container,
                                // builder and collada.
                                ElementHolder prims = section.BindTargetCurveIndex(GetControllerOf(element), color, GetCurves(element), axisMapper.GetMapping(), sectIndex, orientationType);
                                if (prims != null)
                                {
                                    // A null handler leaves this section ignored.
                                    ColladaReaderBase genVert = prims.CreateHandler();
                                    if (genVert != null)
                                    {
                                        genVert.ReadNode(prims, container, builder, collada);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks the data exactly as ReadNode does but, instead of reading, asks each bound handler for
    /// its bounds; min and max stay null on any early exit, which returns false.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder element, Collada collada, out Vector3D2 min, out Vector3D2 max)
    {
        min = null;
        max = null;

        if (collada == null || collada.Items == null || element == null)
        {
            return false;
        }

        Wires wires = element.Element() as Wires;

        IDepthTracker depthTracker = element as IDepthTracker;
        IAxisMapper axisMapper = element as IAxisMapper;
        IContextProvider contextProvider = element as IContextProvider;

        if (wires == null || axisMapper == null || axisMapper.GetMapping() == null)
        {
            return false;
        }

        Dictionary<string, string[][][]> collFaceCoordinates = ColladaSourceHelper.BuildPrimitiveMap(wires.Count, wires.Input, wires.EdgesCount, wires.Primitives, collada);
        if (!collFaceCoordinates.ContainsKey(InputSemantic.POSITION.ToString()) || !collFaceCoordinates.ContainsKey(InputSemantic.ORIENTATION.ToString()))
        {
            return false;
        }

        string[][][] faceCoordinates = collFaceCoordinates[InputSemantic.POSITION.ToString()];
        string[][][] faceOrientation = collFaceCoordinates[InputSemantic.ORIENTATION.ToString()];
        int[] vertexCount = ColladaSourceReader.ParseCounts(wires.EdgesCount);

        if (faceCoordinates.Length != (long)wires.Count || faceOrientation.Length != (long)wires.Count || vertexCount.Length != (long)wires.Count)
        {
            return false;
        }

        for (ulong faceId = 0; faceId < wires.Count; faceId++)
        {
            if (depthTracker != null && depthTracker.GetDepth() != -1 && depthTracker.GetDepth() != (int)faceId)
            {
                continue;
            }

            string[][] coord = faceCoordinates[faceId];
            string[][] orientation = faceOrientation[faceId];

            int count = vertexCount[faceId];
            if (coord.Length != count || orientation.Length != count)
            {
                continue;
            }

            for (int ind = 0; ind < count; ind++)
            {
                string[] _coordDataSet = coord[ind];
                string[] orientationSet = orientation[ind];

                if (_coordDataSet.Length <= 1 || orientationSet.Length == 0)
                {
                    continue;
                }
                if (!Enum.IsDefined(typeof(OrientationTypes), orientationSet[0]))
                {
                    continue;
                }

                OrientationTypes orientationType = (OrientationTypes)Enum.Parse(typeof(OrientationTypes), orientationSet[0]);
                if (int.TryParse(_coordDataSet[1], out int sectIndex))
                {
                    if (!string.IsNullOrEmpty(_coordDataSet[0]) && _coordDataSet[0].StartsWith(ResourceStrings2.GetString(-923331296)))
                    {
                        string sectionId = _coordDataSet[0].TrimStart('#');

                        if (collada.CacheContains(sectionId))
                        {
                            ColladaElement section = collada.CacheGetElement(sectionId);
                            if (section != null)
                            {
                                ArgbColor3 color = null;
                                if (contextProvider != null)
                                {
                                    color = contextProvider.GetColor();
                                }
                                ElementHolder prims = section.BindTargetCurveIndex(GetControllerOf(element), color, GetCurves(element), axisMapper.GetMapping(), sectIndex, orientationType);
                                if (prims != null)
                                {
                                    ColladaReaderBase genVert = prims.CreateHandler();
                                    // Handlers that cannot report bounds are ignored rather than
                                    // failing the whole walk.
                                    if (genVert != null && genVert.TryReadInputs(prims, collada, out Vector3D2 genFrom, out Vector3D2 genTo))
                                    {
                                        // The first reported box is taken as is.
                                        if (min == null && max == null)
                                        {
                                            //assigning min vertex and max vertex
                                            min = genFrom;
                                            max = genTo;
                                        }
                                        else
                                        {
                                            //comparing and caching max and min values
                                            ColladaHelper.ComputeBounds(new Point3D[]
                                            {
                                                new Point3D(min), new Point3D(max), new Point3D(genFrom), new Point3D(genTo)
                                            }, out Point3D minPoint, out Point3D maxPoint);

                                            // Later boxes are merged by passing the four corner
                                            // points of both boxes to ComputeBounds and converting
                                            // its result back.
                                            min = new Vector3D2(minPoint.X, minPoint.Y, minPoint.Z);
                                            max = new Vector3D2(maxPoint.X, maxPoint.Y, maxPoint.Z);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // True only when at least one section reported bounds.
        return min != null && max != null;
    }
}
