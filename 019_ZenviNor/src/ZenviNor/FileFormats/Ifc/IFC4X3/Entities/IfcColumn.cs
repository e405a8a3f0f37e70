/*
 * Column element that records a predefined type. The field is a nullable enum, so it stays null
 * until set, and callers must handle that unset case.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcColumn : IfcBuiltElement
	{
		Types.IfcColumnTypeEnum? predefinedType;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcColumnTypeEnum? PredefinedType { get { return predefinedType; } set { predefinedType = value; } }
	}
}
