namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBlock
    /// </code></para>
    /// <para><code>
    ///  SUBTYPE OF IfcCsgPrimitive3D
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBlock4X3 : IfcCsgPrimitive3D4X3, IIfcBoundedCurve, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner
    #region IfcBlock 0 Interface Implementations
    , IIfcEntity, IDrawingEntity
    #endregion IfcBlock 0 Interface Implementations
    {
        #region IfcBlock 0 InverseInclusiveAttributes
        /// <summary>
        /// Getter for XLength.
        /// </summary>
        double IIfcBoundedCurve.GetLength()
        {
            return this.XLength.Value.Value;
        }

        /// <summary>
        /// Getter for YLength.
        /// </summary>
        double IIfcBoundedCurve.GetRadius()
        {
            return this.YLength.Value.Value;
        }

        /// <summary>
        /// Getter for ZLength.
        /// </summary>
        double IIfcBoundedCurve.GetStartAngle()
        {
            return this.ZLength.Value.Value;
        }

        #endregion IfcBlock 0 InverseInclusiveAttributes

        #region IfcBlock 0 Properties
        /// <summary>
        /// <para><code>
        /// XLength
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcPositiveLengthMeasure
        /// </code></para>
        /// </summary>
        private IfcPositiveLengthMeasure4X3 gcth;
        #endregion IfcBlock 0 Properties

        #region IfcBlock 0 Properties
        /// <summary>
        /// <para><code>
        /// YLength
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcPositiveLengthMeasure
        /// </code></para>
        /// </summary>
        private IfcPositiveLengthMeasure4X3 gcti;
        #endregion IfcBlock 0 Properties

        #region IfcBlock 0 Properties
        /// <summary>
        /// <para><code>
        /// ZLength
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcPositiveLengthMeasure
        /// </code></para>
        /// </summary>
        private IfcPositiveLengthMeasure4X3 gctj;
        #endregion IfcBlock 0 Properties

        #region IfcBlock 3 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// XLength
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcPositiveLengthMeasure
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 XLength
        {
            get
            {
                return gcth;
            }

            set
            {
                gcth = value;
            }
        }
        #endregion IfcBlock 3 Explicit Attribute Properties

        #region IfcBlock 3 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// YLength
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcPositiveLengthMeasure
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 YLength
        {
            get
            {
                return gcti;
            }

            set
            {
                gcti = value;
            }
        }
        #endregion IfcBlock 3 Explicit Attribute Properties

        #region IfcBlock 3 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// ZLength
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcPositiveLengthMeasure
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 ZLength
        {
            get
            {
                return gctj;
            }

            set
            {
                gctj = value;
            }
        }
        #endregion IfcBlock 3 Explicit Attribute Properties
    }
}
