namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBearingType
    /// </code></para>
    /// <para><code>
    ///  SUBTYPE OF (IfcBuiltElementType);
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBearingType4X3 : IfcBuiltElementType4X3
    {
        #region IfcBearingType 0 Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcBearingTypeEnum
        /// </code></para>
        /// </summary>
        private System.Nullable<IfcBearingTypeEnum4X3> gcte;
        #endregion IfcBearingType 0 Properties

        #region IfcBearingType 38 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       IfcBearingTypeEnum
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcBearingTypeEnum4X3> PredefinedType
        {
            get
            {
                return gcte;
            }

            set
            {
                gcte = value;
            }
        }
        #endregion IfcBearingType 38 Explicit Attribute Properties
    }
}
