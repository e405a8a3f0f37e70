using IfcLengthMeasure = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcVirtualGridIntersection : IfcEntityBase
{
	private IfcCollection<IfcGridAxis> intersectingAxes;

	private IfcCollection<IfcLengthMeasure> offsetDistances;

	[zkb]
	[yzj(fsyq = typeof(IfcGridAxis))]
	public IfcCollection<IfcGridAxis> IntersectingAxes
	{
		get
		{
			return intersectingAxes;
		}
		set
		{
			intersectingAxes = value;
		}
	}

	[zkb]
	[yzj(fsyq = typeof(IfcLengthMeasure))]
	public IfcCollection<IfcLengthMeasure> OffsetDistances
	{
		get
		{
			return offsetDistances;
		}
		set
		{
			offsetDistances = value;
		}
	}
}
