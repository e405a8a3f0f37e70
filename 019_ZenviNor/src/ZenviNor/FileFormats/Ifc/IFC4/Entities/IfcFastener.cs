using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcFastener : IfcElementComponent
{
	[IfcAttribute]
	public IfcFastenerTypeEnum? PredefinedType
	{
		get;
		set;
	}
}
