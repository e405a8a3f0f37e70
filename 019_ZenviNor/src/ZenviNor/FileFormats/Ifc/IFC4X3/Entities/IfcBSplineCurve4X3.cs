namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBSplineCurve
    /// </code></para>
    /// <para><code>
    /// Supertype of
    ///    (IfcBSplineCurveWithKnots)
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcBSplineCurve4X3 : IfcBoundedCurve4X3, IIfcWrapper, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        #region IfcBSplineCurve 0 InverseInclusiveAttributes
        IfcCollection<IValueSeries> IIfcWrapper.GetItems()
        {
            return this.ControlPointsList.Select<IValueSeries>(item => item);
        }

        System.Nullable<bool> IIfcWrapper.GetFlag()
        {
            return ClosedCurve.Value;
        }
        #endregion IfcBSplineCurve 0 InverseInclusiveAttributes

        #region IfcBSplineCurve 0 Properties
        /// <summary>
        /// <para><code>
        /// Degree
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcInteger
        /// </code></para>
        /// </summary>
        private IfcInteger4X3 gcse;
        #endregion IfcBSplineCurve 0 Properties

        #region IfcBSplineCurve 2 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// Degree
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcInteger
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcInteger4X3 Degree
        {
            get
            {
                return gcse;
            }

            set
            {
                gcse = value;
            }
        }
        #endregion IfcBSplineCurve 2 Explicit Attribute Properties

        #region IfcBSplineCurve 0 Properties
        /// <summary>
        /// <para><code>
        /// ControlPointsList
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcCartesianPoint
        /// </code></para>
        /// </summary>
        private IfcCollection<IfcCartesianPoint4X3> gcsf;
        #endregion IfcBSplineCurve 0 Properties

        #region IfcBSplineCurve 2 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// ControlPointsList
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcCartesianPoint
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCartesianPoint4X3))]
        public IfcCollection<IfcCartesianPoint4X3> ControlPointsList
        {
            get
            {
                return gcsf;
            }

            set
            {
                gcsf = value;
            }
        }
        #endregion IfcBSplineCurve 2 Explicit Attribute Properties

        #region IfcBSplineCurve 0 Properties
        /// <summary>
        /// <para><code>
        /// CurveForm
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBSplineCurveForm
        /// </code></para>
        /// </summary>
        private System.Nullable<IfcBSplineCurveForm4X3> gcsg;
        #endregion IfcBSplineCurve 0 Properties

        #region IfcBSplineCurve 2 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// CurveForm
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBSplineCurveForm
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcBSplineCurveForm4X3> CurveForm
        {
            get
            {
                return gcsg;
            }

            set
            {
                gcsg = value;
            }
        }
        #endregion IfcBSplineCurve 2 Explicit Attribute Properties

        #region IfcBSplineCurve 0 Properties
        /// <summary>
        /// <para><code>
        /// ClosedCurve
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LOGICAL
        /// </code></para>
        /// </summary>
        private IfcLogical4X3 gcsh;
        #endregion IfcBSplineCurve 0 Properties

        #region IfcBSplineCurve 2 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// ClosedCurve
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LOGICAL
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcLogical4X3 ClosedCurve
        {
            get
            {
                return gcsh;
            }

            set
            {
                gcsh = value;
            }
        }
        #endregion IfcBSplineCurve 2 Explicit Attribute Properties

        #region IfcBSplineCurve 0 Properties
        /// <summary>
        /// <para><code>
        /// SelfIntersect
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LOGICAL
        /// </code></para>
        /// </summary>
        private IfcLogical4X3 gcsi;
        #endregion IfcBSplineCurve 0 Properties

        #region IfcBSplineCurve 2 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// SelfIntersect
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LOGICAL
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcLogical4X3 SelfIntersect
        {
            get
            {
                return gcsi;
            }

            set
            {
                gcsi = value;
            }
        }
        #endregion IfcBSplineCurve 2 Explicit Attribute Properties
    }
}
