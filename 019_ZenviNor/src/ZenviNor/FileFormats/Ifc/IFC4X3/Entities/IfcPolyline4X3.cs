using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
/// <summary>Two-dimensional curve that consists of a sequence of line segments, which are connected together.
/// <br/>&#xA;<br/>&#xA;<pre>Tags: ent, geo, cur, cad</pre></summary>
public class IfcPolyline4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBoundedCurve4X3, IIfcCollectionHolder3, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	/// <summary>The ordered set of points.</summary>
	private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianPoint4X3> points;
	/// <summary>The ordered set of points.</summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianPoint4X3))]
	public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianPoint4X3> Points { get { return points; } set { points = value; } }

	IfcCollection<IValueSeries> IIfcCollectionHolder3.GetItems()
	{
		return Points.Select<IValueSeries>(point => point);
	}

}

}
