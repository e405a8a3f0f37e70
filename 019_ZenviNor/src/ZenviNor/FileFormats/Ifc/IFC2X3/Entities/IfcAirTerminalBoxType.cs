using System.CodeDom.Compiler;
using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcAirTerminalBoxType : IfcFlowControllerType
{
	private Nullable<Types.IfcAirTerminalBoxTypeEnum> predefinedType;

	[zkb]
	public Nullable<Types.IfcAirTerminalBoxTypeEnum> PredefinedType
	{
		get
		{
			return predefinedType;
		}
		set
		{
			predefinedType = value;
		}
	}
}
