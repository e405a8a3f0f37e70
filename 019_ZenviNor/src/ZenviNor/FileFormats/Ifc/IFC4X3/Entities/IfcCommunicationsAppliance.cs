/*
 * Communications appliance, a flow terminal that adds a nullable predefined-type enum. The
 * property reads and writes the field directly, and null stands for an unset value.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCommunicationsAppliance : IfcFlowTerminal
	{
		Types.IfcCommunicationsApplianceTypeEnum? predefinedType;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcCommunicationsApplianceTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
	}
}
