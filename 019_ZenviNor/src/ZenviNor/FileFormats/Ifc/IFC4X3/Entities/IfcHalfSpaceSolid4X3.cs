using ZenviNor.FileFormats.Ifc.IFC4X3.InterfacesLibrary;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcHalfSpaceSolid4X3 : IfcGeometricRepresentationItem4X3, IBoundedSpaceEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		private IfcSurface4X3 baseSurface;

		private IfcBoolean4X3 agreementFlag;

		[EntityAttribute]
		public IfcSurface4X3 BaseSurface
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
		public IfcBoolean4X3 AgreementFlag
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
}
