using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcFaceBound4 : IfcTopologicalRepresentationItem4, IGeometryEntity, ITopologicalItem, IIfcRepresentable, IIfcEntity, IDrawingEntity
	{
		private IfcLoop4 bound;

		private IfcBoolean4 orientation;

		GeometryData3 IGeometryEntity.GetGeometry()
		{
			return Bound;
		}

		[EntityAttribute]
		public IfcLoop4 Bound
		{
			get
			{
				return bound;
			}
			set
			{
				bound = value;
			}
		}

		[EntityAttribute]
		public IfcBoolean4 Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				orientation = value;
			}
		}
	}
}
