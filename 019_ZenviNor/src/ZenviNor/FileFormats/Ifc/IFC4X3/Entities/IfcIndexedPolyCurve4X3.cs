using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcIndexedPolyCurve4X3 : IfcBoundedCurve4X3, IIfcCollectionHolder2, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	private IfcCartesianPointList4X3 points;

	private IfcCollection<IfcSegmentIndexSelect4X3> segments;

	private IfcBoolean4X3 selfIntersect;

	[EntityAttribute]
	public IfcCartesianPointList4X3 Points
	{
		get
		{
			return points;
		}
		set
		{
			points = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcSegmentIndexSelect4X3))]
	public IfcCollection<IfcSegmentIndexSelect4X3> Segments
	{
		get
		{
			return segments;
		}
		set
		{
			segments = value;
		}
	}

	[EntityAttribute]
	public IfcBoolean4X3 SelfIntersect
	{
		get
		{
			return selfIntersect;
		}
		set
		{
			selfIntersect = value;
		}
	}

	IfcCollection<IfcCollection<IScalarValue2>> IIfcCollectionHolder2.GetCollections()
	{
		IfcCartesianPointList2D4X3 pointList = Points as IfcCartesianPointList2D4X3;
		if (pointList == null)
		{
			return null;
		}
		IfcCollection2D<IfcLengthMeasure4X3> coordList = pointList.CoordList;
		return coordList.Select<IfcCollection<IScalarValue2>>((IfcCollection<IfcLengthMeasure4X3> a) => a.Select<IScalarValue2>((IfcLengthMeasure4X3 i) => i));
	}
}
