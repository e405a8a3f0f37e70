/*
 * Type-level condenser definition under the energy conversion device type. It holds the same
 * nullable enum as the condenser occurrence, which is null until assigned.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCondenserType : IfcEnergyConversionDeviceType
	{
		Types.IfcCondenserTypeEnum? predefinedType;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcCondenserTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
	}
}
