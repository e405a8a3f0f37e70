namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBSplineSurfaceWithKnots
    /// </code></para>
    /// <para><code>
    ///  SUBTYPE OF IfcBSplineSurface
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBSplineSurfaceWithKnots4X3 : IfcBSplineSurface4X3
    {
        #region IfcBSplineSurfaceWithKnots 0 Properties
        /// <summary>
        /// <para><code>
        /// UMultiplicities
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcInteger
        /// </code></para>
        /// </summary>
        private IfcCollection<IfcInteger4X3> gcsw;
        #endregion IfcBSplineSurfaceWithKnots 0 Properties

        #region IfcBSplineSurfaceWithKnots 0 Properties
        /// <summary>
        /// <para><code>
        /// VMultiplicities
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcInteger
        /// </code></para>
        /// </summary>
        private IfcCollection<IfcInteger4X3> gcsx;
        #endregion IfcBSplineSurfaceWithKnots 0 Properties

        #region IfcBSplineSurfaceWithKnots 0 Properties
        /// <summary>
        /// <para><code>
        /// UKnots
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcParameterValue
        /// </code></para>
        /// </summary>
        private IfcCollection<IfcParameterValue4X3> gcsy;
        #endregion IfcBSplineSurfaceWithKnots 0 Properties

        #region IfcBSplineSurfaceWithKnots 0 Properties
        /// <summary>
        /// <para><code>
        /// VKnots
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcParameterValue
        /// </code></para>
        /// </summary>
        private IfcCollection<IfcParameterValue4X3> gcsz;
        #endregion IfcBSplineSurfaceWithKnots 0 Properties

        #region IfcBSplineSurfaceWithKnots 0 Properties
        /// <summary>
        /// <para><code>
        /// KnotSpec
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcKnotType
        /// </code></para>
        /// </summary>
        private System.Nullable<IfcKnotType4X3> gcta;
        #endregion IfcBSplineSurfaceWithKnots 0 Properties

        #region IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// UMultiplicities
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcInteger
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcInteger4X3))]
        public IfcCollection<IfcInteger4X3> UMultiplicities
        {
            get
            {
                return gcsw;
            }

            set
            {
                gcsw = value;
            }
        }
        #endregion IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties

        #region IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// VMultiplicities
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcInteger
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcInteger4X3))]
        public IfcCollection<IfcInteger4X3> VMultiplicities
        {
            get
            {
                return gcsx;
            }

            set
            {
                gcsx = value;
            }
        }
        #endregion IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties

        #region IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// UKnots
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcParameterValue
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcParameterValue4X3))]
        public IfcCollection<IfcParameterValue4X3> UKnots
        {
            get
            {
                return gcsy;
            }

            set
            {
                gcsy = value;
            }
        }
        #endregion IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties

        #region IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// VKnots
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF IfcParameterValue
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcParameterValue4X3))]
        public IfcCollection<IfcParameterValue4X3> VKnots
        {
            get
            {
                return gcsz;
            }

            set
            {
                gcsz = value;
            }
        }
        #endregion IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties

        #region IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties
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
                return gcta;
            }

            set
            {
                gcta = value;
            }
        }
        #endregion IfcBSplineSurfaceWithKnots 8 Explicit Attribute Properties
    }
}
