using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
/// <summary>Defines a path in space as an ordered list of points being the geometric representation of the loop (if the loop is the outer loop) or the geometric representation of the inner loop.
/// Such loops (or paths) are used in <see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFaceOuterBound"/>, <see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFaceBound"/> to describe 3-dimensional polygonal bounded (planar or non planar) faces that will often be used to describe parts of the <see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFacetedBrep"/>.
/// The loop is topologically a closed circuit composed of vertices and oriented edges. In the particular case of <see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPolyLoop"/> , the connected edges are represented as a tuple of <see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianPoint"/> and the vertices corresponding to the start and end points of edges.
/// The <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcPolyLoop.htm" target="_blank">IfcPolyLoop</a> shall be closed, which means that the list shall contain at least three points, while the first and last points of the list shall be identical to the geometric representation point. When materializing a closed loop through line items (e.g. through the Curve item in an IFC-SPF file or the Edge list in an IFC-XML file), the first vertex shall not be repeated as the last one.&#xA;
/// Example: In the case of a rectangular polygon the polyloop may be represented as:&#xA;
/// <pre><font color="blue">#620=IfcCartesianPoint($,(0.0,0.0,0.0));
///#630=IfcCartesianPoint($,(6000.0,0.0,0.0));
///#640=IfcCartesianPoint($,(6000.0,0.0,6000.0));
///#650=IfcCartesianPoint($,(0.0,0.0,6000.0));
///#660=IfcPolyLoop($,(#620,#630,#640,#650));</font></pre>
/// Or shall be as mentioned below where all references are provided in the data:&#xA;
/// <pre><font color="blue">#620=IfcCartesianPoint($,(0.0,0.0,0.0));
///#630=IfcCartesianPoint($,(6000.0,0.0,0.0));
///#640=IfcCartesianPoint($,(6000.0,0.0,6000.0));
///#650=IfcCartesianPoint($,(0.0,0.0,6000.0));
///#660=IfcPolyLoop($,(#620,#630,#640,#650,#620)); WRONG since the IfcPolyLoop shall not be closed.</font></pre>
/// <br/>
/// <br/>NOTE The association of a closed loop with an orientation results in two faces, each of them having the shape of the closed loop geometry without the combination with an orientation. The EXPRESS rule <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/NonExtendedProperOrientable.htm" target="_blank">NonExtendedProperOrientable</a> avoids this possibility of building closed faces on an existing model using <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcFace.htm" target="_blank">IfcFace</a>.</summary>
public class IfcPolyLoop4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLoop4X3, IPolyLoopPoints, GeometryData3, ITopologicalItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	/// <summary>list of points spacifying the loop</summary>
	private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianPoint4X3> polygon;

	IfcCollection<IValueSeries> IPolyLoopPoints.GetEntities()
	{
		return Polygon.Select<IValueSeries>(point => point);
	}

	/// <summary>list of points spacifying the loop</summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianPoint4X3))]
	public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianPoint4X3> Polygon { get { return polygon; } set { polygon = value; } }

}

}
