/*
 * Column type entity carrying a nullable predefined-type enum. Null means no value was set, and
 * the property passes values through without validation.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcColumnType : IfcBuiltElementType
	{
		Types.IfcColumnTypeEnum? predefinedType;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcColumnTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
	}
}
