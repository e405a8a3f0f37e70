namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public  class IfcRectangularTrimmedSurface : IfcBoundedSurface
{

	/// <summary>
	/// The underlying surface that is to be limited by trimming.
	/// </summary>
	[significant]
	public IfcSurface BasisSurface { get; set; }

	/// <summary>
	/// The parameter value for the parameter u1 in the u-direction of the underlying surface defining one of the trim
	/// boundaries.
	/// </summary>
	/// <remarks>
	/// It does not imply that U1 is less than U2. This parameter value shall lie within the parameter range of the
	/// surface. The parameter range is determined by the definition of each surface type.
	/// </remarks>
	[significant]
	public IfcParameterValue U1 { get; set; }

	/// <summary>
	/// The parameter value for the parameter v1 in the v-direction of the underlying surface defining one of the trim
	/// boundaries.
	/// </summary>
	/// <remarks>
	/// It does not imply that V1 is less than V2. This parameter value shall lie within the parameter range of the
	/// surface. The parameter range is determined by the definition of each surface type.
	/// </remarks>
	[significant]
	public IfcParameterValue V1 { get; set; }

	/// <summary>
	/// The parameter value for the parameter u2 in the u-direction of the underlying surface defining one of the trim
	/// boundaries.
	/// </summary>
	/// <remarks>
	/// It does not imply that U2 is greater than U1. This parameter value shall lie within the parameter range of the
	/// surface. The parameter range is determined by the definition of each surface type.
	/// </remarks>
	[significant]
	public IfcParameterValue U2 { get; set; }

	/// <summary>
	/// The parameter value for the parameter v2 in the v-direction of the underlying surface defining one of the trim
	/// boundaries.
	/// </summary>
	/// <remarks>
	/// It does not imply that V2 is greater than V1. This parameter value shall lie within the parameter range of the
	/// surface. The parameter range is determined by the definition of each surface type.
	/// </remarks>
	[significant]
	public IfcParameterValue V2 { get; set; }

	/// <summary>
	/// Indicates whether the sense of the u-parameter of the surface has the same (if TRUE) or opposite (if FALSE) sense
	/// as the u-direction of the trimmed surface.
	/// </summary>
	[significant]
	public IfcBoolean Usense { get; set; }

	/// <summary>
	/// Indicates whether the sense of the v-parameter of the surface has the same (if TRUE) or opposite (if FALSE) sense
	/// as the v-direction of the trimmed surface.
	/// </summary>
	[significant]
	public IfcBoolean Vsense { get; set; }
}
