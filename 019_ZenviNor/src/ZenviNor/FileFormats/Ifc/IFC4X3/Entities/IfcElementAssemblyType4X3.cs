using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcElementAssemblyType4X3 : IfcElementType4X3
{
	private IfcElementAssemblyTypeEnum4X3? PredefinedType_;

	[EntityAttribute]
	public IfcElementAssemblyTypeEnum4X3? PredefinedType
	{
		get
		{
			return PredefinedType_;
		}
		set
		{
			PredefinedType_ = value;
		}
	}
}
