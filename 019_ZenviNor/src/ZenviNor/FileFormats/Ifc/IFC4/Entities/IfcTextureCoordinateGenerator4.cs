namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTextureCoordinateGenerator defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextureCoordinateGenerator4 : IfcTextureCoordinate4
{
	#region Qualifier Methods
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute Mode
	/// </summary>
	[EntityAttribute]
	public IfcLabel4 Mode { get; set; }
	
	/// <summary>
	/// Attribute Parameter
	/// </summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcReal4))]
	public IfcCollection<IfcReal4> Parameter { get; set; }
	#endregion
}
