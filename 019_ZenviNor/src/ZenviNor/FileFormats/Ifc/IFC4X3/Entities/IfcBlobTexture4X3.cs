namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBlobTexture
    /// </code></para>
    /// <para><code>
    ///  SUBTYPE OF (IfcSurfaceTexture);
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBlobTexture4X3 : IfcSurfaceTexture4X3
    {
        #region IfcBlobTexture 0 Properties
        /// <summary>
        /// <para><code>
        /// RasterFormat
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcIdentifier
        /// </code></para>
        /// </summary>
        private IfcIdentifier4X3 gctf;
        #endregion IfcBlobTexture 0 Properties

        #region IfcBlobTexture 0 Properties
        /// <summary>
        /// <para><code>
        /// RasterCode
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcBinary
        /// </code></para>
        /// </summary>
        private IfcBinary4X3 gctg;
        #endregion IfcBlobTexture 0 Properties

        #region IfcBlobTexture 3 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// RasterFormat
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcIdentifier
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier4X3 RasterFormat
        {
            get
            {
                return gctf;
            }

            set
            {
                gctf = value;
            }
        }
        #endregion IfcBlobTexture 3 Explicit Attribute Properties

        #region IfcBlobTexture 3 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// RasterCode
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcBinary
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public IfcBinary4X3 RasterCode
        {
            get
            {
                return gctg;
            }

            set
            {
                gctg = value;
            }
        }
        #endregion IfcBlobTexture 3 Explicit Attribute Properties
    }
}
