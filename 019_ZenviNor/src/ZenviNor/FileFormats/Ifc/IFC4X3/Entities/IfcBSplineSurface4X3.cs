namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBSplineSurface
    /// </code></para>
    /// <para><code>
    /// Supertype of
    ///    (IfcBSplineSurfaceWithKnots)
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcBSplineSurface4X3 : IfcBoundedSurface4X3
    {
        #region IfcBSplineSurface 0 Properties
        /// <summary>
        /// <para><code>
        /// UDegree
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcInteger
        /// </code></para>
        /// </summary>
        private IfcInteger4X3 gcsp;
        #endregion IfcBSplineSurface 0 Properties

        #region IfcBSplineSurface 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// UDegree
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcInteger
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcInteger4X3 UDegree
        {
            get
            {
                return gcsp;
            }

            set
            {
                gcsp = value;
            }
        }
        #endregion IfcBSplineSurface 8 Explicit Attribute Properties

        #region IfcBSplineSurface 0 Properties
        /// <summary>
        /// <para><code>
        /// VDegree
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcInteger
        /// </code></para>
        /// </summary>
        private IfcInteger4X3 gcsq;
        #endregion IfcBSplineSurface 0 Properties

        #region IfcBSplineSurface 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// VDegree
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcInteger
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcInteger4X3 VDegree
        {
            get
            {
                return gcsq;
            }

            set
            {
                gcsq = value;
            }
        }
        #endregion IfcBSplineSurface 8 Explicit Attribute Properties

        #region IfcBSplineSurface 0 Properties
        /// <summary>
        /// <para><code>
        /// ControlPointsList
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF LIST OF IfcCartesianPoint
        /// </code></para>
        /// </summary>
        private IfcCollection2D<IfcCartesianPoint4X3> gcsr;
        #endregion IfcBSplineSurface 0 Properties

        #region IfcBSplineSurface 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// ControlPointsList
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LIST OF LIST OF IfcCartesianPoint
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCartesianPoint4X3))]
        public IfcCollection2D<IfcCartesianPoint4X3> ControlPointsList
        {
            get
            {
                return gcsr;
            }

            set
            {
                gcsr = value;
            }
        }
        #endregion IfcBSplineSurface 8 Explicit Attribute Properties

        #region IfcBSplineSurface 0 Properties
        /// <summary>
        /// <para><code>
        /// SurfaceForm
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBSplineSurfaceForm
        /// </code></para>
        /// </summary>
        private System.Nullable<IfcBSplineSurfaceForm4X3> gcss;
        #endregion IfcBSplineSurface 0 Properties

        #region IfcBSplineSurface 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// SurfaceForm
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBSplineSurfaceForm
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcBSplineSurfaceForm4X3> SurfaceForm
        {
            get
            {
                return gcss;
            }

            set
            {
                gcss = value;
            }
        }
        #endregion IfcBSplineSurface 8 Explicit Attribute Properties

        #region IfcBSplineSurface 0 Properties
        /// <summary>
        /// <para><code>
        /// UClosed
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LOGICAL
        /// </code></para>
        /// </summary>
        private IfcLogical4X3 gcst;
        #endregion IfcBSplineSurface 0 Properties

        #region IfcBSplineSurface 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// UClosed
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LOGICAL
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcLogical4X3 UClosed
        {
            get
            {
                return gcst;
            }

            set
            {
                gcst = value;
            }
        }
        #endregion IfcBSplineSurface 8 Explicit Attribute Properties

        #region IfcBSplineSurface 0 Properties
        /// <summary>
        /// <para><code>
        /// VClosed
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LOGICAL
        /// </code></para>
        /// </summary>
        private IfcLogical4X3 gcsu;
        #endregion IfcBSplineSurface 0 Properties

        #region IfcBSplineSurface 8 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// VClosed
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LOGICAL
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcLogical4X3 VClosed
        {
            get
            {
                return gcsu;
            }

            set
            {
                gcsu = value;
            }
        }
        #endregion IfcBSplineSurface 8 Explicit Attribute Properties

        #region IfcBSplineSurface 0 Properties
        /// <summary>
        /// <para><code>
        /// SelfIntersect
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       LOGICAL
        /// </code></para>
        /// </summary>
        private IfcLogical4X3 gcsv;
        #endregion IfcBSplineSurface 0 Properties

        #region IfcBSplineSurface 8 Explicit Attribute Properties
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
                return gcsv;
            }

            set
            {
                gcsv = value;
            }
        }
        #endregion IfcBSplineSurface 8 Explicit Attribute Properties
    }
}
