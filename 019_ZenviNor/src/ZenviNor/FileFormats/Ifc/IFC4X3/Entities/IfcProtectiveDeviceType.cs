using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The IfcProtectiveDeviceType define a standardized type for an IfcProtectiveDevice.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProtectiveDeviceType : IfcFlowControllerType
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProtectiveDeviceTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of a protective device element type from which the type required may be set.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProtectiveDeviceTypeEnum? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
