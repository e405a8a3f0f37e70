namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public  class IfcRectangleProfileDef : IfcParameterizedProfileDef, IRectangleProfile, IParameterizedProfile, IProfile, IIfcEntity, IDrawingEntity
{

	/// <summary>
	/// The dimension along the x-direction (length) of the rectangle.
	/// </summary>
	/// <remarks>
	/// The rectangle is symmetric around the reference point. If the reference point is needed at a different position,
	/// it should be set by the attribute Position.
	/// </remarks>
	[significant]
	public IfcPositiveLengthMeasure XDim { get; set; }

	/// <summary>
	/// The dimension along the y-direction (width) of the rectangle.
	/// </summary>
	/// <remarks>
	/// The rectangle is symmetric around the reference point. If the reference point is needed at a different position,
	/// it should be set by the attribute position.
	/// </remarks>
	[significant]
	public IfcPositiveLengthMeasure YDim { get; set; }

	double IRectangleProfile.GetXDim()
	{
		return XDim.Value.Value;
	}

	double IRectangleProfile.GetYDim()
	{
		return YDim.Value.Value;
	}

	IPlacement2D IRectangleProfile.GetPosition()
	{
		return Position;
	}
}
