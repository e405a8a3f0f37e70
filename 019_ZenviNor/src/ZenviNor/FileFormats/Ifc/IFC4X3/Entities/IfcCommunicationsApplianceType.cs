/*
 * Type-level counterpart of the communications appliance, inheriting from the flow terminal type.
 * It holds the same nullable enum, which remains null unless a caller assigns it.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCommunicationsApplianceType : IfcFlowTerminalType
	{
		Types.IfcCommunicationsApplianceTypeEnum? predefinedType;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcCommunicationsApplianceTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
	}
}
