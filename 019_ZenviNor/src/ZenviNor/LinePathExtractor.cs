using System;
using System.Collections.Generic;
using ZenviNor.FileFormats;

namespace ZenviNor
{
    /// <summary>
    /// Builds an open 3D path from related line segments. Each segment's start and end coordinates
    /// are read for the given ObserverPoint, and a vertex equal to the previous one is dropped, so
    /// chained segments share one vertex: A→B followed by B→C yields A, B, C. Only the previous
    /// vertex is compared, so a point that repeats further back is kept.
    /// </summary>
    internal sealed class LinePathExtractor : EdgeBoundaryBuilder
    {
        internal override NodeBase5 Evaluate(IRelatedItems cadCircleObject, BuildContext exportSettings, ZenviNor.FileFormats.ObserverPoint pot)
        {
            List<Vector3D2> vertexList = new List<Vector3D2>();
            foreach (LineSegment4 cadTriangleFace in cadCircleObject.GetRelated())
            {
                double x1 = cadTriangleFace.GetStart().__n87d6afb5f068643ac4ce3c9c(pot);
                double x2 = cadTriangleFace.GetEnd().__n87d6afb5f068643ac4ce3c9c(pot);
                double y1 = cadTriangleFace.GetStart().__na39d0f7b356bd099a3d3bbad(pot);
                double y2 = cadTriangleFace.GetEnd().__na39d0f7b356bd099a3d3bbad(pot);
                double z1 = cadTriangleFace.GetStart().dxlz(pot);
                double z2 = cadTriangleFace.GetEnd().dxlz(pot);
                AddDistinctVertex(vertexList, new Vector3D2(x1, y1, z1));
                AddDistinctVertex(vertexList, new Vector3D2(x2, y2, z2));
            }
            return PathGeometry3.FromPointsAndClosed(vertexList.ToArray(), false);
        }

        /// <summary>
        /// Adds the vertex unless it equals the last vertex of the list.
        /// </summary>
        /// <param name="vertexList">The list.</param>
        /// <param name="vertex">The vertex.</param>
        private static void AddDistinctVertex(List<Vector3D2> vertexList, Vector3D2 vertex)
        {
            if (vertexList.Count <= 0 || !vertex.Equals(vertexList[vertexList.Count - 1]))
            {
                vertexList.Add(vertex);
            }
        }
    }
}
