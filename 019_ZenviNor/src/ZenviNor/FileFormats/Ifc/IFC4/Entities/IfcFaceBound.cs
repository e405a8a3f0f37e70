using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcFaceBound : IfcTopologicalRepresentationItem, IIfcFaceBound
{
	IIfcLoop IIfcFaceBound.Bound
	{
		get
		{
			return Bound;
		}
	}

	[IfcAttribute]
	public IfcLoop Bound
	{
		get;
		set;
	}

	[IfcAttribute]
	public IfcBoolean Orientation
	{
		get;
		set;
	}
}
