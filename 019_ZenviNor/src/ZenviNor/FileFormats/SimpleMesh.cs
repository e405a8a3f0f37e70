using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats
{
    /// <summary>
    /// Represents a mesh constructed of triangles and quadrangles
    /// </summary>
    [ComVisible(false)]
    public struct SimpleMesh
    {
        /// <summary>
        /// The list of vertices (positions of points in space) encoded as list of singles - x, y, z, x, y, z, …
        /// </summary>
        public readonly List<float> Vertices;

        /// <summary>
        /// List of integer offsets in the vertices list for every vertex of each polygon of the mesh. i-th polygon is encoded as PolygonVerticesIndices[i], PolygonVerticesIndices[i+1] … PolygonVerticesIndices[i+N-1], PolygonVerticesIndices[i+N] where N = 2, 3 or 4 depending if triangular or quadrangular, or EncodeEndOfPolygon(PolygonVerticesIndices[i]) - if single-vertex polygon.
        /// </summary>
        public readonly List<int> PolygonVerticesIndices;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleMesh"/> struct.
        /// </summary>
        /// <param name="vertices">The vertices.</param>
        /// <param name="polygonVerticesIndices">The polygon vertices indices.</param>
        public SimpleMesh(List<float> vertices, List<int> polygonVerticesIndices)
        {
            // Stores the lists themselves rather than copies, so changes made through the caller's
            // references show in the mesh.
            Vertices = vertices;
            PolygonVerticesIndices = polygonVerticesIndices;
        }

        /// <summary>
        /// Encodes an end of polygon index.
        /// </summary>
        /// <param name="idx">The index.</param>
        public static int EncodeEndOfPolygon(int idx)
        {
            // Bitwise complement maps any non-negative index to a negative value, so an end marker
            // can never be mistaken for a real offset; 0 becomes -1 and 5 becomes -6. Applying ~
            // again gives back the index.
            return ~idx;
        }
    }
}
