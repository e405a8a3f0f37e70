namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTextLiteralWithExtent defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextLiteralWithExtent4 : IfcTextLiteral4, IEntityDescriptor, IIfcKeyed, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
{
	#region Qualifier Methods

	IIfcSizedEntity IEntityDescriptor.GetInfo()
	{
		return this.Extent;
	}

	string IEntityDescriptor.GetBoxAlignment()
	{
		return this.BoxAlignment.Value.Value;
	}
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute Extent
	/// </summary>
	[EntityAttribute]
	public IfcPlanarExtent4 Extent { get; set; }
	
	/// <summary>
	/// Attribute BoxAlignment
	/// </summary>
	[EntityAttribute]
	public IfcBoxAlignment4 BoxAlignment { get; set; }
	#endregion
}
