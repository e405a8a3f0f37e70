namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTextStyle defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextStyle4 : IfcPresentationStyle4, IIfcSelectHolder, IPresentationStyle, IIfcEntity, IDrawingEntity
{
	#region Qualifier Methods

	IIfcSelectHolder2 IIfcSelectHolder.GetSelect()
	{
		return this.TextCharacterAppearance;
	}

	IfcSelect IIfcSelectHolder.GetSelectCollection()
	{
		return this.TextFontStyle;
	}
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute TextCharacterAppearance
	/// </summary>
	[EntityAttribute]
	public IfcTextStyleForDefinedFont4 TextCharacterAppearance { get; set; }
	
	/// <summary>
	/// Attribute TextStyle
	/// </summary>
	[EntityAttribute]
	public IfcTextStyleTextModel4 TextStyle { get; set; }
	
	/// <summary>
	/// Attribute TextFontStyle
	/// </summary>
	[EntityAttribute]
	public IfcTextFontSelect4 TextFontStyle { get; set; }
	
	/// <summary>
	/// Attribute ModelOrDraughting
	/// </summary>
	[EntityAttribute]
	public IfcBoolean4 ModelOrDraughting { get; set; }
	#endregion
}
