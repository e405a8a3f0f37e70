using ZenviNor.FileFormats.Ifc.IFC4X3.InterfacesLibrary;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeometricSet4X3 : IfcGeometricRepresentationItem4X3, IIfcSelectSource, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		private IfcCollection<IfcGeometricSetSelect4X3> elements;

		IfcCollection<IIfcSelect> IIfcSelectSource.GetSelections()
		{
			return Elements.Select<IIfcSelect>((IfcGeometricSetSelect4X3 element) => element);
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcGeometricSetSelect4X3))]
		public IfcCollection<IfcGeometricSetSelect4X3> Elements
		{
			get
			{
				return elements;
			}
			set
			{
				elements = value;
			}
		}
	}
}
