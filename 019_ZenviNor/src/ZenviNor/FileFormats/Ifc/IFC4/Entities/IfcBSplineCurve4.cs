namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implementation of IFC4 entity: IfcBSplineCurve
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcBSplineCurve4 : IfcBoundedCurve4, IIfcWrapper, ICurveEntity, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        private IfcInteger4 degree;
        /// <summary>
        /// The algebraic degree of the basis functions used in the definition of this B-spline curve.
        /// </summary>
        [EntityAttribute]
        public IfcInteger4 Degree
        {
            get { return degree; }
            set { degree = value; }
        }

        private IfcCollection<IfcCartesianPoint4> controlPointsList;
        /// <summary>
        /// List of Cartesian points acting as B-spline curve control points defining the shape of the B-spline curve. The number of control points shall be greater than the spline degree. 
        /// </summary>
        [TypeReference(TargetType = typeof(IfcCartesianPoint4))]
        [EntityAttribute]
        public IfcCollection<IfcCartesianPoint4> ControlPointsList
        {
            get { return controlPointsList; }
            set { controlPointsList = value; }
        }

        private System.Nullable<IfcBSplineCurveForm4> curveForm;
        /// <summary>
        /// User defined description, defining the form of the B-spline curve.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcBSplineCurveForm4> CurveForm
        {
            get { return curveForm; }
            set { curveForm = value; }
        }

        private IfcLogical4 closedCurve;
        /// <summary>
        /// An indicator specifying whether the B-spline curve is topologically closed.
        /// </summary>
        [EntityAttribute]
        public IfcLogical4 ClosedCurve
        {
            get { return closedCurve; }
            set { closedCurve = value; }
        }

        private IfcLogical4 selfIntersect;
        /// <summary>
        /// An indicator specifying whether the B-spline curve intersects itself.
        /// </summary>
        [EntityAttribute]
        public IfcLogical4 SelfIntersect
        {
            get { return selfIntersect; }
            set { selfIntersect = value; }
        }

        IfcCollection<IValueSeries> IIfcWrapper.GetItems()
        {
            return ControlPointsList.Select<IValueSeries>(point => point);
        }

        System.Nullable<bool> IIfcWrapper.GetFlag()
        {
            return ClosedCurve.Value;
        }
        
        
    }
}
