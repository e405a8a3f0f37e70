using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcFace : IfcTopologicalRepresentationItem, IIfcFace
{
	IfcCollection<IIfcFaceBound> IIfcFace.Bounds
	{
		get
		{
			return Bounds.Select<IIfcFaceBound>(a => a);
		}
	}

	[IfcAttribute]
	[IfcAttributeInstanceSelectType(SelectType = typeof(IfcFaceBound))]
	public IfcCollection<IfcFaceBound> Bounds
	{
		get;
		set;
	}

	private bool IsMappedToThis(IfcTextureMap textureMap)
	{
		if (textureMap.MappedTo is null)
		{
			return false;
		}
		return textureMap.MappedTo.Equals(this);
	}
}
