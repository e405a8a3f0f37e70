/*
 * Collects an STL model: a 1-based vertex table with de-duplication, a list of normals, and the
 * shapes that make up the model. AddVertex keeps Vertices and the lookup table in step, and
 * AddShape filters out shapes that carry no geometry.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Xml;using ZenviNor;using ZenviNor.FileFormats.Cad;using ZenviNor.FileFormats.Cad.CadObjects;using ZenviNor.FileFormats.Stl.StlObjects;namespace ZenviNor.FileFormats.Stl.StlObjects
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StlRoot
    {
        /// <summary>
        /// Keys run 1, 2, 3… in insertion order when filled through AddVertex, so a key equals the
        /// count at the time of insertion.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, VertexDataUnit> vertices;
        private System.Collections.Generic.List<NormalDataUnit> normals;
        private System.Collections.Generic.List<StlShape> shapes;
        /// <summary>
        /// Maps each vertex back to its key in Vertices. Whether two vertices count as the same
        /// depends on VertexDataUnit's Equals and GetHashCode.
        /// </summary>
        private System.Collections.Hashtable vertexLookup;
        
        public StlRoot()
        {
            Vertices = new System.Collections.Generic.Dictionary<int, VertexDataUnit>();
            SetNormals(new System.Collections.Generic.List<NormalDataUnit>());
            Shapes = new System.Collections.Generic.List<StlShape>();
            SetVertexLookup(new System.Collections.Hashtable());
        }
        
        public System.Collections.Generic.Dictionary<int, VertexDataUnit> Vertices
        {
            get
            {
                return vertices;
            }
            set
            {
                vertices = value;
            }
        }
        internal System.Collections.Generic.List<NormalDataUnit> GetNormals()
        {
            return normals;
        }
        internal void SetNormals(System.Collections.Generic.List<NormalDataUnit> value)
        {
            normals = value;
        }
        
        public System.Collections.Generic.List<StlShape> Shapes
        {
            get
            {
                return shapes;
            }
            set
            {
                shapes = value;
            }
        }
        internal System.Collections.Hashtable GetVertexLookup()
        {
            return vertexLookup;
        }
        internal void SetVertexLookup(System.Collections.Hashtable value)
        {
            vertexLookup = value;
        }
        /// <summary>
        /// Shapes with neither faces nor facets are dropped silently.
        /// </summary>
        internal void AddShape(StlShape shape)
        {
            if (shape.Faces.Count > 0 || shape.Facets.Count > 0)
            {
                Shapes.Add(shape);
            }
        }
        
        /// <summary>
        /// Returns the existing key when an equal vertex is already known, otherwise assigns the
        /// next key. On an empty root the first vertex gets 1, a second distinct vertex gets 2, and
        /// adding the first again returns 1 with no new entry. The Hashtable indexer yields null
        /// for an unknown key, which leaves d at -1. Replacing Vertices or the lookup through their
        /// setters can make the two tables disagree, and the next key may then clash.
        /// </summary>
        public int AddVertex(VertexDataUnit stlVertex)
        {
            int d=-1;
            if(GetVertexLookup()[stlVertex]!=null)
            {
                d=(int)GetVertexLookup()[stlVertex];
            }
            if (d == -1)
            {
                GetVertexLookup().Add(stlVertex, Vertices.Count + 1);
                Vertices.Add(Vertices.Count + 1, stlVertex);
                return Vertices.Count;
            }
            return d;
        }
    }
}
