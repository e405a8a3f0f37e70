namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBeamType
    /// </code></para>
    /// <para><code>
    ///  SUBTYPE OF (IfcBuiltElementType);
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBeamType4X3 : IfcBuiltElementType4X3
    {
        #region IfcBeamType 0 Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcBeamTypeEnum
        /// </code></para>
        /// </summary>
        private System.Nullable<IfcBeamTypeEnum4X3> gctc;
        #endregion IfcBeamType 0 Properties

        #region IfcBeamType 38 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcBeamTypeEnum
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcBeamTypeEnum4X3> PredefinedType
        {
            get
            {
                return gctc;
            }

            set
            {
                gctc = value;
            }
        }
        #endregion IfcBeamType 38 Explicit Attribute Properties
    }
}
