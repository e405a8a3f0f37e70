using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcElementarySurface4X3 : IfcSurface4X3
{
	private IfcAxis2Placement3D4X3 Position_;

	[EntityAttribute]
	public IfcAxis2Placement3D4X3 Position
	{
		get
		{
			return Position_;
		}
		set
		{
			Position_ = value;
		}
	}
}
