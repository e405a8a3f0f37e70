namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBSplineCurveWithKnots
    /// </code></para>
    /// <para><code>
    ///  SUBTYPE OF IfcBSplineCurve
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBSplineCurveWithKnots4X3 : IfcBSplineCurve4X3, CurveSource, IIfcWrapper, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner
    #region IfcBSplineCurveWithKnots 0 Interface Implementations
        , IIfcEntity, IDrawingEntity
    #endregion IfcBSplineCurveWithKnots 0 Interface Implementations
    {
        #region IfcBSplineCurveWithKnots 0 Properties
        /// <summary>
        /// <para><code>
        /// KnotMultiplicities
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcInteger
        /// </code></para>
        /// </summary>
        private IfcCollection<IfcInteger4X3> gcsm;
        #endregion IfcBSplineCurveWithKnots 0 Properties

        #region IfcBSplineCurveWithKnots 0 Properties
        /// <summary>
        /// <para><code>
        /// Knots
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcParameterValue
        /// </code></para>
        /// </summary>
        private IfcCollection<IfcParameterValue4X3> gcsn;
        #endregion IfcBSplineCurveWithKnots 0 Properties

        #region IfcBSplineCurveWithKnots 0 Properties
        /// <summary>
        /// <para><code>
        /// KnotSpec
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcKnotType
        /// </code></para>
        /// </summary>
        private System.Nullable<IfcKnotType4X3> gcso;
        #endregion IfcBSplineCurveWithKnots 0 Properties

        #region IfcBSplineCurveWithKnots 2 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// KnotMultiplicities
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcInteger
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcInteger4X3))]
        public IfcCollection<IfcInteger4X3> KnotMultiplicities
        {
            get
            {
                return gcsm;
            }

            set
            {
                gcsm = value;
            }
        }
        #endregion IfcBSplineCurveWithKnots 2 Explicit Attribute Properties

        #region IfcBSplineCurveWithKnots 2 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// Knots
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcParameterValue
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcParameterValue4X3))]
        public IfcCollection<IfcParameterValue4X3> Knots
        {
            get
            {
                return gcsn;
            }

            set
            {
                gcsn = value;
            }
        }
        #endregion IfcBSplineCurveWithKnots 2 Explicit Attribute Properties

        #region IfcBSplineCurveWithKnots 2 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// KnotSpec
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcKnotType
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcKnotType4X3> KnotSpec
        {
            get
            {
                return gcso;
            }

            set
            {
                gcso = value;
            }
        }
        #endregion IfcBSplineCurveWithKnots 2 Explicit Attribute Properties
    }
}
