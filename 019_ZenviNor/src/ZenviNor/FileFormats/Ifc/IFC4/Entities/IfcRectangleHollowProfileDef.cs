namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public  class IfcRectangleHollowProfileDef : IfcRectangleProfileDef
{

	/// <summary>
	/// The wall thickness between the outer and the optional inner boundary. If not given, then the outer and inner
	/// boundaries are identical.
	/// </summary>
	/// <remarks>
	/// In the special case when the OuterFilletRadius and the InnerFilletRadius are 0, then WallThickness has to be less
	/// than half of XDim or YDim.
	/// </remarks>
	[significant]
	public IfcPositiveLengthMeasure WallThickness { get; set; }

	/// <summary>
	/// The radius for the fillet arc of the inner boundary.
	/// </summary>
	/// <remarks>
	/// In the special case when the OuterFilletRadius and the InnerFilletRadius are 0 (i.e. while having only a straight
	/// line between the outer and inner boundary), then WallThickness has to be less than half of XDim or YDim.
	/// </remarks>
	[significant]
	public IfcNonNegativeLengthMeasure InnerFilletRadius { get; set; }

	/// <summary>
	/// The radius for the fillet arc of the outer boundary.
	/// </summary>
	[significant]
	public IfcNonNegativeLengthMeasure OuterFilletRadius { get; set; }
}
