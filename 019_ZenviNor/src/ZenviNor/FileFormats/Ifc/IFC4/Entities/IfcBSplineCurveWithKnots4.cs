namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.Collections.Generic;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implementation of IFC4 entity: IfcBSplineCurveWithKnots
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBSplineCurveWithKnots4 : IfcBSplineCurve4, CurveSource, IIfcWrapper, ICurveEntity, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<IfcInteger4> knotMultiplicities;
        /// <summary>
        /// List of integer multiplicities of the knots, used in the formulation of the B-spline.
        /// </summary>
        [TypeReference(TargetType = typeof(IfcInteger4))]
        [EntityAttribute]
        public IfcCollection<IfcInteger4> KnotMultiplicities
        {
            get { return knotMultiplicities; }
            set { knotMultiplicities = value; }
        }

        private IfcCollection<IfcParameterValue4> knots;
        /// <summary>
        /// List of distinct knots used in the definition of the spline.
        /// </summary>
        [TypeReference(TargetType = typeof(IfcParameterValue4))]
        [EntityAttribute]
        public IfcCollection<IfcParameterValue4> Knots
        {
            get { return knots; }
            set { knots = value; }
        }

        private System.Nullable<IfcKnotType4> knotSpec;
        /// <summary>
        /// Defines the method by which the knot sequence is specified.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcKnotType4> KnotSpec
        {
            get { return knotSpec; }
            set { knotSpec = value; }
        }
        
        
    }
}
