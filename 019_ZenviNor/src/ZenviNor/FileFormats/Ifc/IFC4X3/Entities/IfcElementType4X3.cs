using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcElementType4X3 : IfcTypeProduct4X3
{
	private IfcLabel4X3 ElementType_;

	[EntityAttribute]
	public IfcLabel4X3 ElementType
	{
		get
		{
			return ElementType_;
		}
		set
		{
			ElementType_ = value;
		}
	}
}
