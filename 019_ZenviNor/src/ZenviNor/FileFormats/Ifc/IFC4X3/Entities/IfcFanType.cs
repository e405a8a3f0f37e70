using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The type object defines the geometry, pset template, material, and other commonly shared information for a specific
    /// fan. An occurrence object may be related to a type object through the instance of <see cref="IfcRelDefinesByType"/>.
    /// In that case the attributes of the type object apply to the occurrence object as well.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFanType : IfcFlowMovingDeviceType
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcFanTypeEnum? predefinedType;

        /// <summary>
        /// Component of attribute PredefinedType.
        /// </summary>
        [EntityAttribute]
        public IfcFanTypeEnum? PredefinedType { get => predefinedType; set => predefinedType = value; }

        #endregion
    }
}
