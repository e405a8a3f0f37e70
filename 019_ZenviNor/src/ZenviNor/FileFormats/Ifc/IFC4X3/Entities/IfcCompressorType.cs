/*
 * Type-level compressor definition under the flow moving device type. It carries the same nullable
 * enum, which stays null until a caller assigns it.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCompressorType : IfcFlowMovingDeviceType
	{
		Types.IfcCompressorTypeEnum? predefinedType;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcCompressorTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
	}
}
