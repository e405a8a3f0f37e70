namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    /// <summary>
    /// <para><code>
    /// ENTITY IfcBeam
    /// </code></para>
    /// <para><code>
    ///  SUBTYPE OF (IfcBuiltElement);
    /// </code></para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBeam4X3 : IfcBuiltElement4X3
    {
        #region IfcBeam 0 Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBeamTypeEnum
        /// </code></para>
        /// </summary>
        private System.Nullable<IfcBeamTypeEnum4X3> gctb;
        #endregion IfcBeam 0 Properties

        #region IfcBeam 37 Explicit Attribute Properties
        /// <summary>
        /// <para><code>
        /// PredefinedType
        /// </code></para>
        /// <para><code>
        ///    TYPE
        ///       OPTIONAL IfcBeamTypeEnum
        /// </code></para>
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcBeamTypeEnum4X3> PredefinedType
        {
            get
            {
                return gctb;
            }

            set
            {
                gctb = value;
            }
        }
        #endregion IfcBeam 37 Explicit Attribute Properties
    }
}
