using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcHalfSpaceSolid2X3 : IfcGeometricRepresentationItem2X3, IBoundedSpaceEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	private IfcSurface2X3 baseSurface;

	private bool agreementFlag;

	[EntityAttribute]
	public IfcSurface2X3 BaseSurface
	{
		get
		{
			return baseSurface;
		}
		set
		{
			baseSurface = value;
		}
	}

	[EntityAttribute]
	public bool AgreementFlag
	{
		get
		{
			return agreementFlag;
		}
		set
		{
			agreementFlag = value;
		}
	}
}
