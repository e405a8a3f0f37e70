namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTessellatedFaceSet defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcTessellatedFaceSet4 : IfcTessellatedItem4
{
	#region Qualifier Methods
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute Coordinates
	/// </summary>
	[EntityAttribute]
	public IfcCartesianPointList3D4 Coordinates { get; set; }
	#endregion
}
