namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public  class IfcRectangularPyramid : IfcCsgPrimitive3D, IRectangularPyramid, ICsgPrimitive, ISolid, IGeometricItem, IIfcEntity, IDrawingEntity
{

	/// <summary>
	/// The dimension along the x-axis of the Position coordinate system in height direction of the pyramid.
	/// </summary>
	[significant]
	public IfcPositiveLengthMeasure XLength { get; set; }

	/// <summary>
	/// The dimension along the y-axis of the Position coordinate system in width direction of the pyramid.
	/// </summary>
	[significant]
	public IfcPositiveLengthMeasure YLength { get; set; }

	/// <summary>
	/// The height of the pyramid above the xy-plane of the Position coordinate system.
	/// </summary>
	[significant]
	public IfcPositiveLengthMeasure Height { get; set; }

	double IRectangularPyramid.GetXLength()
	{
		return XLength.Value.Value;
	}

	double IRectangularPyramid.GetYLength()
	{
		return YLength.Value.Value;
	}

	double IRectangularPyramid.GetHeight()
	{
		return Height.Value.Value;
	}
}
