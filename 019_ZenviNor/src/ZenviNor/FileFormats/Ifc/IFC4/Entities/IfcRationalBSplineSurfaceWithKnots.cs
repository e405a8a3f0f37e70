namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public  class IfcRationalBSplineSurfaceWithKnots : IfcBSplineSurfaceWithKnots
{

	/// <summary>
	/// The actual weights (weighting factors, homogenous weights) for the control points corresponding to the surface's
	///  knot points. The actual weights, in contrast to the attribute WeightsData , are always positive quantities.
	/// </summary>
	[significant]
	[Unordered(ItemType = typeof(IfcReal))]
	public IfcCollection2D<IfcReal> WeightsData { get; set; }
}
