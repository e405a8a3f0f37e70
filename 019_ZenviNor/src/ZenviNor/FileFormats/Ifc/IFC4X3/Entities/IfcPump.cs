using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// The IfcPump element enables the conversion of mechanical energy to fluid flow energy.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPump : IfcFlowMovingDevice
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPumpTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of a pump element from which the type required may be set.
        /// </summary>
        [SchemaAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPumpTypeEnum? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
