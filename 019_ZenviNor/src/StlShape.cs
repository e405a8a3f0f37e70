/*
 * Groups the geometry of one named part of an STL model, either as index-based faces, as explicit
 * triangular facets, or both, together with a material id.
 */
using System;using System.Collections.Generic;using System.Xml;using ZenviNor;using ZenviNor.FileFormats.Cad;using ZenviNor.FileFormats.Cad.CadObjects;using ZenviNor.FileFormats.Stl.StlObjects;namespace ZenviNor.FileFormats.Stl.StlObjects
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StlShape
    {
        private string name;
        private System.Collections.Generic.List<StlFace> faces;
        private System.Collections.Generic.List<TriangularFacet> facets;
        private int materialId;
        
        /// <summary>
        /// Both lists start empty and not null, so StlRoot.AddShape can read their counts. Name
        /// stays null and MaterialId stays 0 until set.
        /// </summary>
        public StlShape()
        {
            Faces = new System.Collections.Generic.List<StlFace>();
            Facets = new System.Collections.Generic.List<TriangularFacet>();
        }
        
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        
        public System.Collections.Generic.List<StlFace> Faces
        {
            get
            {
                return faces;
            }
            set
            {
                faces = value;
            }
        }
        
        public System.Collections.Generic.List<TriangularFacet> Facets
        {
            get
            {
                return facets;
            }
            set
            {
                facets = value;
            }
        }
        
        public int MaterialId
        {
            get
            {
                return materialId;
            }
            set
            {
                materialId = value;
            }
        }
    }
}
