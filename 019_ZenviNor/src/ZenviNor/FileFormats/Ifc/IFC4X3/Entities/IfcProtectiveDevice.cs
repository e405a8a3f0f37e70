using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The IfcProtectiveDevice represents a discretely definable piece of equipment for protecting of those other distribution flow elements that identify potential trip conditions, and for breaking circuits when these trip conditions occur.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProtectiveDevice : IfcFlowController
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProtectiveDeviceTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of a protective device element from which the type required may be set.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProtectiveDeviceTypeEnum? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
