using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcFacetedBrepWithVoids : IfcFacetedBrep, IIfcFacetedBrepWithVoids
{
	IfcCollection<IIfcClosedShell> IIfcFacetedBrepWithVoids.Voids
	{
		get
		{
			return Voids.Select<IIfcClosedShell>(a => a);
		}
	}

	[IfcAttribute]
	[IfcAttributeInstanceSelectType(SelectType = typeof(IfcClosedShell))]
	public IfcCollection<IfcClosedShell> Voids
	{
		get;
		set;
	}
}
