namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTextStyleForDefinedFont defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextStyleForDefinedFont4 : IfcPresentationItem4, IIfcSelectHolder2
{
	#region Qualifier Methods

	IfcSelect IIfcSelectHolder2.GetSelect()
	{
		return this.Colour;
	}
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute Colour
	/// </summary>
	[EntityAttribute]
	public IfcColour4 Colour { get; set; }
	
	/// <summary>
	/// Attribute BackgroundColour
	/// </summary>
	[EntityAttribute]
	public IfcColour4 BackgroundColour { get; set; }
	#endregion
}
