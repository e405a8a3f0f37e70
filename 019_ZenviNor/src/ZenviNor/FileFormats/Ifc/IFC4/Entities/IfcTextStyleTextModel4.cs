namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTextStyleTextModel defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextStyleTextModel4 : IfcPresentationItem4
{
	#region Qualifier Methods
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute TextIndent
	/// </summary>
	[EntityAttribute]
	public IfcSizeSelect4 TextIndent { get; set; }
	
	/// <summary>
	/// Attribute TextAlign
	/// </summary>
	[EntityAttribute]
	public IfcTextAlignment4 TextAlign { get; set; }
	
	/// <summary>
	/// Attribute TextDecoration
	/// </summary>
	[EntityAttribute]
	public IfcTextDecoration4 TextDecoration { get; set; }
	
	/// <summary>
	/// Attribute LetterSpacing
	/// </summary>
	[EntityAttribute]
	public IfcSizeSelect4 LetterSpacing { get; set; }
	
	/// <summary>
	/// Attribute WordSpacing
	/// </summary>
	[EntityAttribute]
	public IfcSizeSelect4 WordSpacing { get; set; }
	
	/// <summary>
	/// Attribute TextTransform
	/// </summary>
	[EntityAttribute]
	public IfcTextTransformation4 TextTransform { get; set; }
	
	/// <summary>
	/// Attribute LineHeight
	/// </summary>
	[EntityAttribute]
	public IfcSizeSelect4 LineHeight { get; set; }
	#endregion
}
