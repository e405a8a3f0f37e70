using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// &lt;p&gt;An IfcTriangulatedFaceSet is a surface geometry representation such as an polyhedron mesh or shell without holes in which all polygons are triangles. When assigned to the &lt;code&gt;IfcTessellatedFaceSet.Coordinates&lt;/code&gt; attribute, that is inherited from the ancestor &lt;code&gt;IfcTessellatedFaceSet&lt;/code&gt; , the &lt;code&gt;IfcCartesianPointList3D&lt;/code&gt; entity provides the position of each of the vertices using three coordinates (each coordinate set stored in a tuple that is listed in the &lt;code&gt;CoordList&lt;/code&gt; attribute of &lt;code&gt;IfcCartesianPointList3D&lt;/code&gt;). Each triangle is represented in the &lt;code&gt;CoordIndex&lt;/code&gt; attribute by indices into the &lt;code&gt;IfcCartesianPointList3D.CoordList&lt;/code&gt; array.&lt;/p&gt;
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTriangulatedFaceSet4X3 : IfcTessellatedFaceSet4X3   
    {
        private IfcCollection2D<IfcParameterValue4X3> normals;
        private IfcBoolean4X3 closed;
        private IfcCollection2D<IfcPositiveInteger4X3> coordIndex;
        private IfcCollection<IfcPositiveInteger4X3> pnIndex;
        
        /// <summary>
        /// &lt;p&gt;List of normal vectors. Each normal is a coordinate vector, it shall be provided as list of &lt;code&gt;IfcParameterValue&lt;/code&gt;.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3))]
        public  IfcCollection2D<IfcParameterValue4X3> Normals
        {
            get
            {
                return   normals;
            }
            
            set
            {
                normals = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;Indication whether the face set is closed, i.e. it encloses a volume.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcBoolean4X3 Closed
        {
            get
            {
                return   closed;
            }
            
            set
            {
                closed = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;Array of indices into a list of &lt;code&gt;IfcCartesianPoints&lt;/code&gt;. &lt;/p&gt;
        /// &lt;p&gt;The sequence order of points defines the right-hand-rule normal (counter-clockwise order) being the vector perpendicular to the surface in the direction towards the visible side of the surface.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger4X3))]
        public  IfcCollection2D<IfcPositiveInteger4X3> CoordIndex
        {
            get
            {
                return   coordIndex;
            }
            
            set
            {
                coordIndex = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;List of indices of normal reference vectors into the &lt;code&gt;Normals&lt;/code&gt; list, one per point used for the trigons in &lt;code&gt;CoordIndex&lt;/code&gt; (same sequence as for the trigons).&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger4X3))]
        public  IfcCollection<IfcPositiveInteger4X3> PnIndex
        {
            get
            {
                return   pnIndex;
            }
            
            set
            {
                pnIndex = value;
            }
        }
    }
}
