/*
 * Describes a polygon face by integer indices into separate normal and vertex tables instead of by
 * coordinates.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Stl.StlObjects;
namespace ZenviNor.FileFormats.Stl.StlObjects
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StlFace
    {
        /// <summary>
        /// Both lists are created with the object, so a new face has empty lists and not null ones.
        /// </summary>
        private System.Collections.Generic.List<int> normalInds=new System.Collections.Generic.List<int>();
        private System.Collections.Generic.List<int> vertexInds=new System.Collections.Generic.List<int>();
        
        public System.Collections.Generic.List<int> NormalInds
        {
            get
            {
                return normalInds;
            }
            set
            {
                normalInds = value;
            }
        }
        
        /// <summary>
        /// Nothing here checks that these indices are in range or that the count matches
        /// NormalInds.
        /// </summary>
        public System.Collections.Generic.List<int> VertexInds
        {
            get
            {
                return vertexInds;
            }
            set
            {
                vertexInds = value;
            }
        }
    }
}
