namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Storage device for fluids.  It may or may not provide barrier for external fluid spillage.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTank : IfcFlowStorageDevice 
    {
        #region private properties
        private IfcTankTypeEnum? predefinedType; // identifier: PredefinedType

        #endregion
        #region public properties
        #region PredefinedType
        /// <summary>
        /// PredefinedType
        /// </summary>
        /// 
        [DataMember]
        public IfcTankTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
        #endregion

        #endregion
    }

}
