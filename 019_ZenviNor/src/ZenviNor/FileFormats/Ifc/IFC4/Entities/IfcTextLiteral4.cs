namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTextLiteral defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextLiteral4 : IfcGeometricRepresentationItem4, IIfcKeyed, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
{
	#region Qualifier Methods

	string IIfcKeyed.GetKey()
	{
		return this.Literal.Value;
	}

	IfcSelect IIfcKeyed.GetSelect()
	{
		return this.Placement;
	}
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute Literal
	/// </summary>
	[EntityAttribute]
	public IfcPresentableText4 Literal { get; set; }
	
	/// <summary>
	/// Attribute Placement
	/// </summary>
	[EntityAttribute]
	public IfcAxis2Placement4 Placement { get; set; }
	
	/// <summary>
	/// Attribute Path
	/// </summary>
	[EntityAttribute]
	public IfcTextPath4? Path { get; set; }
	#endregion
}
