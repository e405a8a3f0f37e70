using System.CodeDom.Compiler;
using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcAlarmType : IfcDistributionControlElementType
{
	private Nullable<Types.IfcAlarmTypeEnum> predefinedType;

	[zkb]
	public Nullable<Types.IfcAlarmTypeEnum> PredefinedType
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
