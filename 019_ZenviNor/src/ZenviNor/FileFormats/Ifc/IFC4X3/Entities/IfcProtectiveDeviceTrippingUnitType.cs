using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The IfcProtectiveDeviceTrippingUnitType define a standardized type for an IfcProtectiveDeviceTrippingUnit.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProtectiveDeviceTrippingUnitType : IfcDistributionControlElementType
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProtectiveDeviceTrippingUnitTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of a tripping unit element type from which the type required may be set.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProtectiveDeviceTrippingUnitTypeEnum? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
