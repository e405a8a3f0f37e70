/*
 * Condenser, an energy conversion device that adds a nullable predefined-type enum. The property
 * reads and writes the field directly, with null meaning unset.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCondenser : IfcEnergyConversionDevice
	{
		Types.IfcCondenserTypeEnum? predefinedType;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcCondenserTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
	}
}
