namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBearing
    /// </code></para>
    /// <para><code>
    ///  SUBTYPE OF (IfcBuiltElement);
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBearing4X3 : IfcBuiltElement4X3
    {
        #region IfcBearing 0 Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBearingTypeEnum
        /// </code></para>
        /// </summary>
        private System.Nullable<IfcBearingTypeEnum4X3> gctd;
        #endregion IfcBearing 0 Properties

        #region IfcBearing 37 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBearingTypeEnum
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcBearingTypeEnum4X3> PredefinedType
        {
            get
            {
                return gctd;
            }

            set
            {
                gctd = value;
            }
        }
        #endregion IfcBearing 37 Explicit Attribute Properties
    }
}
