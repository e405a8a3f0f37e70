namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTextureCoordinate defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcTextureCoordinate4 : IfcPresentationItem4
{
	#region Qualifier Methods
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute Maps
	/// </summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcSurfaceTexture4))]
	public IfcCollection<IfcSurfaceTexture4> Maps { get; set; }
	#endregion
}
