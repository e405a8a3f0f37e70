namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBoiler
    /// </code></para>
    /// <para><code>
    ///  SUBTYPE OF (IfcEnergyConversionDevice);
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBoiler4X3 : IfcEnergyConversionDevice4X3
    {
        #region IfcBoiler 0 Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBoilerTypeEnum
        /// </code></para>
        /// </summary>
        private System.Nullable<IfcBoilerTypeEnum4X3> gctk;
        #endregion IfcBoiler 0 Properties

        #region IfcBoiler 41 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBoilerTypeEnum
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcBoilerTypeEnum4X3> PredefinedType
        {
            get
            {
                return gctk;
            }

            set
            {
                gctk = value;
            }
        }
        #endregion IfcBoiler 41 Explicit Attribute Properties
    }
}
