using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The IfcProtectiveDeviceTrippingUnit represents a discretely definable piece of equipment for serving one or more protective devices, to cause these devices to break circuits when serving of these trip conditions occur.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProtectiveDeviceTrippingUnit : IfcDistributionControlElement
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProtectiveDeviceTrippingUnitTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of a protective device tripping unit element from which the type required may be set.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProtectiveDeviceTrippingUnitTypeEnum? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
