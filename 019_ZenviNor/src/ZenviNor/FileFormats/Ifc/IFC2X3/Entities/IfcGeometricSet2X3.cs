using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcGeometricSet2X3 : IfcGeometricRepresentationItem2X3, IIfcSelectSource, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	private IfcCollection<IfcGeometricSetSelect2X3> elements;

	IfcCollection<IIfcSelect> IIfcSelectSource.GetSelections()
	{
		return Elements.Select<IIfcSelect>((IfcGeometricSetSelect2X3 t) => t);
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcGeometricSetSelect2X3))]
	public IfcCollection<IfcGeometricSetSelect2X3> Elements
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
