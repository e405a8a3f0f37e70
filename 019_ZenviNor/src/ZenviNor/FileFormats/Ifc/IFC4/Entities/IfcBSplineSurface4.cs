namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implementation of IFC4 entity: IfcBSplineSurface
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcBSplineSurface4 : IfcBoundedSurface4
    {
        private IfcInteger4 uDegree;
        /// <summary>
        /// The algebraic degree in the U parameter direction of the basis functions used in the definition of this B-spline surface.
        /// </summary>
        [EntityAttribute]
        public IfcInteger4 UDegree
        {
            get { return uDegree; }
            set { uDegree = value; }
        }

        private IfcInteger4 vDegree;
        /// <summary>
        /// The algebraic degree in the V parameter direction of the basis functions used in the definition of this B-spline surface.
        /// </summary>
        [EntityAttribute]
        public IfcInteger4 VDegree
        {
            get { return vDegree; }
            set { vDegree = value; }
        }

        private IfcCollection2D<IfcCartesianPoint4> controlPointsList;
        /// <summary>
        /// A rectangular array of Cartesian points that provide the B-spline surface control points. The control points are arranged in rows along the parametric V direction. The U parameter varies along a given row, with the first control point of each row having minimum U parameter. The V parameter varies along a given column with the first control point of each column having minimum V parameter. The number of control points shall be greater than the spline degree in each parameter direction. 
        /// </summary>
        [TypeReference(TargetType = typeof(IfcCartesianPoint4))]
        [EntityAttribute]
        public IfcCollection2D<IfcCartesianPoint4> ControlPointsList
        {
            get { return controlPointsList; }
            set { controlPointsList = value; }
        }

        private System.Nullable<IfcBSplineSurfaceForm4> surfaceForm;
        /// <summary>
        /// A user defined indication of the properties of the shape of the B-spline surface.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcBSplineSurfaceForm4> SurfaceForm
        {
            get { return surfaceForm; }
            set { surfaceForm = value; }
        }

        private IfcLogical4 uClosed;
        /// <summary>
        /// Identifies whether the U parameter direction of the B-spline surface is closed. A value of TRUE implies closure. Typically a U closed surface has two control points across the width of the surface.
        /// </summary>
        [EntityAttribute]
        public IfcLogical4 UClosed
        {
            get { return uClosed; }
            set { uClosed = value; }
        }

        private IfcLogical4 vClosed;
        /// <summary>
        /// Identifies whether the V parameter direction of the B-spline surface is closed. A value of TRUE implies closure. Typically a V closed surface has two control points across the depth of the surface.
        /// </summary>
        [EntityAttribute]
        public IfcLogical4 VClosed
        {
            get { return vClosed; }
            set { vClosed = value; }
        }

        private IfcLogical4 selfIntersect;
        /// <summary>
        /// An indicator specifying whether the B-spline surface is self intersecting.
        /// </summary>
        [EntityAttribute]
        public IfcLogical4 SelfIntersect
        {
            get { return selfIntersect; }
            set { selfIntersect = value; }
        }
        
        
    }
}
