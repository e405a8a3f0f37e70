/*
 * Represents one STL triangle as a normal, three vertices, an optional colour and an internal
 * stream position. It exposes the drawing-entity interface as a leaf with no children.
 */
using System;using System.Collections.Generic;using ZenviNor;using ZenviNor.FileFormats.Cad.CadObjects;using ZenviNor.FileFormats.Stl.StlObjects;namespace ZenviNor.FileFormats.Stl.StlObjects
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TriangularFacet : IDrawingEntity
    {
        private NormalDataUnit normal;
        private VertexDataUnit vertex1;
        private VertexDataUnit vertex2;
        private VertexDataUnit vertex3;
        private ColorDataUnit colorData;
        private int positionInImageStream;
        
        /// <summary>
        /// TriangularFacet does not override GetHashCode here, so the id comes from the object's
        /// identity hash. It is neither guaranteed unique nor stable across runs.
        /// </summary>
        public string Id=>GetHashCode().ToString();
        /// <summary>
        /// A facet never has children, so callers walking the entity tree stop here.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IDrawingEntity> Childs { get
        {
            return Array.Empty<TriangularFacet>();
        } }
        
        public NormalDataUnit Normal
        {
            get
            {
                return normal;
            }
            set
            {
                normal = value;
            }
        }
        
        public VertexDataUnit Vertex1
        {
            get
            {
                return vertex1;
            }
            set
            {
                vertex1 = value;
            }
        }
        
        public VertexDataUnit Vertex2
        {
            get
            {
                return vertex2;
            }
            set
            {
                vertex2 = value;
            }
        }
        
        public VertexDataUnit Vertex3
        {
            get
            {
                return vertex3;
            }
            set
            {
                vertex3 = value;
            }
        }
        
        /// <summary>
        /// Nothing sets a default, so this is null unless a colour has been assigned.
        /// </summary>
        public ColorDataUnit ColorData
        {
            get
            {
                return colorData;
            }
            set
            {
                colorData = value;
            }
        }
        
        /// <summary>
        /// Defaults to 0 and is visible only inside the assembly.
        /// </summary>
        internal int PositionInImageStream
        {
            get
            {
                return positionInImageStream;
            }
            set
            {
                positionInImageStream = value;
            }
        }
    }
}
