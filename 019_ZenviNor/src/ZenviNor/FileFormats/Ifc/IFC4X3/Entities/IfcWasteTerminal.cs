using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using YuzuValidation;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcWasteTerminal : IfcFlowTerminal
{
	private IfcWasteTerminalTypeEnum? predefinedType;
	
	[ValidateYuzu]
	public IfcWasteTerminalTypeEnum? PredefinedType
	{
		get { return predefinedType;  }
		set { predefinedType = value; }
	}
}

}
